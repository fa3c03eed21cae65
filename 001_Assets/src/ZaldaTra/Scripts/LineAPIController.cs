/*
 * Bridges the game to a native SDK through a ZaldaTraBehavior component. Each public request
 * method builds a JSON payload, tags it with a random transaction id and a service id, and sends
 * it through CallNative. CallNative passes every direct reply to callback, which sets
 * ServerAPIController.Completed or ServerAPIController.Error. AddListner routes lifecycle, notice,
 * billing and reverse events from the behavior to the static on* handlers, which store the parsed
 * payload and update login, notice and purchase state on ServerAPIController. Start must run
 * outside the editor before any request or AddListner call, because it creates both the random
 * generator and mBehavior.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityJson;

/// <summary>
/// Holds only static state, so every request and handler shares one set of tokens, response
/// snapshots and ServerAPIController flags, whichever instance created them.
/// </summary>
public class LineAPIController : MonoBehaviour {
	
	/// <summary>
	/// Status codes that the handlers compare against responseModel.status: 21 and 25 trigger the
	/// maintenance paths in onNoticeResult and onGameExit, 23 counts as a notice success, and 26
	/// counts as a success in onGameResume and onNoticeResult.
	/// </summary>
	private const int LGCORE_LSNR_STAT_MAINTENANCE = 21;
	private const int LGCORE_LSNR_STAT_FINISH_SHOW_NOTIFICATIONS = 23;
	private const int LGCORE_LSNR_STAT_CONNOTE_ABORT_BY_MAINTENANCE = 25;
	private const int LGCORE_LSNR_STAT_WHITE_LIST_USER = 26;
	
	public static string mAppId = "YOUR_APP_ID"; //<アプリケーションのappIDを設定>
	public static string mConfigKey = "YOUR_CONFIG_KEY"; //<アプリケーションのconfigKeyを設定>
	/// <summary>
	/// Copied into an ArrayList by GetProductsInfo, which sends the whole list in one request.
	/// </summary>
	public static string[] mProductIdList = new string[]{
		"a_lgaki_c_0001", "a_lgaki_c_0002", "a_lgaki_c_0003", "a_lgaki_c_0004",
		"a_lgaki_c_0005", "a_lgaki_c_0006", "a_lgaki_c_0007", "a_lgaki_c_0008",
		"a_lgaki_c_0009", "a_lgaki_c_0010", "a_lgaki_c_0011", "a_lgaki_c_0012",
		"a_lgaki_c_0013", "a_lgaki_c_0014", "a_lgaki_c_0015", "a_lgaki_c_0016",
		"a_lgaki_c_0017", "a_lgaki_c_0018", "a_lgaki_c_0019", "a_lgaki_c_0020",
		"a_lgaki_c_0021", "a_lgaki_c_0022", "a_lgaki_c_0023", "a_lgaki_c_0024"
	};
	public static int mConnectionTimeout = 10000;
	public static string mGcmProjectNumber = "YOUR_GCM_PROJECT_NUMBER"; //<"Android向けAccess TokenのPush配信を行う場合は、必須とする。">
	/// <summary>
	/// Auto-property with no backing logic here; nothing in this class reads or writes it.
	/// </summary>
	public static string mLineChannelID{ get; set; }
	
	private static string mTestCallback = null;
	private static string mResultMsg = null;
	
	private static ZaldaTraBehavior mBehavior = null;
	
	/// <summary>
	/// Start sets it to the fixed string "gameToken"; nothing else in this class changes it.
	/// </summary>
	public static string mGameToken = null; // ゲーム用Token
	/// <summary>
	/// Filled from RstMsg by onGameStart on a successful command 100 or 101. GetUserDefaultInfo and
	/// GetAggregatedInfoVerify send it, or an empty string when it is null or empty.
	/// </summary>
	public static string mVerifyToken = null;  //Verify Token
	public static string mAccessToken = null;  //Access Token
	
	public static string mGameServerAddress = null;
	
	/// <summary>
	/// Created in Start and used by every request method for transaction ids, so a request made
	/// before Start has run, or in the editor, finds it null.
	/// </summary>
	private static System.Random random;
	
	/// <summary>
	/// Each field keeps the most recent raw payload of one callback kind, parsed by MiniJSON. The
	/// next event of that kind overwrites it, and the field becomes null if the payload is not a
	/// JSON object.
	/// </summary>
	public static Dictionary<string, object> OnGameStartResponse;
	public static Dictionary<string, object> OnGamePauseResponse;
	public static Dictionary<string, object> OnGameResumeResponse;
	public static Dictionary<string, object> OnGameRestartResponse;
	public static Dictionary<string, object> OnGameExitResponse;
	public static Dictionary<string, object> OnNoticeResultResponse;
	public static Dictionary<string, object>  OnInAppBillingResultResponse;
	
	/// <summary>
	/// Shared by callback and reverseCallbackFromCore, so it holds whichever of the two ran last.
	/// </summary>
	public static Dictionary<string, object> CallBackResponse;
	
	/// <summary>
	/// Keeps this object alive across scene loads, including the reload of "SceneStart" in the
	/// maintenance-abort paths of onGameExit and onNoticeResult.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// In the editor this returns before creating random and mBehavior, so the native bridge is
	/// never set up there.
	/// </summary>
	void Start () {
		if (CommonController.RunningOnEditor) {
			return;
		}		
		random = new System.Random();
		
		// The behavior lives on its own GameObject named by ZaldaTraBehavior.gGameObjectName, not
		// on this one.
		GameObject go = new GameObject(ZaldaTraBehavior.gGameObjectName);
		mBehavior = go.AddComponent<ZaldaTraBehavior>();
		mGameToken = "gameToken";
	}
	void Update () {
	}
	
	#region ZaldaTraController内部API
	
	/// <summary>
	/// The one send path for every request. It logs the service id and payload, then hands the
	/// model to the behavior with a continuation that forwards the native reply string to callback.
	/// </summary>
	private static void CallNative(ZaldaTra.ZaldaTraRequestDataModel sDataModel) {
		
		Debug.Log("LINE " + sDataModel.serviceId + "\n--------------------\n");
		Debug.Log(sDataModel.request + "\n--------------------\n");

		
		mBehavior.callNative((string aParam) => {
			callback(aParam);

		}, sDataModel);		
	}
	//android Init
	public static void Init() {
		
		// Sends appId, configKey, connectionTimeout and gcmProjectNumber straight from the static
		// fields, so these must be set before Init is called.
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("appId",mAppId);
		param.Add("configKey",mConfigKey);
		param.Add("connectionTimeout",mConnectionTimeout);
		param.Add("gcmProjectNumber",mGcmProjectNumber);
		// Transaction ids come from random.Next(0, 100000000): a decimal string from 0 to 99999999
		// with no zero padding, so its length varies, e.g. "7" or "48213377".
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "init",
			transactionId = random.Next(0, 100000000).ToString(),
			request = makeJsonString(param)
		});
		
	}
	
	/// <summary>
	/// Needs mBehavior, so it must be called after Start. The delegates are assigned before the
	/// "addListener" request goes out, so the handlers are in place before the native side is asked
	/// to deliver events. Calling it again replaces the delegates instead of adding to them.
	/// </summary>
	public static void AddListner() {
		
		Action<string> startListener = (obj) => {
			onGameStart(obj);
		};
		mBehavior.onGameStart = startListener;
		
		Action<string> pauseListener = (obj) => {
			onGamePause(obj);
		};
		mBehavior.onGamePause = pauseListener;	
		
		
		Action<string> resumeListener = (obj) => {
			onGameResume(obj);
		};
		mBehavior.onGameResume = resumeListener;
		Action<string> restartListener = (obj) => {
			onGameRestart(obj);
		};
		mBehavior.onGameRestart = restartListener;	
		
		Action<string> exitListener = (obj) => {
			onGameExit(obj);
		};
		mBehavior.onGameExit = exitListener;	
		
		Action<string> noticeListener = (obj) => {
			onNoticeResult(obj);
		};
		mBehavior.onNoticeResult = noticeListener;	
		
		Action<string> billingListener = (obj) => {
			onInAppBillingResult(obj);
		};
		mBehavior.onInAppBillingResult = billingListener;	
		
		Action<string> reverseListener = (obj) => {
			reverseCallbackFromCore(obj);
		};
		mBehavior.reverseCallbackFromCore = reverseListener;	
		
		// No request body is set; only the service id and transaction id go to the native side.
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "addListener",
			transactionId = random.Next(0, 100000000).ToString()
		});
	}

	
	public static void Login() {
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "login",
			transactionId = random.Next(0, 100000000).ToString()
		});
	}
	
	/// <summary>
	/// Sends the fixed body {"isLine":true}.
	/// </summary>
	public static void LoginWithoutView() {
		StringBuilder builder = new StringBuilder();
		JsonWriter writer = new JsonWriter(builder);
		writer.WriteObjectStart();
		writer.WritePropertyName("isLine");
		writer.Write(true);
		writer.WriteObjectEnd();
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "loginWithoutView",
			transactionId = random.Next(0, 100000000).ToString(),
			request = builder.ToString()
		});
	}
	
	public static void LeadLineLogin() {
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "leadLineLogin",
			transactionId = random.Next(0, 100000000).ToString()
		});
	}
	
	/// <summary>
	/// The flag is written as the only property of the body, e.g. {"isLine":false}.
	/// </summary>
	public static void DeleteAuthInfo(bool isLine) {
		StringBuilder builder = new StringBuilder();
		JsonWriter writer = new JsonWriter(builder);
		writer.WriteObjectStart();
		writer.WritePropertyName("isLine");
		writer.Write(isLine);
		writer.WriteObjectEnd();
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "deleteAuthInfo",
			transactionId = random.Next(0, 100000000).ToString(),
			request = builder.ToString()
		});
	}

	
	public static void GetUserDefaultInfo() {
		// One random string serves as both the payload's txid and the model's transactionId, so
		// the reply can be matched by either.
		string random_str = random.Next(0, 100000000).ToString();;
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("txid",random_str);
		// The verifyToken key is always present; a null or empty token is sent as an empty string.
		if (mVerifyToken != null && !mVerifyToken.Equals(string.Empty)) {
			param.Add("verifyToken",mVerifyToken);
		} else {
			param.Add("verifyToken",string.Empty);
		}
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "getUserDefaultInfo",
			transactionId = random_str,
			request = makeJsonString (param)
		});
	}
	
	public static void GetAggregatedInfoVerify() {
		// The local name shadows the static generator, which is why the generator is reached
		// through the class name. The paging is fixed at start 1 and display 20.
		string random = LineAPIController.random.Next(0, 100000000).ToString();;
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("txid", random);
		param.Add("start", 1);
		param.Add("display", 20);

		if (mVerifyToken != null && !mVerifyToken.Equals(string.Empty)) {
			param.Add("verifyToken", mVerifyToken);
		} else {
			param.Add("verifyToken", string.Empty);
		}
		// reverseCallbackFromCore returns early for the "getAggregatedInfo" service id, so a reply
		// that arrives on that path leaves CallBackResponse and the ServerAPIController flags
		// untouched.
		param.Add("aggregateCommandOption", "verify");
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "getAggregatedInfo",
			transactionId = random,
			request = makeJsonString (param)
		});
	}

	public static void GetMyProfile () {
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "getMyProfile",
			transactionId = random.Next(0, 100000000).ToString()
		});
	}
	
	/// <summary>
	/// display and start are sent as given, with no range checks.
	/// </summary>
	public static void GetMyFriends (int display, int start) {
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("display",display);
		param.Add("start",start);
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "getMyFriends",
			transactionId = random.Next(0, 100000000).ToString(),
			request = makeJsonString (param)
		});
	}
	
	public static void GetMyGameFriends (int display, int start) {
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("display",display);
		param.Add("start",start);

		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "getMyGameFriends",
			transactionId = random.Next(0, 100000000).ToString(),
			request = makeJsonString (param)
		});
	}
	
	public static void GetProfiles (List<string> list) {
		Dictionary<string, object> param = new Dictionary<string, object>();

		// The ids are serialized to a JSON array string first, and that string becomes the value
		// of "mids".
		JSONArray arr = new JSONArray();
		foreach (string mid in list) {
			arr.Add(mid);
		}
		param.Add("mids", arr.ToString());
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "getProfiles",
			transactionId = random.Next(0, 100000000).ToString(),
			request = makeJsonString (param)
		});
	}

	/// <summary>
	/// Builds a nested payload: recipients as a JSON array string under "userIds", the words map
	/// serialized to its own JSON string under "msg", and three empty objects serialized to strings
	/// for subMsg, altMsg and linkMsg.
	/// </summary>
	public static void SendMessage(List<string> midList, string templateId, Dictionary<string, string> words) {
		Dictionary<string, object> param = new Dictionary<string, object>();
		JSONArray arr = new JSONArray();
		foreach (string mid in midList) {
			arr.Add(mid);
		}
		Debug.Log("(ToString)userids:" + arr.ToString());
		param.Add("userIds", arr.ToString());
		
		param.Add("templateId", templateId);
		
		Dictionary<string, object> param2 = new Dictionary<string, object>();
		// Dictionary.Add needs unique keys; the source dictionary already has them, so this copy
		// cannot throw on duplicates.
		foreach (KeyValuePair<string,string> kvp in words) {
			param2.Add(kvp.Key, kvp.Value);
		}
		param.Add("msg", makeJsonString(param2));
		
		Dictionary<string, object> param3 = new Dictionary<string, object>();
		param.Add("subMsg", makeJsonString(param3));
		
		Dictionary<string, object> param4 = new Dictionary<string, object>();
		param.Add("altMsg", makeJsonString(param4));
		
		Dictionary<string, object> param5 = new Dictionary<string, object>();
		param.Add("linkMsg", makeJsonString(param5));
		
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "sendMessage",
			transactionId = random.Next(0, 100000000).ToString(),
			request = makeJsonString (param)
		});			
	}

	public static void DetectRootingAndGameCheating() {
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "detectRootingAndGameCheating",
			transactionId = random.Next(0, 100000000).ToString()
		});
	}
	
	
	public static void GetProductsInfo() {
		// Serialized with the model's own ToJson rather than makeJsonString, because productIds is
		// a list.
		ZaldaTra.ZaldaTraPurchaseProductsModel param = new ZaldaTra.ZaldaTraPurchaseProductsModel();
		ArrayList list = new ArrayList();
		foreach (string temp in mProductIdList) {
			list.Add(temp);
		}
		param.productIds = list;
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "getProductsInfo",
			transactionId = random.Next(0, 100000000).ToString(),
			request = param.ToJson()
		});
	}
	
	public static void DoInAppPurchase(string productId, string cpId, string currency, int price, string location, string orderId, int reservationStatus, bool isVirtualPurchase) {
		// Prefixed with "inAppBill", e.g. "inAppBill5301", and used both as the txid in the body
		// and as the transactionId, so the purchase reply can be tied to this call.
		string trans_id = "inAppBill" + random.Next(0, 100000000).ToString(); 
		
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("txid",trans_id);
		param.Add("productId",productId);
		param.Add("cpId",cpId);
		param.Add("currency",currency);
		param.Add("price",price);
		param.Add("reservationOrderId",orderId);
		param.Add("reservationStatus",reservationStatus);
		param.Add("isVirtualPurchase",isVirtualPurchase);
		
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "doInAppPurchase",
			transactionId = trans_id,
			request = makeJsonString (param)
		});
	}
	
	/// <summary>
	/// ShowNotice and GetNotice send the same body {"requestToServer":true} and differ only in
	/// service id.
	/// </summary>
	public static void ShowNotice() {
		StringBuilder builder = new StringBuilder();
		JsonWriter writer = new JsonWriter(builder);
		writer.WriteObjectStart();
		writer.WritePropertyName("requestToServer");
		writer.Write(true);
		writer.WriteObjectEnd();
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "showNotice",
			transactionId = random.Next(0, 100000000).ToString(),
			request = builder.ToString()
		});
	}
	
	public static void GetNotice() {
		StringBuilder builder = new StringBuilder();
		JsonWriter writer = new JsonWriter(builder);
		writer.WriteObjectStart();
		writer.WritePropertyName("requestToServer");
		writer.Write(true);
		writer.WriteObjectEnd();
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "getNotice",
			transactionId = random.Next(0, 100000000).ToString(),
			request = builder.ToString()
		});
	}
	
	public static void SetNoticeReadConfirm(int id, int confirmType) {
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("id",id);
		param.Add("readConfirmType",confirmType);
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "setNoticeReadConfirm",
			transactionId = random.Next(0, 100000000).ToString(),
			request = makeJsonString (param)
		});	
	}
	
	/// <summary>
	/// The parameter is spelled categoly but is sent under the key "category".
	/// </summary>
	public static void ShowBoard(string categoly, string termId,string title) {
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("category",categoly);
		param.Add("termId",termId);
		param.Add("title",title);
		
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "showBoard",
			transactionId = random.Next(0, 100000000).ToString(),
			request = makeJsonString (param)
		});		
	}

	/// <summary>
	/// Sends the same payload as ShowBoard; only the service id differs.
	/// </summary>
	public static void ShowBoardWithTermId(string categoly,string termId,string title) {
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("category",categoly);
		param.Add("termId",termId);
		param.Add("title",title);
		
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "showBoardWithTermId",
			transactionId = random.Next(0, 100000000).ToString(),
			request = makeJsonString (param)
		});		
	}

	public static void SendNeloLogWithLogLevel(int errorCode, string location, int logLevel, string message,string stabilityValue) {
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("errorCode",errorCode);
		param.Add("location",location);
		param.Add("logLevel",logLevel);
		param.Add("message",message);
		param.Add("stabilityValue",stabilityValue);
		
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "sendNeloLogWithLogLevel",
			transactionId = random.Next(0, 100000000).ToString(),
			request = makeJsonString (param)
		});			
	}
	
	public static void SetClientInfoToPush() {
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "setClientInfoToPush",
			transactionId = random.Next(0, 100000000).ToString()
		});
	}

	public static void GetBillingReservationHttpReqParams(int modelType, string currency, string price, string productId, string shopOrderId) {
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("modelType",modelType);
		param.Add("currency",currency);
		param.Add("price",price);
		param.Add("productId",productId);
		param.Add("shopOrderId",shopOrderId);
		
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "getBillingReservationHttpReqParams",
			transactionId = random.Next(0, 100000000).ToString(),
			request = makeJsonString (param)
		});				
	}
	
	public static void GetGameToken() {
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "getGameToken",
			transactionId = random.Next(0, 100000000).ToString()
		});
	}
	
	public static void GetLGCoreInfo() {
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "getLGCoreInfo",
			transactionId = random.Next(0, 100000000).ToString()
		});
	}
	
	/// <summary>
	/// The value is written under "timeInterval", e.g. 3600 becomes {"timeInterval":3600}.
	/// </summary>
	public static void SetCacheExpirationTimeInterval(int second) {
		StringBuilder builder = new StringBuilder();
		JsonWriter writer = new JsonWriter(builder);
		writer.WriteObjectStart();
		writer.WritePropertyName("timeInterval");
		writer.Write(second);
		writer.WriteObjectEnd();
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "setCacheExpirationTimeInterval",
			transactionId = random.Next(0, 100000000).ToString(),
			request = builder.ToString()
		});
	}
	
	public static void ClearExpiredCache() {
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "clearExpiredCache",
			transactionId = random.Next(0, 100000000).ToString()
		});
	}
	
	public static void ClearCacheAll() {
		CallNative(new ZaldaTra.ZaldaTraRequestDataModel() {
			serviceId = "clearCacheAll",
			transactionId = random.Next(0, 100000000).ToString()
		});
	}
	
	#endregion
	
	#region 共通パーツ
	/// <summary>
	/// Writes each dictionary entry as one top-level property, in the dictionary's enumeration
	/// order. Values that are already JSON strings, as in SendMessage, are written as values, not
	/// merged into the object.
	/// </summary>
	private static string makeJsonString(Dictionary<string, object> param) {
		StringBuilder builder = new StringBuilder();
		JsonWriter writer = new JsonWriter(builder);
		writer.WriteObjectStart();
		foreach (KeyValuePair<string, object> entry in param) {
			writer.WritePropertyName(entry.Key);
			writer.Write(entry.Value);
		}
		writer.WriteObjectEnd();
		
		return builder.ToString();
	}
	#endregion

	#region ZaldaTraコールバック実装
	
	public static void onGameStart(string aParam) {
		// The raw payload is stored before parsing, so OnGameStartResponse is updated on failures
		// too.
		OnGameStartResponse = MiniJSON.Json.Deserialize(aParam) as Dictionary<string, object>;
		
		Debug.Log("callback onGameStart: " + aParam);
		ZaldaTra.ZaldaTraResponseModel responseModel = getResponseModel(aParam);
		if (responseModel.status == 0) {
			Debug.Log("Success!! serviceId: " + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());

			// Only commands 100 and 101 are treated as login results. On success they must carry
			// verifyToken, accessToken and profile in RstMsg, because all three are read with no
			// presence check.
			if (responseModel.command == 100 || responseModel.command == 101)
			{
				mVerifyToken = (string)responseModel.RstMsg["verifyToken"];
				Debug.Log("<<Login>>mVerifyToken received");
				
				mAccessToken = (string)responseModel.RstMsg["accessToken"];
				Debug.Log("<<Login>>mAccessToken received");
				
				JSONNode profile = (JSONNode)responseModel.RstMsg["profile"];
				Debug.Log("<<Login>>profile: " + profile.ToString());
				ServerAPIController.LineLoginSucceeded = true;
				ServerAPIController.LineLoginStatus = responseModel.status;
			}
		}
		else {
			Debug.Log("Failure!! serviceId: " + responseModel.serviceId);
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
			// A failed login stores the raw failure status for ServerAPIController to read, while
			// LineLoginSucceeded stays unchanged.
			if (responseModel.command == 100 || responseModel.command == 101) {
				ServerAPIController.LineLoginStatus = responseModel.status;
			}
		}
	}
	
	
	public static void onGamePause(string aParam) {
		OnGamePauseResponse = MiniJSON.Json.Deserialize(aParam) as Dictionary<string, object>;
		Debug.Log("callback onGamePause: " + aParam);
		ZaldaTra.ZaldaTraResponseModel responseModel = getResponseModel(aParam);
		if (responseModel.status == 0) {
			Debug.Log("Success!! serviceId: " + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
		}
		else {
			Debug.Log("Failure!! serviceId: " + responseModel.serviceId);
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
			// Unlike onGameStart, only command 100 updates the login status here; a failure with
			// command 101 changes nothing.
			if (responseModel.command == 100) {
				ServerAPIController.LineLoginStatus = responseModel.status;
			}
		}
	}
	
	
	public static void onGameResume(string aParam) {
		OnGameResumeResponse = MiniJSON.Json.Deserialize(aParam) as Dictionary<string, object>;
		Debug.Log("callback onGameResume: " + aParam);
		ZaldaTra.ZaldaTraResponseModel responseModel = getResponseModel(aParam);
		// Status 26 is treated as a success alongside 0, so it never reaches the login-status
		// update.
		if (responseModel.status == 0 || responseModel.status == LGCORE_LSNR_STAT_WHITE_LIST_USER) {
			Debug.Log("Success!! serviceId: " + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
		}
		else {
			Debug.Log("Failure!! serviceId: " + responseModel.serviceId);
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
			if (responseModel.command == 100) {
				ServerAPIController.LineLoginStatus = responseModel.status;
			}
		}
	}
	
	
	public static void onGameRestart(string aParam) {
		OnGameRestartResponse = MiniJSON.Json.Deserialize(aParam) as Dictionary<string, object>;
		
		Debug.Log("callback onGameRestart: " + aParam);
		ZaldaTra.ZaldaTraResponseModel responseModel = getResponseModel(aParam);
		if (responseModel.status == 0) {
			Debug.Log("Success!! serviceId: " + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
		}
		else {
			Debug.Log("Failure!! serviceId: " + responseModel.serviceId);
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
			if (responseModel.command == 100 || responseModel.command == 101) {
				ServerAPIController.LineLoginStatus = responseModel.status;
				// Status 1 is replaced by the numeric code from RstMsg. For example, status 1 with
				// code "403" leaves LineLoginStatus at 403; any other status is stored as is.
				// int.Parse throws if the code is missing or not numeric.
				if (ServerAPIController.LineLoginStatus == 1) {
					ServerAPIController.LineLoginStatus = int.Parse ((string)responseModel.RstMsg["code"]);
				}
			}
		}
	}
	
	
	
	public static void onGameExit(string aParam) {
		OnGameExitResponse = MiniJSON.Json.Deserialize(aParam) as Dictionary<string, object>;
		Debug.Log("callback onGameExit: " + aParam);
		ZaldaTra.ZaldaTraResponseModel responseModel = getResponseModel(aParam);
		if (responseModel.status == 0) {
			Debug.Log("Success!! serviceId: " + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
		} else if (responseModel.status == LGCORE_LSNR_STAT_CONNOTE_ABORT_BY_MAINTENANCE) {
			Debug.Log("Abort!! serviceId: " + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
			// Resetting loaded Assets.
			CommonController.ResetPools();
			SceneStartController.EntryMode = 0;
			// Reset Line Login Flag.
			LineLogin.Reentry = false;
			// Return to SceneStart.
			Application.LoadLevel("SceneStart");
		} else {
			Debug.Log("Failure!! serviceId: " + responseModel.serviceId);
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
			if (responseModel.command == 100 || responseModel.command == 101) {
				ServerAPIController.LineLoginStatus = responseModel.status;
				// Maps two raw statuses into a separate range: 1 becomes 2001 and 10 becomes 2010.
				// Other failure statuses are stored unchanged, e.g. 5 stays 5.
				if (ServerAPIController.LineLoginStatus == 1) {
					ServerAPIController.LineLoginStatus = 2001;
				}
				if (ServerAPIController.LineLoginStatus == 10) {
					ServerAPIController.LineLoginStatus = 2010;
				}
			}
		}
	}
	
	public static void onNoticeResult(string aParam) {
		OnNoticeResultResponse = MiniJSON.Json.Deserialize(aParam) as Dictionary<string, object>;
		Debug.Log("callback onNoticeResult: " + aParam);
		ZaldaTra.ZaldaTraResponseModel responseModel = getResponseModel(aParam);
		// The raw status is written first and is only overwritten by the branches below, so an
		// unlisted failure status such as 7 leaves LineNoticeStatus at 7.
		ServerAPIController.LineNoticeStatus = responseModel.status;
		// Statuses 0, 23 and 26 all reduce to 0 and status 21 to -1. Status 25 keeps 25 and runs
		// the same reset and reload as onGameExit.
		if (responseModel.status == 0 || responseModel.status == LGCORE_LSNR_STAT_FINISH_SHOW_NOTIFICATIONS || responseModel.status == LGCORE_LSNR_STAT_WHITE_LIST_USER) {
			ServerAPIController.LineNoticeStatus = 0;
			Debug.Log("Success!! serviceId: " + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
		} else if (responseModel.status == LGCORE_LSNR_STAT_MAINTENANCE) {
			ServerAPIController.LineNoticeStatus = -1;
		} else if (responseModel.status == LGCORE_LSNR_STAT_CONNOTE_ABORT_BY_MAINTENANCE) {
			Debug.Log("Abort!! serviceId: " + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
			// Resetting loaded Assets.
			CommonController.ResetPools();
			SceneStartController.EntryMode = 0;
			// Reset Line Login Flag.
			LineLogin.Reentry = false;
			// Return to SceneStart.
			Application.LoadLevel("SceneStart");
		} else {
			Debug.Log("Failure!! serviceId: " + responseModel.serviceId);
			Debug.Log("responseModel.RstMsg: " + responseModel.RstMsg.ToString());
		}
	}
	
	
	
	public static void onInAppBillingResult (string aParam) {
		OnInAppBillingResultResponse = MiniJSON.Json.Deserialize(aParam) as Dictionary<string, object>;
		Debug.Log("callback onInAppBillingResult :" + aParam);
		ZaldaTra.ZaldaTraResponseModel responseModel = getResponseModel(aParam);
		// Success and failure set separate flags, and neither is cleared here, so the caller must
		// reset them between purchases.
		if (responseModel.status == 0) {
			Debug.Log("Success!! serviceId:" + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg :" + responseModel.RstMsg.ToString() );
			ServerAPIController.LineDoInAppPurchaseSuceeded = true;
		} else {
			Debug.Log("Failure!! serviceId:" + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg :" + responseModel.RstMsg.ToString() );
			ServerAPIController.LineDoInAppPurchaseError = true;
			// Reads the failure code from RstMsg as a string and parses it; a missing or
			// non-numeric code throws before the handler returns.
			ServerAPIController.LineDoInAppPurchaseErrorCode = int.Parse ((string)responseModel.RstMsg["code"]);
		}
	}
	
	public static void reverseCallbackFromCore (string aParam)
	{
		Debug.Log("callback reverseCallbackFromCore :" + aParam);
		ZaldaTra.ZaldaTraResponseModel responseModel = getResponseModel(aParam);
		// Replies for "getAggregatedInfo" are ignored on this path, so they neither replace
		// CallBackResponse nor raise Completed or Error.
		if (responseModel.serviceId == "getAggregatedInfo")
		{
			return;
		}
		
		CallBackResponse = MiniJSON.Json.Deserialize(aParam) as Dictionary<string, object>;
		int errCode = 0;
		// errCode is never changed from 0, so the outcome depends only on status. Any nonzero
		// status sets Error, with RstMsg["msg"] appended to the message.
		if (responseModel.status == 0 && errCode == 0) {
			Debug.Log("Success!! serviceId:" + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg :" + responseModel.RstMsg.ToString() );
			
			ServerAPIController.Completed = true;
		} else {
			Debug.Log("Failure!! serviceId:" + responseModel.serviceId );
			Debug.Log("responseModel.RstMsg :" + responseModel.RstMsg.ToString() );
			ServerAPIController.Error = true;
			ServerAPIController.ErrorMessage = "LINE API Failed\n" + (string)responseModel.RstMsg["msg"];
		}
	}
	
	private static void displayResult (string aParam) {
		mTestCallback = aParam;
	}
	
	
	/// <summary>
	/// Receives every direct reply to a CallNative request, whatever its service. Replies from
	/// different requests are not told apart by transaction id: each overwrites CallBackResponse
	/// and sets Completed or Error.
	/// </summary>
	private static void callback (string aParam)
	{
		Debug.Log("callback!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! :" + aParam);

		CallBackResponse = MiniJSON.Json.Deserialize (aParam) as Dictionary<string, object>;
		ZaldaTra.ZaldaTraResponseModel responseModel = getResponseModel (aParam);
		int errCode = 0;
		if (responseModel.status == 0 && errCode == 0) {
			Debug.Log ("Success!! serviceId:" + responseModel.serviceId);
			Debug.Log ("responseModel.RstMsg :" + responseModel.RstMsg.ToString ());

			ServerAPIController.Completed = true;

		} else {
			Debug.Log ("Failure!! serviceId:" + responseModel.serviceId);
			Debug.Log ("responseModel.RstMsg :" + responseModel.RstMsg.ToString ());
			ServerAPIController.Error = true;
			// The error text is a fixed prefix, a newline, then the service's own message, e.g. a
			// msg of "timeout" gives "LINE API Failed\ntimeout".
			ServerAPIController.ErrorMessage = "LINE API Failed\n" + (string)responseModel.RstMsg ["msg"];

		}
	}
	#endregion
	
	#region ZaldaTraコールバック実装プライベート

	/// <summary>
	/// Parses the reply once with ZaldaTraJSONUtil into a typed model that every handler uses. It
	/// also rebuilds the mTestCallback text summary on each call, replacing the previous one.
	/// </summary>
	private static ZaldaTra.ZaldaTraResponseModel getResponseModel (string aParam) {
		ZaldaTraJSONUtil util = new ZaldaTraJSONUtil();
		util.jsonString = aParam;
		util.makeReader();
		ZaldaTra.ZaldaTraResponseModel responseModel = new ZaldaTra.ZaldaTraResponseModel();
		
		// command is narrowed to Int16, so the handlers compare it as a short against values such
		// as 100 and 101.
		responseModel.status = Convert.ToInt32(util.GetVal("status"));
		responseModel.command = Convert.ToInt16(util.GetVal("command"));
		responseModel.transactionId = util.GetVal("transactionId");
		responseModel.serviceId = util.GetVal("serviceId");
		// RstMsg stays a JSON node rather than a string, which lets the handlers index into it by
		// key, such as "code", "msg" or "verifyToken".
		responseModel.RstMsg = util.GetValJsonNode("RstMsg"); // 受信時(文字列,Json)
		responseModel.isCache = Convert.ToBoolean(util.GetVal("isCache"));
		
		Debug.Log("status:" + responseModel.status);
		Debug.Log("command:" + responseModel.command);
		Debug.Log("transactionId:" + responseModel.transactionId);
		Debug.Log("serviceId:" + responseModel.serviceId);
		Debug.Log("RstMsg:" + responseModel.RstMsg.ToString());
		Debug.Log("isCache:" + responseModel.isCache.ToString());
		
		if (!responseModel.RstMsg.Equals (string.Empty) && responseModel.RstMsg != null) {
			Debug.Log ("RstMsg:" + (string)responseModel.RstMsg);
		}
		mTestCallback = string.Empty;
		mTestCallback += "serviceId:" + responseModel.serviceId + "\n";
		mTestCallback += "command:" + responseModel.command + "\n";
		mTestCallback += "status:" + responseModel.status + "\n";
		mTestCallback += "transactionId:" + responseModel.transactionId + "\n";
		
		return responseModel;
	}
	#endregion
	
}
