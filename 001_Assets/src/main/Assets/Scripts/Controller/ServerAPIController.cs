/*
 * Sends the game's requests to its HTTP game server and to the Line SDK wrapper, and passes every
 * result back through shared static fields. A server request starts with a CommunicationBegin
 * variant. It turns on the loading indicator, creates a ServerAPIPrefab instance whose ServerAPI
 * component drives a WWWClient with encrypted headers and a 10-second timeout, and clears the
 * status flags. That component later calls CommunicationSucceeded, CommunicationFailedWithError or
 * CommunicationFailedWithTimeOut. Callers poll Completed, Error and TimeOut, then call the
 * matching Post method, which copies Count and Data into Preferences.InfoPlayer, the SAC fields or
 * CommonController tables. The Line methods use the same flags but hand off to LineAPIController;
 * most complete at once in the editor, and Growthy log records are sent only when
 * CommonController.GrowthyEnable is set.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

using MiniJSON;
using WWWKit;

/// <summary>
/// Only Awake runs on the instance; every other member is static, so the instance exists to load
/// the request prefab and build DeviceInfo once and to survive scene changes.
/// </summary>
public class ServerAPIController : MonoBehaviour
{
	////////////////////////////////////////////////////////////////
	// Common

	// constant
	public const int FriendCountMax = 500;

	// do not change to 'public GameObject'!
	public static GameObject	ServerAPIPrefab;

	// server
	public static string		ServerAPIURL;
	/// <summary>
	/// Base URL for downloadable assets; PostLineInit and PostLineLoginSucceeded both end it with
	/// "/a/", so callers append only the relative asset path.
	/// </summary>
	public static string		AssetURL;
	/// <summary>
	/// Sent encrypted in the device-info header of every request; built in Awake as
	/// "Android#&lt;model&gt;#&lt;OS string&gt;", with the first part fixed rather than read from
	/// the device.
	/// </summary>
	public static string		DeviceInfo;
	/// <summary>
	/// Status flags that callers poll after starting a request. Completed means a successful reply
	/// or a skip, Error means a transport failure or a reply whose result is false, and TimeOut
	/// means the client gave up; the Begin and Line calls clear them before each new operation.
	/// </summary>
	public static bool			Completed = false;
	public static bool			Error     = false;
	public static bool			TimeOut   = false;
	/// <summary>
	/// Raised together with Error only when the server replies with result false; transport errors
	/// and timeouts leave it as it was.
	/// </summary>
	public static bool			Stop      = false;
	/// <summary>
	/// Result, ErrorCode and ErrorReason are filled from every decrypted reply. Count and Data are
	/// filled only when Result is true, so after a failure Data still holds the previous successful
	/// reply.
	/// </summary>
	public static bool			Result;
	public static int			ErrorCode;
	public static int			Count;
	public static List<object>	Data;
	public static string		ErrorReason;
	/// <summary>
	/// Sent encrypted in the session header of each request and replaced from the encrypted
	/// response header after each successful reply that carries one; UserLogin empties it before
	/// logging in.
	/// </summary>
	public static string		SessionId;

	// debug
	public static string		ErrorMessage;
	/// <summary>
	/// Request path, plus the JSON body for posts, kept so CommunicationSucceeded can print it with
	/// the decrypted reply when CommonController.DebugServer is on.
	/// </summary>
	public static string		DebugParameter;
	public static string		DebugParameterShort;

	//------------------------
	// Line SDK
	//------------------------

	// Line tiket.
	public static string	LinePhase;
	/// <summary>
	/// Filled from the SDK init response by PostLineInit; in the editor the country code is always
	/// "JP".
	/// </summary>
	public static string	LineCountryCode;
	/// <summary>
	/// A value of 0 marks app authentication. Any other value is treated as guest play, which skips
	/// profile, friend and message calls and gives the player a fixed name.
	/// </summary>
	public static int		LineLoginType;
	/// <summary>
	/// Both tokens come from the login response in PostLineLoginSucceeded; UserLogin encrypts and
	/// URL-escapes them into the query outside the editor.
	/// </summary>
	public static string	LineVerifyToken;
	public static string	LineAccessToken;

	/// <summary>
	/// After PostLineGetMyGameFriends, LineFriend holds only Line friends who are not game friends.
	/// LineName and LineIconUrl keep entries for every friend, keyed by mid, and
	/// PostUserGetMultiData2 reads them.
	/// </summary>
	public static List<string>	LineFriend;
	public static List<string>	LineGameFriend;
	public static List<Dictionary<string, object>>	LineProductsInfo;
	public static Dictionary<string, string>		LineName;
	public static Dictionary<string, string>		LineIconUrl;

	// コイン数
	public static bool	LineCoinBalanceGet = false;
	/// <summary>
	/// These six balances hold values passed through CommonController.EncodeValue, not plain
	/// counts; read and write them only through the Get_ and Set_ pairs below, which decode and
	/// encode.
	/// </summary>
	private static int	LineCrystal;			// 'get' with encoding (from 2015/07/09)
	private static int	LineCrystalPaid;
	private static int	LineCrystalFree;
	private static int	LineMedal;
	private static int	LineMedalPaid;
	private static int	LineMedalFree;

	// 購入アイテムコード
	private static string	LineItemCode;

	// Line SDK単体テスト.
	public static bool	LineLoginSucceeded = false;
	/// <summary>
	/// Set to -1 at the start of each login variant; the editor paths leave it at -1 and report
	/// success through LineLoginSucceeded instead.
	/// </summary>
	public static int	LineLoginStatus = 0;
	/// <summary>
	/// LineShowNotice sets -1 while the notice is pending; the editor path sets 0 at once.
	/// </summary>
	public static int	LineNoticeStatus = 0;
	public static bool	LineDoInAppPurchaseSuceeded;
	public static bool	LineDoInAppPurchaseError = false;
	public static int	LineDoInAppPurchaseErrorCode;

	/// <summary>
	/// In the editor, entry 0 becomes the player's mid and the source of the player's name, and
	/// entries 1 onward become both the Line friends and the game friends; each friend is named by
	/// its first eight characters.
	/// </summary>
	public static string[]	TestLineMid = new string[] {
		"u00000000000000000000000000000001",
		"u12121212121212121212121212112202",
		"u00000000000000000000000000000002",
		"usasasasasasaasasasasasasaasasasa",
		"u00000000000000000000000000000004",
		"u00000000000000000000000000000005",
		"u00000000000000000000000000000006",
		"u00000000000000000000000000000007",
		"u00000000000000000000000000000008",
		"u00000000000000000000000000000009",
		"u00000000000000000000000000000010",
		"u00000000000000000000000000000011",
		"u00000000000000000000000000000012",
		"u00000000000000000000000000000013"
	};

	/// <summary>
	/// Mids parsed from the server's invite list by PostInviteGetData; RemoveInvitedUser drops any
	/// user whose mid is in here.
	/// </summary>
	public static List<string>	SACInvitedUser;
	public static List<InfoUser> SACLineFriend;
	public static List<InfoUser> SACGameFriend;
	/// <summary>
	/// Lookup of SACGameFriend by user id. Rebuild it with MakeGameFriendIndex whenever
	/// SACGameFriend is replaced, and add friends only through AddGameFriend, because mail and
	/// ranking parsing consult only this index.
	/// </summary>
	public static Dictionary<int, InfoUser> SACGameFriendIndex; // key is userId.

	/// <summary>
	/// Unopened mails from the operator or game friends, rebuilt by PostMailGetData;
	/// PostMailReadAll updates the entries in place.
	/// </summary>
	public static List<Mail>	SACMail;

	/// <summary>
	/// MailReadAll sends SACLatestMailId as the point up to which mails are read.
	/// </summary>
	public static int	SACLatestMailId;
	public static int	SACLatestMailCount;
	/// <summary>
	/// Each value this class stores is an absolute deadline: the current Unix time from
	/// CommonController.DateTimeToUnixTime plus a wait in seconds. Remaining time is the value
	/// minus the current Unix time.
	/// </summary>
	public static Dictionary<int, long> SACEpSend;		// key is userId, value is timeLeft(second).
	public static Dictionary<int, long> SACEpRequest;	// key is userId, value is timeLeft(second).
	public static Dictionary<int, long> SACKeyRequest;	// key is userId, value is timeLeft(second).
	public static List<InfoUser> SACRankingWhole;
	public static int	SACRankingWholePlayerRank;
	public static List<InfoUser> SACRankingFriend;
	public static int	SACRankingFriendPlayerRank;
	public static Dictionary<int, int> SACRankingGradeIndex; // key is rank, value is grade.
	public static int	SACRankingWholeBonusGet; // グランドボーナス取得状態
	public static List<int>	SACRankingWholeBonusKind;
	public static List<int>	SACRankingWholeBonusCount;
	public static int	SACRankingWholeScore;
	public static int	SACRankingWholeGrade;
	public static int	SACRankingFriendBonusGet; // フレンドボーナス取得状態
	public static List<int>	SACRankingFriendBonusKind;
	public static List<int>	SACRankingFriendBonusCount;
	/// <summary>
	/// Overwritten from the reply's EndDate by both the whole and the friend ranking parsers, so it
	/// holds whichever parser ran last.
	/// </summary>
	public static DateTime	SACRankingEnd; // ともに終了時間。
	public static int	SACInviteCount;
	public static int	SACInviteBonusGet; // インビテーションボーナス取得状態
	public static List<int>	SACInviteBonusKind;
	public static List<int>	SACInviteBonusCount;
	public static int	SACGachaKind;
	public static string	SACProductId;
	public static string	SACCpId;
	public static string	SACCurrency;
	/// <summary>
	/// Reservation fields that PostCoinReserve fills from the server reply; they line up with the
	/// parameters of LineDoInAppPurchase.
	/// </summary>
	public static int		SACPrice		= 0;
	public static string	SACLocation;
	public static string	SACOrderId;
	public static int		SACReservationStatus = 0;

	// for rankingModel.
	public static long	SACLoginTime;
	public static float	SACApplicationTime;



	/// <summary>
	/// Must run before any request, because the prefab loaded here is what every CommunicationBegin
	/// variant instantiates. DontDestroyOnLoad keeps the object and its static setup alive across
	/// scene loads.
	/// </summary>
	private void Awake()
	{
		DontDestroyOnLoad(gameObject); // シーンが替っても削除しない。

		// prefab読み込み。
		ServerAPIPrefab = (GameObject)Resources.Load("Prefab/ServerAPIPrefab");

		// 端末情報を取得。
		string brandName = "Android";
		DeviceInfo = brandName + "#" + SystemInfo.deviceModel + "#" + SystemInfo.operatingSystem;

		Debug.Log("Device Info: " + DeviceInfo);

		//------------------------
		// Line SDK
		//------------------------

		LineLoginSucceeded = false;
	}

	void Start ()
	{
	}

	void Update ()
	{
	}



	////////////////////////////////////////////////////////////////
	// internal

	public static void CommunicationBegin(string parameter)
	{
		// Each request gets its own prefab instance, whose ServerAPI component runs the WWWClient.
		// The URL is ServerAPIURL followed by the path and query, such as
		// "/user/getdata/?MemberNo=" plus the encrypted id. Loading.On is matched by the
		// Loading.Off in whichever completion callback fires.
		Loading.On();
		GameObject	obj	= (GameObject)Instantiate(ServerAPIPrefab);
		ServerAPI	api	= obj.GetComponent<ServerAPI>();
		DebugParameter = parameter + "\n--------------------\n";
		DebugParameterShort = parameter;
		WWWClient client = new WWWClient(api, ServerAPIURL + parameter);

		// The member number is read from InfoPlayer when the request starts. Like every other
		// header value, it is encrypted through Param.
		client.AddHeader("X-dramevio-lineapplication-mymemberno", Param(string.Empty + Preferences.InfoPlayer.Get_UserId() ) ); 

		client.AddHeader("X-dramevio-lineapplication-region", Param("ja"));
		client.AddHeader("X-dramevio-lineapplication-deviceinfo", Param(DeviceInfo));
		client.AddHeader("X-dramevio-lineapplication-sessionid", Param(SessionId));
		client.Timeout = 10.0f;
		api.Initialize(client);
		// Flags and ErrorCode are cleared so that polling starts from a clean state for this
		// request.
		Stop = Error = TimeOut = Completed = false;
		ErrorCode = 0;
	}

	public static void CommunicationBeginLogin(string parameter)
	{
		Loading.On();
		GameObject	obj	= (GameObject)Instantiate(ServerAPIPrefab);
		ServerAPI	api	= obj.GetComponent<ServerAPI>();
		DebugParameter = parameter + "\n--------------------\n";
		DebugParameterShort = parameter;
		WWWClient client = new WWWClient(api, ServerAPIURL + parameter);

		// Login variant: it identifies the caller by the player's Line mid header instead of the
		// member-number header, and the rest of the setup is the same as the GET variant.
		client.AddHeader("X-dramevio-lineapplication-mymemberid", Param(Preferences.InfoPlayer.Get_LineMid()));


		client.AddHeader("X-dramevio-lineapplication-region", Param("ja"));
		client.AddHeader("X-dramevio-lineapplication-deviceinfo", Param(DeviceInfo));
		client.AddHeader("X-dramevio-lineapplication-sessionid", Param(SessionId));
		client.Timeout = 10.0f;
		api.Initialize(client);
		Stop = Error = TimeOut = Completed = false;
		ErrorCode = 0;
	}

	public static void CommunicationBegin(string parameter, string jsonString)
	{
		Loading.On();
		GameObject	obj	= (GameObject)Instantiate(ServerAPIPrefab);
		ServerAPI	api	= obj.GetComponent<ServerAPI>();
		// The body is expected to be already encrypted (callers pass Param(json)) and is sent as
		// UTF-8 bytes through AddBinaryData. The debug text records both the path and the body.
		DebugParameter = parameter + "\n--------------------\n" + jsonString + "\n--------------------\n";
		DebugParameterShort = parameter;
		WWWClient	client	= new WWWClient(api, ServerAPIURL + parameter);
		client.AddHeader("X-dramevio-lineapplication-mymemberno", Param(string.Empty + Preferences.InfoPlayer.Get_UserId()));
		client.AddHeader("X-dramevio-lineapplication-region", Param("ja"));
		client.AddHeader("X-dramevio-lineapplication-deviceinfo", Param(DeviceInfo));
		client.AddHeader("X-dramevio-lineapplication-sessionid", Param(SessionId));
		client.Timeout = 10.0f;
		client.AddBinaryData(System.Text.Encoding.UTF8.GetBytes(jsonString));
		api.Initialize(client);
		Error = TimeOut = Completed = false;
		ErrorCode = 0;
	}

	public static void CommunicationSucceeded(WWW www)
	{
		string	text	= www.text;
		Debug.Log(text);
		text = Encoder.AesDecrypt2(text);

		if (CommonController.DebugServer) {
			Debug.Log(DebugParameter + text + "\n--------------------\n");
		}
		Loading.Off();

		// The reply has a string "result" parsed with bool.Parse, a numeric "err_code", an
		// optional "err_reason", and on success "count" and a "data" array. MiniJSON yields
		// integers as long, hence the (int)(long) casts; a missing key or a non-string result
		// throws.
		Dictionary<string, object>	dict	= Json.Deserialize(text) as Dictionary<string, object>;
		Result = bool.Parse((string)dict["result"]);
		ErrorCode = (int)(long)dict["err_code"];
		ErrorReason = string.Empty;
		if (dict.ContainsKey("err_reason")) {
			ErrorReason = (string)dict["err_reason"];
		}
		if (Result) {
			Count = (int)(long)dict["count"];
			Data = (List<object>)dict["data"];
			// The session id changes only on success and only when the reply carries the header,
			// looked up by the uppercase name shown here.
			if (www.responseHeaders.ContainsKey("X-DRAMEVIO-LINEAPPLICATION-SESSIONID")) {
				SessionId = Encoder.AesDecrypt2(www.responseHeaders["X-DRAMEVIO-LINEAPPLICATION-SESSIONID"]);
			}
			Completed = true;
		} else {
			// Debug builds show the server code and reason; otherwise a fixed message without
			// server details is used.
			if (CommonController.DebugServer) {
				ErrorMessage = "サーバエラー" + ErrorCode + "が発生しました。\n\n" + ErrorReason;
			} else {
				ErrorMessage = "予期しないエラーが発生しました。\n\nアプリを終了します。";
			}
			// Raising Stop together with Error marks a refusal by the server, as opposed to the
			// network problems handled by the two callbacks below.
			Error = true;
			Stop  = true;
		}
	}

	public static void CommunicationFailedWithError(WWW www)
	{
		Loading.Off();
		if (CommonController.DebugServer) {
			ErrorMessage = "通信エラーが発生しました。\n\n" + www.error;
		} else {
			ErrorMessage = "ネットワーク状態が不安定です。\n\n接続状態を確認してください。";
		}
		Error = true;
	}

	public static void CommunicationFailedWithTimeOut()
	{
		// Only TimeOut is set and Error stays false, so callers have to check both flags to detect
		// every failure.
		Loading.Off();
		if (CommonController.DebugServer) {
			ErrorMessage = "タイムアウトしました。";
		} else {
			ErrorMessage = "ネットワーク状態が不安定です。\n\n接続状態を確認してください。";
		}
		TimeOut = true;
	}

	public static void CommunicationSkip()
	{
		// Used when there is nothing to send, such as an empty list or an editor-only path. It
		// reports success with Count 0 so the Post loops do nothing, leaves Data as it was, and
		// does not touch Loading because nothing turned it on.
		if (CommonController.DebugServer) {
			Debug.Log("communication skipped");
		}
		Count = 0;
		Completed = true;
		TimeOut = Error = false;
	}

	////////////////////////////////////////////////////////////////

	public static string MakeUserListParameter(List<InfoUser> list)
	{
		// Joins user ids with commas and no trailing comma: ids 12, 7 and 30 give "12,7,30", and
		// an empty list gives an empty string. The result becomes the MemberNo field of a JSON
		// body.
		string	result	= string.Empty;
		for (int i = 0; i < list.Count; i++) {
			InfoUser	user	= (InfoUser)list[i];
			result += user.Get_UserId();
			if (i != list.Count - 1) {
				result += ",";
			}
		}
		return result;
	}

	public static string MakeStringListParameter(List<string> list)
	{
		// Same joining for strings: ["a1","b2"] gives "a1,b2". A comma inside a value is not
		// escaped, so it splits that value on the server side.
		string	result	= string.Empty;
		for (int i = 0; i < list.Count; i++) {
			result += list[i];
			if (i != list.Count - 1) {
				result += ",";
			}
		}
		return result;
	}

	////////////////////////////////////////////////////////////////
	// utility

	public static string Param(int value)
	{
		// Numbers become text by concatenation and are then encrypted like strings, so every query
		// value, header and body reaching the server is AesEncrypt2 output.
		return Param(string.Empty + value);
	}

	public static string Param(float value)
	{
		return Param(string.Empty + value);
	}

	public static string Param(long value)
	{
		return Param(string.Empty + value);
	}

	public static string Param(string value)
	{
		// The only place where outgoing values are encrypted; the result goes into query strings,
		// headers and JSON bodies alike.
		value = Encoder.AesEncrypt2(value);
		return value;
	}

	////////////////////////////////////////////////////////////////
	// Line coins and medals. (From 2015/07/09)

	public static int Get_LineCrystal()
	{
		// Every getter in this group decodes with CommonController.DecodeValue what the matching
		// setter encoded with EncodeValue.
		return CommonController.DecodeValue(LineCrystal);
	}

	public static void Set_LineCrystal( int value )
	{
		// Stores only the encoded form, so reading the field directly does not give the count.
		LineCrystal = CommonController.EncodeValue( value );
	}
	
	public static int Get_LineCrystalPaid()
	{
		return CommonController.DecodeValue(LineCrystalPaid);
	}

	public static void Set_LineCrystalPaid( int value )
	{
		LineCrystalPaid = CommonController.EncodeValue( value );
	}
	
	public static int Get_LineCrystalFree()
	{
		return CommonController.DecodeValue(LineCrystalFree);
	}

	public static void Set_LineCrystalFree( int value )
	{
		LineCrystalFree = CommonController.EncodeValue( value );
	}

	public static int Get_LineMedal()
	{
		return CommonController.DecodeValue(LineMedal);
	}

	public static void Set_LineMedal( int value )
	{
		LineMedal = CommonController.EncodeValue( value );
	}
	
	public static int Get_LineMedalPaid()
	{
		return CommonController.DecodeValue(LineMedalPaid);
	}

	public static void Set_LineMedalPaid( int value )
	{
		LineMedalPaid = CommonController.EncodeValue( value );
	}
	
	public static int Get_LineMedalFree()
	{
		return CommonController.DecodeValue(LineMedalFree);
	}

	public static void Set_LineMedalFree( int value )
	{
		LineMedalFree = CommonController.EncodeValue( value );
	}

	////////////////////////////////////////////////////////////////
	// user

	public static void UserLogin()
	{
		// Clearing the session first means the login headers carry an encrypted empty session id;
		// the new id arrives in the reply header. In the editor the debug login path is used
		// without Line tokens, while on a device both tokens are encrypted, URL-escaped and placed
		// in the query.
		SessionId = string.Empty;
		if (CommonController.RunningOnEditor) {
			CommunicationBeginLogin("/debug/login/?GuestUser=" + Param(0));
		} else {
			CommunicationBeginLogin("/user/login/?GuestUser=" + Param(0) + "&TokenV=" + WWW.EscapeURL(Param(LineVerifyToken)) + "&TokenA=" + WWW.EscapeURL(Param(LineAccessToken)));
		}
	}

	public static void PostUserLogin()
	{
		// Data[0] holds the player record. The server login date and the local
		// realtimeSinceStartup are taken at the same moment and copied into ServerAPIController2,
		// so both controllers share one pairing of server time and local clock.
		Preferences.InfoPlayer.LoadFromJson(ServerAPIController.Data[0]);

		SACLoginTime = Preferences.InfoPlayer.Get_LoginDate();
		ServerAPIController2.SACLoginTime = SACLoginTime;
		SACApplicationTime = Time.realtimeSinceStartup;
		ServerAPIController2.SACApplicationTime = SACApplicationTime;
	}

	public static void UserGetData(int userId)
	{
		CommunicationBegin("/user/getdata/?MemberNo=" + Param(userId));
	}

	public static void PostUserGetData()
	{
		// Loads Data[0] into the local player, whatever userId the request asked for.
		Preferences.InfoPlayer.LoadFromJson(Data[0]);
	}

	public static void UserGetMultiData(List<InfoUser> userList)
	{
		// An empty list makes no request and reports Completed with Count 0.
		if (userList.Count == 0) {
			CommunicationSkip();
			return;
		}
		Dictionary<string, object>	sendData	= new Dictionary<string, object>();
		sendData["MemberNo"]					= MakeUserListParameter(userList);
		string	jsonString	= Json.Serialize(sendData);
		// The JSON {"MemberNo":"12,7,30"} is encrypted as a whole and posted as the body.
		CommunicationBegin("/user/getmultidata/", Param(jsonString));
	}

	public static void PostUserGetMultiData(List<InfoUser> userList)
	{
		// Records are matched to userList by position, so the server must return them in request
		// order and Count must not exceed userList.Count.
		for (int i = 0; i < Count; i++) {
			userList[i].LoadFromJson(Data[i]);
		}
	}

	public static void UserGetMultiData2(List<string> hashList)
	{
		if (hashList.Count == 0) {
			CommunicationSkip();
			return;
		}
		Dictionary<string, object>	sendData	= new Dictionary<string, object>();
		sendData["Mid"]							= MakeStringListParameter(hashList);
		string	jsonString	= Json.Serialize(sendData);
		CommunicationBegin("/user/getmultidata2/", Param(jsonString));
	}

	public static void PostUserGetMultiData2(List<InfoUser> userList, bool member)
	{
		for (int i = 0; i < Count; i++) {
			// With member false, every record becomes a new user built from its mid only. With
			// member true, only records carrying MemberNo are kept and fully loaded. New users are
			// appended, so clearing userList is up to the caller.
			Dictionary<string, object>	dict = (Dictionary<string,object>)Data[i];
			if (!member) {
				InfoUser user = new InfoUser();
				user.Set_RankingHighScore(0);

				user.LoadMidFromJson(Data[i]);
				// LineName and LineIconUrl must hold this mid, filled by PostLineGetMyFriends; the
				// dictionary indexer throws KeyNotFoundException for a missing one.
				user.Set_Name(LineName[user.Get_LineMid()]);
				user.Set_IconUrl(LineIconUrl[user.Get_LineMid()]);
				userList.Add(user);
			} else if (dict.ContainsKey("MemberNo")) {
				InfoUser user = new InfoUser();
				user.Set_RankingHighScore(0);

				user.LoadFromJson(Data[i]);
				user.Set_Name(LineName[user.Get_LineMid()]);
				user.Set_IconUrl(LineIconUrl[user.Get_LineMid()]);
				userList.Add(user);
			}
		}
	}

	// from index and extra to array. (from 2015/07/10)
	public static void MakeGameFriendIndex()
	{
		// Rebuilds the index from scratch; a user id that appears twice in SACGameFriend makes
		// Dictionary.Add throw.
		SACGameFriendIndex = new Dictionary<int, InfoUser>();
		foreach (InfoUser friend in SACGameFriend) {
			SACGameFriendIndex.Add(friend.Get_UserId(), friend);
		}
	}

	// add friend to array and index. (from 2015/07/10)
	public static void AddGameFriend(InfoUser friend)
	{
		// List and index are updated together; adding a user id that is already indexed throws
		// ArgumentException from the index Add.
		SACGameFriend.Add(friend);
		SACGameFriendIndex.Add(friend.Get_UserId(), friend);
	}

	// サーバから  投 を検出 (from 2015/07/18)
	public static void RemoveInvitedUser( List<InfoUser> userList )
	{
		// i advances only when nothing was removed, because RemoveAt shifts the next user into
		// slot i. For [A,B,C] with A and B invited, A goes at i=0, B moves to 0 and goes, and C
		// stays. SACInvitedUser must already have been built by PostInviteGetData.
		for (int i = 0; i < userList.Count; ) {
			if (SACInvitedUser.Contains(userList[i].Get_LineMid())) {
				userList.RemoveAt(i);
			} else {
				++i;
			}
		}
	}

	//--------------------------------------------------------------------------

	public static void UserSetData()
	{
		CommunicationBegin("/user/setdata/", Param(Preferences.InfoPlayer.SaveToJson()));
	}

	public static void PostUserSetData()
	{
		// The server's copy is loaded with LoadFromJson2 between EnergyBalancePrepare and
		// EnergyBalanceRegist, the same pairing used wherever a reply replaces player data. A
		// money log with tag G007 is written afterwards.
		Preferences.InfoPlayer.EnergyBalancePrepare();
		Preferences.InfoPlayer.LoadFromJson2(Data[0]);
		Preferences.InfoPlayer.EnergyBalanceRegist();

		Preferences.InfoPlayer.OutputGrowthyMoney("G007",string.Empty);	// 2015/07/09 added.
	}

	public static void UserStageEnd(int stageNumber, int medal, float medalRatio, int reason)
	{
		// All four values, the float ratio included, go through Param, so each one reaches the
		// query as encrypted text.
		CommunicationBegin("/user/stageend/?StageNo=" + Param(stageNumber) + "&GetMedal=" + Param(medal) + "&GetMedalRatio=" + Param(medalRatio) + "&EndReason=" + Param(reason));
	}

	public static void PostUserStageEnd()
	{
		// Data[0] holds a User object and a Result array. The crystal (Coin1) and medal (Coin2)
		// balances are replaced for each Result entry, so the last entry's balances are the ones
		// kept.
		Dictionary<string, object>	dict	= (Dictionary<string, object>)ServerAPIController.Data[0];
		Preferences.InfoPlayer.EnergyBalancePrepare();
		Preferences.InfoPlayer.LoadFromJson2(dict["User"]);
		Preferences.InfoPlayer.EnergyBalanceRegist();

		List<object> list = (List<object>)dict["Result"];
		for(int  i = 0 ; i < list.Count; i++){
			dict = (Dictionary<string, object>)list[i];

			dict = (Dictionary<string, object>)dict["CoinBalance"];
			
			Dictionary<string, object>	coin1	= (Dictionary<string, object>)dict["Coin1"];
			ServerAPIController.Set_LineCrystalPaid((int)(long)coin1["pay"]);
			ServerAPIController.Set_LineCrystalFree((int)(long)coin1["nopay"]);
			// Totals are rebuilt as paid plus free instead of being read from the reply: pay 30
			// and nopay 12 give 42.
			ServerAPIController.Set_LineCrystal( ServerAPIController.Get_LineCrystalPaid() + ServerAPIController.Get_LineCrystalFree() );
			
			Dictionary<string, object>	coin2	= (Dictionary<string, object>)dict["Coin2"];
			ServerAPIController.Set_LineMedalPaid((int)(long)coin2["pay"]);
			ServerAPIController.Set_LineMedalFree((int)(long)coin2["nopay"]);
			ServerAPIController.Set_LineMedal( ServerAPIController.Get_LineMedalPaid() + ServerAPIController.Get_LineMedalFree() );
			
			Preferences.InfoPlayer.CoinBalanceRegist();
			Preferences.InfoPlayer.OutputGrowthyMoney("G007",string.Empty);	// 2015/07/09 added.
		}
	}

	//--------------------------------------------------------------------------

	public static void CoinReserve(string mid, string productId)
	{
		CommunicationBegin("/coin/reserve/?Mid=" + Param(mid) + "&ProductId=" + Param(productId));


		// LineItemCode keeps the reserved product id; PostCoinBuyItem and PostCoinBuyUpgradeItem
		// later overwrite it from their replies.
		LineItemCode = productId;
	}

	public static void PostCoinReserve()
	{
		// price arrives as a number but reservationStatus as a string, hence int.Parse; any
		// missing key throws. These fields are what LineDoInAppPurchase takes.
		Dictionary<string, object>	dict	= (Dictionary<string, object>)Data[0];
		SACProductId			= (string)dict["productId"];
		SACCpId					= (string)dict["cpId"];
		SACCurrency				= (string)dict["currency"];
		SACPrice				= (int)(long)dict["price"];
		SACLocation				= (string)dict["location"];
		SACOrderId				= (string)dict["orderId"];
		SACReservationStatus	= int.Parse((string)dict["reservationStatus"]);
		Debug.Log(SACProductId + " " + SACCpId + " " + SACCurrency + " " + SACPrice + " " + SACLocation + " " + SACOrderId + " " + SACReservationStatus);
	}

	public static void CoinBalance(string mid)
	{
		CommunicationBegin("/coin/balance/?Mid=" + Param(mid));
	}

	public static void PostCoinBalance()
	{
		// Unlike the purchase parsers, this one takes the totals straight from the server's
		// "total" fields rather than summing paid and free.
		Dictionary<string, object>	dict	= (Dictionary<string, object>)Data[0];
		Dictionary<string, object>	coin1	= (Dictionary<string, object>)dict["Coin1"];
		Set_LineCrystal((int)(long)coin1["total"]);
		Set_LineCrystalPaid((int)(long)coin1["pay"]);
		Set_LineCrystalFree((int)(long)coin1["nopay"]);
		
		Dictionary<string, object>	coin2	= (Dictionary<string, object>)dict["Coin2"];
		Set_LineMedal((int)(long)coin2["total"]);
		Set_LineMedalPaid((int)(long)coin2["pay"]);
		Set_LineMedalFree((int)(long)coin2["nopay"]);

		Preferences.InfoPlayer.CoinBalanceRegist();
	}

	public static void CoinBuyItem(string mid, int resultKind, List<string> productList)
	{
		// Product codes go comma-joined into ItemCode inside an encrypted JSON body, while mid and
		// resultKind travel in the query.
		Dictionary<string, object>	sendData	= new Dictionary<string, object>();
		sendData["ItemCode"]					= MakeStringListParameter(productList);
		string	jsonString	= Json.Serialize(sendData);
		CommunicationBegin("/coin/buyitem/?Mid=" + Param(mid) + "&ResultKind=" + Param(resultKind), Param(jsonString));
	}

	public static void PostCoinBuyItem()
	{
		// Same reply shape as PostUserStageEnd, but the user record goes through LoadFromJson, and
		// each Result entry also names an ItemCode that is logged with tag U006 after that entry's
		// balances are stored.
		Dictionary<string, object>	dict	= (Dictionary<string, object>)ServerAPIController.Data[0];
		Preferences.InfoPlayer.EnergyBalancePrepare();
		Preferences.InfoPlayer.LoadFromJson(dict["User"]);
		Preferences.InfoPlayer.EnergyBalanceRegist();

		List<object> list = (List<object>)dict["Result"];
		for(int  i = 0 ; i < list.Count; i++){
			dict = (Dictionary<string, object>)list[i];
			LineItemCode = (string) dict["ItemCode"];

			dict = (Dictionary<string, object>)dict["CoinBalance"];

			Dictionary<string, object>	coin1	= (Dictionary<string, object>)dict["Coin1"];
			ServerAPIController.Set_LineCrystalPaid((int)(long)coin1["pay"]);
			ServerAPIController.Set_LineCrystalFree((int)(long)coin1["nopay"]);
			ServerAPIController.Set_LineCrystal( ServerAPIController.Get_LineCrystalPaid() + ServerAPIController.Get_LineCrystalFree() );
			
			Dictionary<string, object>	coin2	= (Dictionary<string, object>)dict["Coin2"];
			ServerAPIController.Set_LineMedalPaid((int)(long)coin2["pay"]);
			ServerAPIController.Set_LineMedalFree((int)(long)coin2["nopay"]);
			ServerAPIController.Set_LineMedal( ServerAPIController.Get_LineMedalPaid() + ServerAPIController.Get_LineMedalFree() );

			Preferences.InfoPlayer.CoinBalanceRegist();
			Preferences.InfoPlayer.OutputGrowthyMoney("U006",LineItemCode);	// 2015/07/09 added.
		}
	}

	public static void CoinBuyUpgradeItem(string mid, List<string> productList)
	{
		Dictionary<string, object>	sendData	= new Dictionary<string, object>();
		sendData["ItemId"]						= MakeStringListParameter(productList);
		string	jsonString	= Json.Serialize(sendData);
		CommunicationBegin("/coin/buyupgradeitem/?Mid=" + Param(mid), Param(jsonString));
	}

	public static void PostCoinBuyUpgradeItem()
	{
		// Parsed the same way as PostCoinBuyItem; only the money log tag, U008, differs.
		Dictionary<string, object>	dict	= (Dictionary<string, object>)ServerAPIController.Data[0];
		Preferences.InfoPlayer.EnergyBalancePrepare();
		Preferences.InfoPlayer.LoadFromJson(dict["User"]);
		Preferences.InfoPlayer.EnergyBalanceRegist();

		List<object> list = (List<object>)dict["Result"];
		for(int  i = 0 ; i < list.Count; i++){
			dict = (Dictionary<string, object>)list[i];
			LineItemCode = (string) dict["ItemCode"];

			dict = (Dictionary<string, object>)dict["CoinBalance"];
	
			Dictionary<string, object>	coin1	= (Dictionary<string, object>)dict["Coin1"];
			ServerAPIController.Set_LineCrystalPaid((int)(long)coin1["pay"]);
			ServerAPIController.Set_LineCrystalFree((int)(long)coin1["nopay"]);
			ServerAPIController.Set_LineCrystal( ServerAPIController.Get_LineCrystalPaid() + ServerAPIController.Get_LineCrystalFree() );
			
			Dictionary<string, object>	coin2	= (Dictionary<string, object>)dict["Coin2"];
			ServerAPIController.Set_LineMedalPaid((int)(long)coin2["pay"]);
			ServerAPIController.Set_LineMedalFree((int)(long)coin2["nopay"]);
			ServerAPIController.Set_LineMedal( ServerAPIController.Get_LineMedalPaid() + ServerAPIController.Get_LineMedalFree() );

			Preferences.InfoPlayer.CoinBalanceRegist();
			Preferences.InfoPlayer.OutputGrowthyMoney("U008",LineItemCode);	// 2015/07/09 added.
		}
	}

	//--------------------------------------------------------------------------

	public static void InviteGetData()
	{
		CommunicationBegin("/invite/getdata/");
	}

	public static void PostInviteGetData()
	{
		// The list is recreated even when Count is 0, in which case RemoveInvitedUser removes
		// nobody; otherwise CommonController.StringToStringList fills it from the InviteList
		// string.
		SACInvitedUser = new List<string>();
		if (Count > 0) {
			Dictionary<string, object>	dict	= (Dictionary<string, object>)Data[0];

			CommonController.StringToStringList((string)dict["InviteList"], SACInvitedUser);
		}
	}

	public static void InviteSetData(string mid)
	{
		CommunicationBegin("/invite/setdata/?Mid=" + Param(mid));
	}

	public static void PostInviteSetData()
	{
		Dictionary<string, object>	dict	= (Dictionary<string, object>)Data[0];
		SACInviteCount = 0;
		// The invite count is the number of comma-separated entries: "m1,m2,m3" gives 3. The empty
		// check matters because splitting an empty string returns one empty element and would
		// count 1.
		string	str = (string)dict["InviteList"];
		if (str != string.Empty) {
			foreach (string s in str.Split(',')) {
				SACInviteCount++;
			}
		}
		// BonusKind and BonusCount are parallel comma lists, such as "2,5" and "10,1". int.Parse
		// throws on any entry that is not a number.
		SACInviteBonusGet = (int)(long)dict["BonusGet"];
		SACInviteBonusKind = new List<int>();
		str = (string)dict["BonusKind"];
		if (str != string.Empty) {
			foreach (string s in str.Split(',')) {
				SACInviteBonusKind.Add(int.Parse(s));
			}
		}
		SACInviteBonusCount = new List<int>();
		str = (string)dict["BonusCount"];
		if (str != string.Empty) {
			foreach (string s in str.Split(',')) {
				SACInviteBonusCount.Add(int.Parse(s));
			}
		}
	}

	//--------------------------------------------------------------------------

	public static void ListGetSendEp(List<InfoUser> userList)
	{
		if (userList.Count == 0) {
			CommunicationSkip();
			return;
		}
		Dictionary<string, object>	sendData	= new Dictionary<string, object>();
		sendData["MemberNo"]					= MakeUserListParameter(userList);
		string	jsonString	= Json.Serialize(sendData);
		CommunicationBegin("/list/getsendep/", Param(jsonString));
	}

	public static void PostListGetSendEp()
	{
		// Rebuilt on each call. Each value is the current Unix time plus LeftTime, so now 1000000
		// and LeftTime 300 store 1000300. A ToMemberNo that repeats makes Add throw.
		SACEpSend = new Dictionary<int, long>();
		for (int i = 0; i < Count; i++) {
			Dictionary<string, object> dict = (Dictionary<string, object>)Data[i];
			SACEpSend.Add((int)(long)dict["ToMemberNo"], CommonController.DateTimeToUnixTime(DateTime.UtcNow) + (long)dict["LeftTime"]);
		}
	}

	public static void ResetEpSendWait(int userId)
	{
		// Removing before adding replaces any existing deadline, since Add alone throws on a key
		// that exists. The new deadline is now plus CommonController.SendRecoverTime.
		if (SACEpSend.ContainsKey(userId)) {
			SACEpSend.Remove(userId);
		}
		SACEpSend.Add(userId, CommonController.DateTimeToUnixTime(DateTime.UtcNow) + CommonController.SendRecoverTime);
	}

	public static void ListGetHelpEp(List<InfoUser> userList)
	{
		if (userList.Count == 0) {
			CommunicationSkip();
			return;
		}
		Dictionary<string, object>	sendData	= new Dictionary<string, object>();
		sendData["MemberNo"]					= MakeUserListParameter(userList);
		string	jsonString	= Json.Serialize(sendData);
		CommunicationBegin("/list/gethelpep/", Param(jsonString));
	}

	public static void PostListGetHelpEp()
	{
		// Same rebuild as PostListGetSendEp, but it fills the EP request deadlines.
		SACEpRequest = new Dictionary<int, long>();
		for (int i = 0; i < Count; i++) {
			Dictionary<string, object> dict = (Dictionary<string, object>)Data[i];
			SACEpRequest.Add((int)(long)dict["ToMemberNo"], CommonController.DateTimeToUnixTime(DateTime.UtcNow) + (long)dict["LeftTime"]);
		}
	}

	public static void ResetEpRequestWait(int userId)
	{
		if (SACEpRequest.ContainsKey(userId)) {
			SACEpRequest.Remove(userId);
		}
		// Same replace pattern; the wait comes from CommonController.RequestRecoverTime.
		SACEpRequest.Add(userId, CommonController.DateTimeToUnixTime(DateTime.UtcNow) + CommonController.RequestRecoverTime);
	}

	public static void ListGetHelpKey(List<InfoUser> userList)
	{
		if (userList.Count == 0) {
			CommunicationSkip();
			return;
		}
		Dictionary<string, object>	sendData	= new Dictionary<string, object>();
		sendData["MemberNo"]					= MakeUserListParameter(userList);
		string	jsonString	= Json.Serialize(sendData);
		CommunicationBegin("/list/gethelpkey/", Param(jsonString));
	}

	public static void PostListGetHelpKey()
	{
		// Same rebuild again, for the key request deadlines.
		SACKeyRequest = new Dictionary<int, long>();
		for (int i = 0; i < Count; i++) {
			Dictionary<string, object> dict = (Dictionary<string, object>)Data[i];
			SACKeyRequest.Add((int)(long)dict["ToMemberNo"], CommonController.DateTimeToUnixTime(DateTime.UtcNow) + (long)dict["LeftTime"]);
		}
	}

	public static void ResetKeyRequestWait(int userId)
	{
		if (SACKeyRequest.ContainsKey(userId)) {
			SACKeyRequest.Remove(userId);
		}
		// Same replace pattern, using CommonController.KeyRequestRecoverTime.
		SACKeyRequest.Add(userId, CommonController.DateTimeToUnixTime(DateTime.UtcNow) + CommonController.KeyRequestRecoverTime);
	}

	//--------------------------------------------------------------------------

	public static void MailGetData()
	{
		CommunicationBegin("/mail/getdata/");
	}

	public static void PostMailGetData()
	{
		// Keeps only unopened mails (IsOpen 0) whose sender is 0 or a user id in
		// SACGameFriendIndex, so the index must be built first. Mails from any other sender are
		// dropped.
		SACMail = new List<Mail>();
		for (int i = 0; i < Count; i++) {
			Dictionary<string, object> dict = (Dictionary<string, object>)Data[i];
			if ((int)(long)dict["IsOpen"] == 0) {
				if ((int)(long)dict["FromMemberNo"] == 0 || SACGameFriendIndex.ContainsKey((int)(long)dict["FromMemberNo"])) {
					Mail mail = new Mail();
					mail.MailId = (int)(long)dict["Id"];
					mail.SenderId = (int)(long)dict["FromMemberNo"];
					mail.MessageNumber = (int)(long)dict["MessageNo"];
					mail.SendKind = (int)(long)dict["SendKind"];
					string str = (string)dict["GetKind"];
					mail.GetKind = new List<int>();
					// GetKind and Count are comma lists cut off at three entries: "4,1,7,2" keeps
					// 4, 1 and 7. An empty string makes int.Parse throw.
					foreach (string s in str.Split(',')) {
						mail.GetKind.Add(int.Parse(s));
						if (mail.GetKind.Count == 3) {
							break;
						}
					}
					str = (string)dict["Count"];
					mail.Count = new List<int>();
					foreach (string s in str.Split(',')) {
						mail.Count.Add(int.Parse(s));
						if (mail.Count.Count == 3) {
							break;
						}
					}
					mail.ElapsedTime = (long)dict["ElapsedTime"];
					mail.RegistDate = (long)dict["RegistDate"];
					// Sender 0 gets a fixed operator name; a friend's name comes from the index
					// entry.
					if (mail.SenderId == 0) {
						mail.SenderName = "運営";
					} else if (SACGameFriendIndex.ContainsKey(mail.SenderId)) {
						InfoUser friend = SACGameFriendIndex[mail.SenderId];
						mail.SenderName = friend.Get_Name();
					} else {
						continue;
					}
					mail.Processed = false;
					SACMail.Add(mail);
				}
			}
		}
	}

	public static void MailCreateData(int receiverId, int sendKind, int getKind, int count)
	{
		CommunicationBegin("/mail/createdata/?MemberNo=" + Param(receiverId) + "&SendKind=" + Param(sendKind) + "&GetKind=" + Param(getKind) + "&Count=" + Param(count));
	}

	public static void PostMailCreateData()
	{
	}

	public static void MailReadData(Mail mail)
	{
		CommunicationBegin("/mail/readdata/?MailId=" + Param(mail.MailId));
	}

	public static void PostMailReadData(Mail mail)
	{
		// Bonus fields are filled only when the reply has data; otherwise the mail keeps its
		// earlier values.
		if (Data.Count > 0) {
			Dictionary<string, object>	dict	= (Dictionary<string, object>)Data[0];
			mail.BonusGet = (int)(long)dict["BonusGet"];
			mail.BonusEp = (int)(long)dict["BonusEnergyPoint"];
			mail.BonusMedal = (int)(long)dict["BonusMedal"];
		}
	}

	public static void MailReadAll()
	{
		CommunicationBegin("/mail/readall?MailId=" + Param(SACLatestMailId));
	}

	public static void PostMailReadAll()
	{
		// Each returned Id is looked up in SACMail by linear search. Ids not present are ignored,
		// and a match takes its bonus fields from that reply entry.
		for (int i = 0; i < Count; i++) {
			Dictionary<string, object> dict		= (Dictionary<string, object>)Data[i];
			int mailId							= (int)(long)dict["Id"];
			for (int j = 0; j < SACMail.Count; j++) {
				if (SACMail[j].MailId == mailId) {
					SACMail[j].BonusGet		= (int)(long)dict["BonusGet"];
					SACMail[j].BonusEp		= (int)(long)dict["BonusEnergyPoint"];
					SACMail[j].BonusMedal	= (int)(long)dict["BonusMedal"];
					break;
				}
			}
		}
	}

	//--------------------------------------------------------------------------

	public static void RankingGetData(int rankingId, int type, int offset, int count)
	{
		CommunicationBegin("/ranking/getdata/?RankingId=" + Param(rankingId) + "&Type=" + Param(type) + "&Offset=" + Param(offset) + "&Count=" + Param(count));
	}

	public static void PostRankingGetData(int type)
	{
		// Rebuilds SACRankingWhole from RankingData. Rows whose Rank is 0 are dropped, because
		// AnalyzeRankingUser returns null for them.
		SACRankingWhole = new List<InfoUser>();
		Dictionary<string, object>	all		= (Dictionary<string, object>)Data[0];
		List<object>				list	= (List<object>)all["RankingData"];
		InfoUser					user;
		
		bool	playerFoundOnList	= false;
		
		for (int i = 0; i < list.Count; i++) {
			user = AnalyzeRankingUser((Dictionary<string, object>)list[i], false, type);
			if (user != null) {
				if (user.Get_UserId() == Preferences.InfoPlayer.Get_UserId()) {
					playerFoundOnList	= true;
				}
				SACRankingWhole.Add(user);
			}
		}
		
		// PlayerRankingData gives the player's own rank. The player is appended after the list
		// only when not already on it, so a player ranked 250 still appears after a page showing
		// ranks 1 to 100.
		Dictionary<string, object>	dict	= (Dictionary<string, object>)all["PlayerRankingData"];
		user = AnalyzeRankingUser(dict, false, type);
		if (user != null) {
			SACRankingWholePlayerRank = user.Get_RankingFiltered();
			if (!playerFoundOnList) {
				SACRankingWhole.Add(user);
			}

			// Only type 1 replies carry the grand bonus state, the parallel BonusKind and
			// BonusCount lists and the grade; other types leave those fields as they were.
			if (type == 1) {
				SACRankingWholeBonusGet = (int)(long)dict["GrandBonusGet"];
				SACRankingWholeBonusKind = new List<int>();
				string	str = (string)dict["BonusKind"];
				if (str != string.Empty) {
					foreach (string s in str.Split(',')) {
						SACRankingWholeBonusKind.Add(int.Parse(s));
					}
				}
				SACRankingWholeBonusCount = new List<int>();
				str = (string)dict["BonusCount"];
				if (str != string.Empty) {
					foreach (string s in str.Split(',')) {
						SACRankingWholeBonusCount.Add(int.Parse(s));
					}
				}
				SACRankingWholeGrade = (int)(long)dict["RankingGrade"];
			}
		} else {
			// With no usable player row, the rank is set one past the list: 20 rows give 21.
			SACRankingWholePlayerRank = SACRankingWhole.Count + 1;
		}
		// EndDate is a Unix time converted by CommonController.UnixTimeToDateTime.
		SACRankingEnd = CommonController.UnixTimeToDateTime((long)all["EndDate"]);
	}

	public static void PostRankingGetDataBusy()
	{
		// Clears both bonus-get states at once.
		SACRankingWholeBonusGet = 0;
		SACRankingFriendBonusGet = 0;
	}

	// FriendRankingモデルの更新はいまのところ参照更新だけなので、一気にリセットしてしまう。
	public static void ResetRankingGrade()
	{
		// Only the player and the friends in SACGameFriendIndex are reset. Rows in SACRankingWhole
		// and SACRankingFriend are separate InfoUser objects and keep their grades.
		Preferences.InfoPlayer.Set_RankingGrade(6);
		foreach(KeyValuePair<int, InfoUser> data in SACGameFriendIndex) {
			data.Value.Set_RankingGrade(6);
		}
	}

	private static InfoUser AnalyzeRankingUser(Dictionary<string, object> dictionary, bool friendRanking, int type)
	{
		// Builds a new InfoUser for one ranking row, reading FriendRank for friend rankings and
		// Rank otherwise.
		InfoUser user = new InfoUser();
		user.Set_UserId((int)(long)dictionary["MemberNo"]);
		int rankingFiltered;
		if (friendRanking) {
			rankingFiltered = (int)(long)dictionary["FriendRank"];
		} else {
			rankingFiltered = (int)(long)dictionary["Rank"];
		}
		// A rank of 0 means the row is not shown; callers skip null results.
		if (rankingFiltered == 0) {
			return null;
		}
		user.Set_RankingFiltered(rankingFiltered);
		user.Set_Name((string)dictionary["UserName"]);
		user.Set_RankingHighScore((long)dictionary["Score"]);
		user.Set_PaddleEquipped((int)(long)dictionary["PaddleEquipped"]);
		user.Set_RankingGrade((int)(long)dictionary["LastGrade"]);

		// players don't have iconUrl in user defaut info.
		user.Set_IconUrl(string.Empty);

		// When the row is the player or a known game friend, it takes name and icon from the local
		// copy. Type 0 also copies the score into that local copy, and whole rankings copy the
		// grade. Anyone else keeps the server name, an empty icon and IsFriend false.
		if (user.Get_UserId() == Preferences.InfoPlayer.Get_UserId()) {
			InfoUser player = Preferences.InfoPlayer;
			if (type == 0) {
				player.Set_RankingHighScore(user.Get_RankingHighScore());
			}
			if (!friendRanking) {
				player.Set_RankingGrade(user.Get_RankingGrade());
			}
			user.Set_Name(player.Get_Name());
			user.Set_IconUrl(player.Get_IconUrl());
			user.IsFriend = true;
		} else if (SACGameFriendIndex.ContainsKey(user.Get_UserId())) {
			InfoUser friend = SACGameFriendIndex[user.Get_UserId()];
			if (type == 0) {
				friend.Set_RankingHighScore(user.Get_RankingHighScore());
			}
			if (!friendRanking) {
				friend.Set_RankingGrade(user.Get_RankingGrade());
			}
			user.Set_Name(friend.Get_Name());
			user.Set_IconUrl(friend.Get_IconUrl());
			user.IsFriend = true;
		} else {
			user.IsFriend = false;
		}
		return user;
	}

	public static void RankingSetData(int rankingId, long score, string name)
	{
		// The name is encrypted and then URL-escaped; the numeric values are only encrypted.
		CommunicationBegin("/ranking/setdata/?RankingId=" + Param(rankingId) + "&RankingScore=" + Param(score) + "&UserName=" + WWW.EscapeURL(Param(name)));
	}

	public static void PostRankingSetData()
	{
	}

	public static void RankingGetFriendData(int rankingId, int type)
	{
		Dictionary<string, object>	sendData	= new Dictionary<string, object>();
		// Sends every id in SACGameFriend. With no friends the MemberNo field is an empty string
		// and the request is still made.
		sendData["MemberNo"]					= MakeUserListParameter(SACGameFriend);
		string	jsonString	= Json.Serialize(sendData);
		CommunicationBegin("/ranking/getfrienddata/?RankingId=" + Param(rankingId) + "&Type=" + Param(type), Param(jsonString));
	}

	public static void PostRankingGetFriendData(int type)
	{
		// Mirror of PostRankingGetData for the friend ranking. Rows use FriendRank and leave local
		// grades alone, and type 1 reads FriendBonusGet and the bonus lists but no grade.
		SACRankingFriend = new List<InfoUser>();
		Dictionary<string, object>	all		= (Dictionary<string, object>)Data[0];
		List<object>				list	= (List<object>)all["RankingData"];
		InfoUser					user;
		
		bool	playerFoundOnList	= false;
		
		for (int i = 0; i < list.Count; i++) {
			user = AnalyzeRankingUser((Dictionary<string, object>)list[i], true, type);
			if (user != null) {
				if (user.Get_UserId() == Preferences.InfoPlayer.Get_UserId()) {
					playerFoundOnList	= true;
				}
				SACRankingFriend.Add(user);
			}
		}
		
		Dictionary<string, object>	dict	= (Dictionary<string, object>)all["PlayerRankingData"];
		user = AnalyzeRankingUser(dict, true, type);
		if (user != null) {
			SACRankingFriendPlayerRank = user.Get_RankingFiltered();
			if (!playerFoundOnList) {
				SACRankingFriend.Add(user);
			}

			if (type == 1) {
				SACRankingFriendBonusGet = (int)(long)dict["FriendBonusGet"];
				SACRankingFriendBonusKind = new List<int>();
				string str = (string)dict["BonusKind"];
				if (str != string.Empty) {
					foreach (string s in str.Split(',')) {
						SACRankingFriendBonusKind.Add(int.Parse(s));
					}
				}
				SACRankingFriendBonusCount = new List<int>();
				str = (string)dict["BonusCount"];
				if (str != string.Empty) {
					foreach (string s in str.Split(',')) {
						SACRankingFriendBonusCount.Add(int.Parse(s));
					}
				}
			}
		} else {
			SACRankingFriendPlayerRank = SACRankingFriend.Count + 1;
		}
		SACRankingEnd = CommonController.UnixTimeToDateTime((long)all["EndDate"]);
	}
	
	public static void GachaGetData(int gachaId)
	{
		CommunicationBegin("/gacha/getdata/?GachaId=" + Param(gachaId));
	}

	public static void PostGachaGetData()
	{
		// HitPaddle.id becomes SACGachaKind. The user record and CoinBalance are handled as in the
		// purchase parsers, and the money log uses tag U009 with GachaConfirm.GachaProductId.
		Dictionary<string , object>	all	= (Dictionary<string, object>)ServerAPIController.Data[0];

		Dictionary<string, object> hitPaddle = (Dictionary<string, object>)all["HitPaddle"];
		SACGachaKind = (int)(long)hitPaddle["id"];

		Preferences.InfoPlayer.EnergyBalancePrepare();
		Preferences.InfoPlayer.LoadFromJson(all["User"]);
		Preferences.InfoPlayer.EnergyBalanceRegist();

		all = (Dictionary<string, object>)all["CoinBalance"];
		
		Dictionary<string, object>	coin1	= (Dictionary<string, object>)all["Coin1"];
		ServerAPIController.Set_LineCrystalPaid((int)(long)coin1["pay"]);
		ServerAPIController.Set_LineCrystalFree((int)(long)coin1["nopay"]);
		ServerAPIController.Set_LineCrystal( ServerAPIController.Get_LineCrystalPaid() + ServerAPIController.Get_LineCrystalFree() );
		
		Dictionary<string, object>	coin2	= (Dictionary<string, object>)all["Coin2"];
		ServerAPIController.Set_LineMedalPaid((int)(long)coin2["pay"]);
		ServerAPIController.Set_LineMedalFree((int)(long)coin2["nopay"]);
		ServerAPIController.Set_LineMedal( ServerAPIController.Get_LineMedalPaid() + ServerAPIController.Get_LineMedalFree() );
		
		Preferences.InfoPlayer.CoinBalanceRegist();
		Preferences.InfoPlayer.OutputGrowthyMoney("U009",string.Empty + GachaConfirm.GachaProductId);	// 2015/07/09 added.
	}

	////////////////////////////////////////////////////////////////
	// MDB checker

	public static void ConfigGetCoinList()
	{
		CommunicationBegin("/config/getcoinlist");
	}

	public static void PostConfigGetCoinList()
	{
		// The table is cleared first, so each load replaces the previous one.
		Dictionary<string, object>	dict	= (Dictionary<string, object>)Data[0];
		List<object>				list	= (List<object>)dict["shopcoin"];
		CommonController.CoinListDefine.Clear();
		for (int i = 0; i < list.Count; i++) {
			ConfigCoinList item = new ConfigCoinList();
			Dictionary<string, object> listing = (Dictionary<string, object>)list[i];
			item.Id = (int)(long)listing["Id"];
			item.Platform = (string)listing["Platform"];
			item.ProductId = (string)listing["ProductID"];
			item.ItemName = (string)listing["ItemName"];
			item.SellKind = (string)listing["SellKind"];
			item.ItemPrice = (int)(long)listing["ItemPrice"];
			item.ChargeAmount = (int)(long)listing["ChargeAmount"];
			item.PayAmount = (int)(long)listing["PayAmount"];
			item.NoPayAmount = (int)(long)listing["NoPayAmount"];
			// Coins are keyed by position from 1, not by their Id: the third entry becomes key 3.
			CommonController.CoinListDefine.Add(i + 1, item);
		}
	}

	public static void ConfigGetItemList()
	{
		CommunicationBegin("/config/getitemlist");
	}

	public static void PostConfigGetItemList()
	{
		Dictionary<string, object>	dict	= (Dictionary<string, object>)Data[0];
		List<object>				list	= (List<object>)dict["shopitem"];
		CommonController.ItemListDefine.Clear();
		for (int i = 0; i < list.Count; i++) {
			ConfigItemList item = new ConfigItemList();
			Dictionary<string, object> listing = (Dictionary<string, object>)list[i];
			item.Id = (int)(long)listing["Id"];
			item.ItemCode = (string)listing["ItemCode"];
			item.ToCoin2 = (int)(long)listing["ToCoin2"];
			item.ItemName = (string)listing["ItemName"];
			item.ItemPrice1 = (int)(long)listing["ItemPrice1"];
			item.ItemPrice2 = (int)(long)listing["ItemPrice2"];
			item.ItemPrice3 = (int)(long)listing["ItemPrice3"];
			item.ItemUseType = (int)(long)listing["ItemUseType"];
			item.ItemUseValue1 = (int)(long)listing["ItemUseValue1"];
			item.ItemUseValue2 = (int)(long)listing["ItemUseValue2"];
			item.ItemComment = (string)listing["ItemComment"];
			// Items are keyed by their own Id, so two items with the same Id make Add throw
			// partway through the load.
			CommonController.ItemListDefine.Add(item.Id, item);
		}
	}

	public static void ConfigGetGameConfig()
	{
		CommunicationBegin("/config/getgameconfig");
	}

	public static void PostConfigGetGameConfig()
	{
		Dictionary<string, object>	dict	= (Dictionary<string, object>)Data[0];
		dict = (Dictionary<string, object>)dict["setting"];
		// ConfigLoaded is set only after ReadConfig returns, so an exception while reading leaves
		// it false.
		CommonController.ReadConfig((string)dict["RawData"]);
		CommonController.ConfigLoaded = true;
	}

	//--------------------------------------------------------------------------

	public static void LineTimeLinePost(int feed, string param0, string param1)
	{
		// Skipped in the editor. On a device, the player's mid goes in the encrypted JSON body,
		// and the feed values go in the query, encrypted and URL-escaped.
		if (CommonController.RunningOnEditor) {
			CommunicationSkip();
			return;
		}
		Dictionary<string, object>	sendData	= new Dictionary<string, object>();
		sendData["Mid"]		= Preferences.InfoPlayer.Get_LineMid();
		string	jsonString	= Json.Serialize(sendData);
		CommunicationBegin("/line/timelinepost/?SendFeed=" + Param(feed) + "&SendValue1=" + WWW.EscapeURL(Param(param0)) + "&SendValue2=" + WWW.EscapeURL(Param(param1)), Param(jsonString));
	}

	public static void PostLineTimeLinePost()
	{
	}

	//------------------------------------------------------------------------------

	public static void DebugDataReset(int userId)
	{
		// Asks the server to reset the given member's data.
		CommunicationBegin("/debug/datareset/?MemberNo=" + Param(userId));
	}

	public static void PostDebugDataReset()
	{
	}

	////////////////////////////////////////////////////////////////
	// Line SDK

	// Line SDK 初期化.
	public static void LineInit()
	{
		// In the editor the call completes at once; otherwise LineAPIController.Init starts, and
		// its callback later ends the wait.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineCoinBalanceGet = false; // 目印をnullにする
		LineAPIController.Init();	// 初期化開始(delegateで終了待ち)
	}

	public static void PostLineInit()
	{
		// Chooses the server and asset base URLs from the SDK phase in the CallBackResponse
		// RstMsg. SANDBOX and the editor share the dev server, while ALPHA and REAL have their
		// own; an unknown phase leaves both URLs unchanged.
		if (CommonController.RunningOnEditor) {
			// test mode without Line appli.
			LinePhase			= "EDITOR";
			LineCountryCode		= "JP";
			ServerAPIURL		= "http://dev.game-server.example";
			AssetURL			= "http://cdn.game-assets.example/asset/alpha";
		} else {
			Dictionary<string, object> result =	(Dictionary<string, object>)LineAPIController.CallBackResponse["RstMsg"];
			LinePhase			= (string)result["phase"];
			LineCountryCode		= (string)result["countryCode"];

			switch (LinePhase) {
			case "SANDBOX":
				ServerAPIURL		= "http://dev.game-server.example";
				AssetURL			= "http://cdn.game-assets.example/asset/alpha";
				break;

			case "ALPHA":
				ServerAPIURL		= "http://alpha.game-server.example:10080";
				AssetURL			= "http://cdn.game-assets.example/asset/alpha";
				break;

			case "REAL":
				ServerAPIURL		= "http://game-server.example:10080";
				AssetURL			= "http://cdn.game-assets.example/asset/real";
				break;
			}
		}
		// The "/a/" suffix is added after every branch, including the editor and an unknown phase.
		AssetURL += "/a/";

		Debug.Log("LinePhase: " + LinePhase);
		Debug.Log("LineCountryCode: " + LineCountryCode);
		Debug.Log("ServerAPIURL: " + ServerAPIURL);
		Debug.Log("AssetURL: " + AssetURL);

		// ServerAPIController2 keeps its own copy of the URL; PostLineLoginSucceeded copies it
		// again after the login reply changes it.
		ServerAPIController2.ServerAPIURL = ServerAPIURL;
	}

	public static void LineAddListner()
	{
		// Registers the SDK listener on a device; the editor completes immediately.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}
		
		LineAPIController.AddListner();
	}

	public static void PostLineAddListner()
	{
	}

	// Line SDK ログイン
	// ※インタナルにプラットフォームログインのIFを呼び出していないので、Assert等使わないように
	public static void LineLogin()
	{
		// LineLoginSucceeded starts false and LineLoginStatus -1. In the editor, Completed and
		// LineLoginSucceeded both become true without contacting the SDK.
		LineLoginSucceeded	= false; // ログイン成功した？
		Stop = Error = TimeOut = Completed = false;

		LineLoginStatus = -1;	// サーバからのコード
		if (CommonController.RunningOnEditor) {
			Completed  = LineLoginSucceeded = true;
			return;
		}

		LineAPIController.Login();
	}

	public static void PostLineLogin()
	{
	}

	public static void PostLineLoginSucceeded()
	{
		// In the editor, the player's mid is TestLineMid[0] and the name its first eight
		// characters. On a device, OnGameStartResponse supplies the login type, both tokens, the
		// server and CDN addresses and the profile.
		if (CommonController.RunningOnEditor) {
			Preferences.InfoPlayer.Set_LineMid(TestLineMid[0]);		// プレイヤー用IDを入れておく
			Preferences.InfoPlayer.Set_Name(StringExtensions.Left(TestLineMid[0], 8));
		} else {
			Dictionary<string , object>	dict	= (Dictionary<string, object>)LineAPIController.OnGameStartResponse["RstMsg"];
			LineLoginType	= (int)(long) dict["loginType"];
			Debug.Log("LineLoginType: " + LineLoginType);

			// 認証トークンをゲットする。
			LineVerifyToken	= (string) dict["verifyToken"];
			// Logs only whether a token arrived, never the token itself.
			Debug.Log("LineVerifyToken: " + (string.IsNullOrEmpty(LineVerifyToken) ? "none" : "received"));

			LineAccessToken	= (string) dict["accessToken"];
			Debug.Log("LineAcessToken: " + (string.IsNullOrEmpty(LineAccessToken) ? "none" : "received"));

			Dictionary<string, object>	serverAddress = (Dictionary<string, object>) dict["serverAddress"];
			// These addresses replace whatever PostLineInit chose from the phase.
			ServerAPIURL	= (string) serverAddress["GAMESERVER_ADDRESS"];
			AssetURL		= (string) serverAddress["CDNSERVER_ADDRESS"] + "/a/";
			
			Dictionary<string, object>	profile	= (Dictionary<string, object>) dict["profile"];

			Debug.Log("ServerAPIURL: " + ServerAPIURL);
			Debug.Log("AssetURL: "     + AssetURL);
			
			Preferences.InfoPlayer.Set_LineMid((string) profile["mid"]);		// プレイヤー用IDを入れておく

			// ゲストは名前取得不可なので、ここで入れちゃう
			if(LineLoginType == 0){	// アプリ認証の場合
				// Only app authentication carries a display name; guests get a fixed name instead.
				Preferences.InfoPlayer.Set_Name((string) profile["displayName"]);
			}else{					// ゲストプレイは固定名
				Preferences.InfoPlayer.Set_Name("ゲスト");
			}
		}
		
		// Copied so ServerAPIController2 uses the same server and verify token as this class.
		ServerAPIController2.ServerAPIURL = ServerAPIURL;
		ServerAPIController2.LineVerifyToken = LineVerifyToken;
	}

	public static void LineLoginWithoutView()
	{
		// Same start rules as LineLogin, but it calls the SDK login without showing its view.
		LineLoginSucceeded = false;
		Stop = Error = TimeOut = Completed = false;
		LineLoginStatus = -1;
		if (CommonController.RunningOnEditor) {
			Completed = LineLoginSucceeded = true;
			return;
		}
		
		LineLoginSucceeded = false;
		LineAPIController.LoginWithoutView();
	}

	public static void PostLineLoginWithoutView()
	{
	}

	public static void LineLeadLineLogin()
	{
		// Same start rules as LineLogin, for the SDK's lead-to-Line login flow.
		LineLoginSucceeded = false;
		Stop = Error = TimeOut = Completed = false;
		LineLoginStatus = -1;
		if (CommonController.RunningOnEditor) {
			Completed = LineLoginSucceeded = true;
			return;
		}
		
		LineAPIController.LeadLineLogin();
	}

	public static void PostLineLeadLineLogin()
	{
	}

	// Line SDK 認証情報消去
	public static void LineDeleteAuthInfo()
	{
		// On a device, DeleteAuthInfo receives true only for app authentication (login type 0).
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		// アプリ認証の場合のみ消去の対象としているが、ゲストの場合に設定する情報が存在しない為。
		LineAPIController.DeleteAuthInfo((LineLoginType == 0)? true : false);
	}

	public static void PostLineDeleteAuthInfo()
	{
	}
	
	// Line SDK ユーザ認証情報取得.
	public static void LineGetUserDefaultInfo()
	{
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.GetUserDefaultInfo();
	}
	
	public static void PostLineGetUserDefaultInfo()
	{
	}
	
	// Line SDK サーバ認証.
	public static void LineGetAggregatedInfoVerify()
	{
		Stop = Error = TimeOut = Completed = false;

		// ErrorCode is cleared here because PostLineGetAggregatedInfoVerify reports SDK errors
		// through it.
		ErrorCode = 0;
		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.GetAggregatedInfoVerify();
	}
	
	public static void PostLineGetAggregatedInfoVerify()
	{
		if (CommonController.RunningOnEditor) {
			return;
		}

		// Error is raised only when RstMsg holds an "error" object with a nonzero numeric code;
		// the message is the SDK msg followed by the code. Without an error object, Error stays
		// false.
		Dictionary<string , object>	dict	= (Dictionary<string, object>)LineAPIController.CallBackResponse["RstMsg"];

		if(dict.ContainsKey("error"))
		{
			Dictionary<string , object>	error	= (Dictionary<string, object>)dict["error"];
			ErrorCode = (int) (long) error["code"];	// ここ、コードは数値

			Debug.Log("rstMsg " + dict.ToString());
			Debug.Log("error " + error.ToString());
			Debug.Log("code " + ErrorCode);

			if(ErrorCode != 0){
				Error = true;
				ErrorMessage = error["msg"] + "\ncode: " + ErrorCode;
			}
		}
	
	}

	// Line SDK プロフィール取得.
	public static void LineGetMyProfile()
	{
		Stop = Error = TimeOut = Completed = false;

		// Guests and the editor complete at once; PostLineGetMyProfile then sets a fixed or empty
		// icon instead of reading a response.
		if (CommonController.RunningOnEditor || LineLoginType != 0) {
			Completed = true;
			return;
		}

		LineAPIController.GetMyProfile();
	}
	
	public static void PostLineGetMyProfile()
	{
		if (CommonController.RunningOnEditor) {
			Preferences.InfoPlayer.Set_IconUrl("http://profile.game-assets.example/icon/small");
		} else if(LineLoginType != 0){
			Preferences.InfoPlayer.Set_IconUrl(string.Empty);
		}else {
			Dictionary<string, object> dict = (Dictionary<string, object>)LineAPIController.CallBackResponse["RstMsg"];
			// "/small" is added to the picture URL, the same as for friends.
			Preferences.InfoPlayer.Set_IconUrl((string)dict["pictureUrl"] + "/small");
		}
	}

	// Line SDK ゲーム友達取得（内部で使用される定数5より大きな値をdisplayに設定した場合、使用できない）。
	public static void LineGetMyFriends(int display, int start)
	{
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor || LineLoginType != 0) {
			Completed = true;
			return;
		}
		LineAPIController.GetMyFriends(display, start);
	}
	
	public static void PostLineGetMyFriends()
	{
		// All three collections are recreated on each call, so earlier names and icons are lost,
		// and guests end with them empty. A mid appearing twice in userList makes Add throw.
		LineFriend = new List<string>();
		LineName = new Dictionary<string, string>();
		LineIconUrl = new Dictionary<string, string>();
		if (CommonController.RunningOnEditor) {
			// Starts at index 1 because index 0 is used for the player.
			for (int i = 1; i < TestLineMid.Length; i++) {
				string mid = TestLineMid[i];
				LineFriend.Add(mid);
				LineName.Add(mid, StringExtensions.Left(mid, 8));
				LineIconUrl.Add(mid, "http://profile.game-assets.example/icon/small");
			}
		} else if(LineLoginType != 0){
		}else {
			Dictionary<string , object>	dict	= (Dictionary<string, object>)LineAPIController.CallBackResponse["RstMsg"];
			List<object>				list	= (List<object>)dict["userList"];
			for (int i = 0; i < list.Count; i++) {
				Dictionary<string , object>	child	= (Dictionary<string, object>)list[i];
				string mid = (string)child["mid"];
				string name = (string)child["displayName"];
				string iconUrl = (string)child["pictureUrl"] + "/small";
				Debug.Log("--- " + mid + " " + name + " " + iconUrl);
				LineFriend.Add(mid);
				LineName.Add(mid, name);
				LineIconUrl.Add(mid, iconUrl);
			}
		}
	}

	// Line SDK 自分がインストールしている「ゲーム」の友達取得（内部で使用される定数5より大きな値をdisplayに設定した場合、使用できない）。
	public static void LineGetMyGameFriends(int display, int start)
	{
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor || LineLoginType != 0) {
			Completed = true;
			return;
		}

		LineAPIController.GetMyGameFriends(display, start);
	}

	public static void PostLineGetMyGameFriends()
	{
		// Must run after PostLineGetMyFriends, because LineFriend is read here to keep only game
		// friends who are also Line friends.
		LineGameFriend = new List<string>();
		if (CommonController.RunningOnEditor) {
			for (int i = 1; i < TestLineMid.Length; i++) {
				string mid = TestLineMid[i];
				LineGameFriend.Add(mid);
			}
		} else if(LineLoginType != 0){
		}else {
			Dictionary<string , object>	dict	= (Dictionary<string, object>)LineAPIController.CallBackResponse["RstMsg"];
			List<object>				list	= (List<object>)dict["userList"];
			for (int i = 0; i < list.Count; i++) {
				Dictionary<string , object>	child	= (Dictionary<string, object>)list[i];
				// {mid, displayName, status="", statusMessage="", pictureUrl, recommendReason="" }.
				string mid = (string)child["mid"];
				// SDK game friends missing from LineFriend are not added.
				if (LineFriend.Contains(mid)) {
					LineGameFriend.Add(mid);
				}
			}
		}
		// Minus Game Friend From Line Friend.
		foreach (string s in LineGameFriend) {
			// Removing game friends leaves LineFriend with non-playing friends only. In the editor
			// every test friend is a game friend, so LineFriend ends empty.
			if (LineFriend.Contains(s)) {
				LineFriend.Remove(s);
			}
		}
	}

	// Line SDK プロフィ−ル一覧取得.
	public static void LineGetProfiles(List<string> list)
	{
		Stop = Error = TimeOut = Completed = false;

		// An empty mid list completes at once without calling the SDK.
		if (CommonController.RunningOnEditor || list.Count == 0) {
			Completed = true;
			return;
		}
		
		LineAPIController.GetProfiles(list);
	}
	
	public static void PostLineGetProfiles(List<string> list)
	{
	}
	
	// Line SDK メッセージ送信.
	public static void LineSendMessage(List<string> midList, string templateId, Dictionary<string,string> words)
	{
		Stop = Error = TimeOut = Completed = false;

		// Guests and the editor complete without sending anything.
		if (CommonController.RunningOnEditor || LineLoginType != 0) {
			Completed = true;
			return;
		}

		LineAPIController.SendMessage(midList, templateId, words);
	}

	public static void PostLineSendMessage()
	{
	}
	
	// Line SDK Android専用: ルート化端末検出通知とGame Hack検出通知を行います。
	public static void LineDetectRootingAndGameCheating()
	{
		// Reports rooting and cheating checks through the SDK on a device; the editor completes at
		// once.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.DetectRootingAndGameCheating();
	}
	
	public static void PostLinedetectRootingAndGameCheating()
	{
	}
	
	// Line SDK 商品情報取得.
	public static void LineGetProductsInfo()
	{
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.GetProductsInfo();
	}
	
	public static void PostLineGetProductsInfo()
	{
		if (CommonController.RunningOnEditor) {
			return;
		}

		// Reads the product array from OnGameStartResponse, not CallBackResponse, and copies as
		// many entries as LineAPIController.mProductIdList has, so the array must be at least that
		// long. The logged fields must be strings or the casts throw.
		Dictionary<string , object>[] results =	(Dictionary<string , object>[])LineAPIController.OnGameStartResponse["RstMsg"];
		LineProductsInfo = new List<Dictionary<string, object>>();
		for(int i=0 ; i<LineAPIController.mProductIdList.Length ; i++)
		{
			LineProductsInfo.Add(results[i]);
			Debug.Log("currency: " +	(string) LineProductsInfo[i]["currency"]);
			Debug.Log("displayPrice: " +(string) LineProductsInfo[i]["displayPrice"]);
			Debug.Log("price: " +		(string) LineProductsInfo[i]["price"]);
			Debug.Log("productId: " +	(string) LineProductsInfo[i]["productId"]);
		}
	}
	
	// Line SDK 課金開始.
	public static void LineDoInAppPurchase(string productId,
	                                       string cpId,
	                                       string currency,
	                                       int price,
	                                       string location,
	                                       string orderId,
	                                       int reservationStatus,
	                                       bool isVirtualPurchase)
	{
		// Both purchase result flags are cleared first; in the editor the purchase is reported as
		// succeeded without reaching the SDK.
		LineDoInAppPurchaseError	= false;
		LineDoInAppPurchaseSuceeded	= false;
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = LineDoInAppPurchaseSuceeded = true;
			return;
		}

		LineAPIController.DoInAppPurchase(productId, cpId, currency, price, location, orderId, reservationStatus, isVirtualPurchase);
	}

	public static void PostLineDoInAppPurchase()
	{
	}

	public static void PostLineDoInAppPurchaseSucceeded()
	{
	}

	// Line SDK お知らせ情報取得および表示.
	public static void LineShowNotice()
	{
		Stop = Error = TimeOut = Completed = false;

		// -1 marks the notice as pending until the SDK reports a status.
		LineNoticeStatus	= -1;
		if (CommonController.RunningOnEditor) {
			LineNoticeStatus	= 0; // ステータスOK
			Completed		= true;
			return;
		}

		LineAPIController.ShowNotice();
	}

	public static void PostLineShowNotice()
	{
	}

	// Line SDK お知らせ情報取得.
	public static void LineGetNotice()
	{
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}
	
		LineAPIController.GetNotice();
	}
	
	public static void PostLineGetNotice()
	{
	}

	// Line SDK お知らせ情報参照確認設定.
	public static void LineSetNoticeReadConfirm(int id, int confirmType)
	{
		Stop = Error = TimeOut = Completed = false;

		// Like the other notice calls, it completes immediately in the editor.
		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.SetNoticeReadConfirm(id, confirmType);
	}

	public static void PostLineSetNoticeReadConfirm()
	{
	}

	// Line SDK 掲示板表示.
	public static void LineShowBoard(string categoly, string termId, string title)
	{
		// Opens the SDK board with the given category, term id and title on a device.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.ShowBoard(categoly, termId, title);
	}
	
	public static void PostLineShowBoard()
	{
	}

	// Line SDK 掲示板表示(規約対策・リリースノートとの違い確認用)
	// ※related to ShowBoardController.cs
	public static void LineShowBoardWithTermId(string categoly, string termId, string title)
	{
		// Same as LineShowBoard but calls the SDK's term-id variant.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.ShowBoardWithTermId(categoly, termId, title);
	}
	
	public static void PostLineShowBoardWithTermId()
	{
	}

	// Line SDK NELOへのログ出力（ログレベル付き）.
	public static void LineSendNeloLogWithLogLevel(int errorCode, string location, int logLevel, string message, String stabilityValue)
	{
		// Forwards a leveled log entry to the SDK on a device; nothing is sent in the editor.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.SendNeloLogWithLogLevel(errorCode, location, logLevel, message, stabilityValue);
	}
	
	public static void PostLineSendNeloLogWithLogLevel()
	{
	}

	// Line SDK クライアント情報をプッシュ通知サーバに通知.
	public static void LineSetClientInfoToPush()
	{
		// Hands client details to the SDK's push registration on a device.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.SetClientInfoToPush();
	}
	
	public static void PostLineSetClientInfoToPush()
	{
	}

	// Line SDK 課金時のHTTPリクエストパラメータ取得.
	public static void LineGetBillingReservationHttpReqParams(int modelType, string currency, string price, string productId, string shopOrderId)
	{
		// Asks the SDK for billing reservation request parameters; every argument is passed
		// through unchanged.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}
		
		LineAPIController.GetBillingReservationHttpReqParams(modelType, currency, price, productId, shopOrderId);
	}
	
	public static void PostLineGetBillingReservationHttpReqParams()
	{
	}

	// Line SDK ゲームトークン取得
	public static void LineGetGameToken()
	{
		// Requests a game token from the SDK on a device; the editor completes at once.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.GetGameToken();
	}
	
	public static void PostLineGetGameToken()
	{
	}

	// Line SDK コアアプリ情報を取得.
	public static void LineGetLGCoreInfo()
	{
		// Requests the SDK's core app information on a device.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.GetLGCoreInfo();
	}
	
	public static void PostLineGetLGCoreInfo()
	{
	}

	// Line SDK キャッシュの有効期限を設定.
	public static void LineSetCacheExpirationTimeInterval(int second)
	{
		// The interval in seconds goes straight to the SDK cache setting.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}
		
		LineAPIController.SetCacheExpirationTimeInterval(second);
	}
	
	public static void PostLineSetCacheExpirationTimeInterval()
	{
	}

	// Line SDK 有効期限が切れたキャッシュを削除.
	public static void LineClearExpiredCache()
	{
		// Removes only expired cache entries through the SDK.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.ClearExpiredCache();
	}
	
	public static void PostLineClearExpiredCache()
	{
	}

	// Line SDK キャッシュを全て削除.
	public static void LineClearCacheAll()
	{
		// Clears the entire SDK cache, expired or not.
		Stop = Error = TimeOut = Completed = false;

		if (CommonController.RunningOnEditor) {
			Completed = true;
			return;
		}

		LineAPIController.ClearCacheAll();
	}
	
	public static void PostLineClearCacheAll()
	{
	}



	////////////////////////////////////////////////////////////////
	//Growthy


	//--------------------------------
	//Send Growthy Money Log
	//--------------------------------
	public static void GrowthyMoney(
		string type,			// ログイン、暗証番号変更のタイプ
		string mid,				// MD
		string stageCleared,	// ユーザレベル
		string reason,			// 獲得減少理由
		string description,		// 獲得減少内容
		string eventName,		// イベント名
		int payDifference,		// 有償増減数
		int noPayDifference,	// 無償増減数
		int payAmount,			// 有償数
		int noPayAmount,		// 無償数
		string time				// ログ発生時刻
		)
	{
		// The debug log is written whether or not Growthy is enabled; the record is sent only when
		// GrowthyEnable is set.
		if(CommonController.DebugServer){Debug.Log("@@@@@@@@ GrowthyMoney " + type + ":" + reason + ":" + description + ":" + payDifference + "/" + noPayDifference + "/" + payAmount + "/" + noPayAmount + ":" + time);}

		if(CommonController.GrowthyEnable){

			Dictionary<string , object>	dic	= new Dictionary<string, object>();
			string logtype = "MONEY";
			// The four money amounts go as numbers, and the other fields as the strings passed in,
			// each under its L_ key.
			dic["L_LOGTYPE"] = logtype;
			dic["L_TAG"] = type;
			dic["L_MID"] = mid;
			dic["L_ULV"] = stageCleared;
			dic["L_MRSN"] = reason;
			dic["L_MRSN_DTL"] = description;
			dic["L_EVT"] = eventName;
			dic["L_PMONEY_C"] = payDifference;
			dic["L_FMONEY_C"] = noPayDifference;
			dic["L_PMONEY_A"] = payAmount;
			dic["L_FMONEY_A"] = noPayAmount;
			dic["L_CDT"] = time;
			
			string	jsonString	= Json.Serialize(dic);
			// The record is serialized to JSON and tracked with its log type as the event name.
			Growthy.Growthy.trackCustomEvent(jsonString , logtype);
		}
	}

	public static string MakeGrowthyTimeNow()
	{
		// Local time with no zone: eight digits for year, month and day, a space, then six digits
		// of 24-hour time, so 15:04:05 ends in "150405".
		return DateTime.Now.ToString("yyyyMMdd HHmmss");
	}

	//--------------------------------
	//Send Growthy Social Log
	//--------------------------------
	public static void GrowthySocial(
		string type,			// ログイン、暗証番号変更のタイプ
		string mid,				// MD
		string stageCleared,	// ユーザレベル
		string friendMid,		// フレンドのMID
		string time				// ログ発生時刻
		)
	{
		// SOCIAL record: the player, the player's level and the friend's mid, sent only when
		// Growthy is enabled.
		if(CommonController.DebugServer){Debug.Log("@@@@@@@@ GrowthySocial " + type + ":" + mid + ":" + stageCleared + ":" + friendMid + ":" + time);}

		if(CommonController.GrowthyEnable){

			Dictionary<string , object>	dic	= new Dictionary<string, object>();
			string logtype = "SOCIAL";
			dic["L_LOGTYPE"] = logtype;
			dic["L_TAG"] = type;
			dic["L_MID"] = mid;
			dic["L_ULV"] = stageCleared;
			dic["L_FRN_MID"] = friendMid;
			dic["L_CDT"] = time;
			
			string	jsonString	= Json.Serialize(dic);
			Growthy.Growthy.trackCustomEvent(jsonString , logtype);
		}
	}

	//--------------------------------
	//Send Growthy ITEM
	//--------------------------------
	public static void GrowthyItem(
		string type,		// ログイン、暗証番号変更のタイプ
		string mid,			// MD
		string stage,		// ステージNo.
		string itemId,		// アイテムID
		string itemLevel,	// アイテムレベル
		int difference,		// アイテム増減数
		string eventName,	// イベント名
		string time			// ログ発生時刻
		)
	{
		if(CommonController.DebugServer){Debug.Log("@@@@@@@@ GrowthyItem " + type + ":" + mid + ":" + stage + ":" + itemId + ":" + itemLevel + ":" + difference + ":" + eventName + ":" + time);}

		if(CommonController.GrowthyEnable){

			Dictionary<string , object>	dic	= new Dictionary<string, object>();
			string logtype = "ITEM";
			dic["L_LOGTYPE"] = logtype;
			dic["L_TAG"] = type;
			dic["L_MID"] = mid;
			// ITEM records take the user level from the player's cleared round at send time.
			dic["L_ULV"] = Preferences.InfoPlayer.GetClearedRound();
			dic["L_ITEM"] = itemId;
			dic["L_ILV"] = string.Empty;
			dic["L_ITEM_C"] = difference;
			dic["L_EVT"] = eventName;
			dic["L_CDT"] = time;
			
			string	jsonString	= Json.Serialize(dic);
			Growthy.Growthy.trackCustomEvent(jsonString , logtype);
		}
	}

	//--------------------------------
	//Send Growthy Connect
	//--------------------------------
	public static void GrowthyConnect(
 		string type,			// ログイン、暗証番号変更のタイプ
		string mid,				// MD
		string stageCleared,	// ユーザレベル
		int crystalPay,			// クリスタル有償数
		int crystalNoPay,		// クリスタル無償数
		int medalPay,			// メダル有償数
		int medalNoPay,			// メダル無償数
		int ep,					// ミッション参加権ゲージ数
		int energy,				// エナジー
		string inPath,			// ゲーム流入経路
		string time				// ログ発生時刻
		)
	{
		if(CommonController.DebugServer){Debug.Log("@@@@@@@@ GrowthyConnect " + type + ":" + mid + ":" + stageCleared + ":" + crystalPay + ":" + crystalNoPay + ":" + medalPay + ":" + medalNoPay + ":" + ep + ":" + energy + ":" + inPath + ":" + time);}

		if(CommonController.GrowthyEnable){

			Dictionary<string , object>	dic	= new Dictionary<string, object>();
			string logtype = "CONNECT";
			dic["L_LOGTYPE"] = logtype;
			dic["L_TAG"] = type;
			dic["L_MID"] = mid;
			dic["L_ULV"] = stageCleared;
			// Crystal and medal counts are logged separately as paid and free, alongside the EP
			// and energy gauges and the entry path.
			dic["L_PCASH"] = crystalPay;
			dic["L_FCASH"] = crystalNoPay;
			dic["L_PGOLD"] = medalPay;
			dic["L_FGOLD"] = medalNoPay;
			dic["L_FPNT"] = ep;
			dic["L_APNT"] = energy;
			dic["L_INPATH"] = inPath;
			dic["L_CDT"] = time;
			
			string	jsonString	= Json.Serialize(dic);
			Growthy.Growthy.trackCustomEvent(jsonString , logtype);
		}
	}

	//--------------------------------
	//Send Growthy Play End
	//--------------------------------
	public static void GrowthyPlayEnd(
		string type,			// ログイン、暗証番号変更のタイプ
		string mid,				// MD
		string stageCleared,	// ユーザレベル
		string stageClearedLast,// 最高ユーザレベル更新のときのみ
		string gameType,		// プレイ種別
		long score,				// スコア
		int crystal,			// クリスタル獲得数
		int medal,				// メダル獲得数
		int playerExp,			// 獲得経験値
		int playTime,			// プレイ時間
		string stageName,		// ステージ名
		string result,			// クリア判定
		string time,			// ログ発生時刻
		string firstPlay

		)
	{
		// PLAYEND record carrying the score, gains, play time and result; the extra firstPlay
		// value goes in L_STR1.
		if(CommonController.DebugServer){Debug.Log("@@@@@@@@ GrowthyPlayEnd " + type + ":" + mid + ":" + stageCleared + ":" + stageClearedLast + ":" + gameType + ":" + score + ":" + crystal + ":" + medal + ":" + playerExp + ":" + playTime + ":" + stageName + ":" + result + ":" + time + ":" + firstPlay);}

		if(CommonController.GrowthyEnable){

			Dictionary<string , object>	dic	= new Dictionary<string, object>();
			string logtype = "PLAYEND";
			dic["L_LOGTYPE"] = logtype;
			dic["L_TAG"] = type;
			dic["L_MID"] = mid;
			dic["L_ULV"] = stageCleared;
			dic["L_ULV_S"] = stageClearedLast;
			dic["L_GMOD"] = gameType;
			dic["L_SCR"] = score;
			dic["L_CASH_G"] = crystal;
			dic["L_GOLD_G"] = medal;
			dic["L_EXPR_G"] = playerExp;
			dic["L_PTM"] = playTime;
			dic["L_STG"] = stageName;
			dic["L_PWIN"] = result;
			dic["L_CDT"] = time;
			// The firstPlay flag is the only field placed in a generic string slot.
			dic["L_STR1"] = firstPlay;
			
			string	jsonString	= Json.Serialize(dic);
			Growthy.Growthy.trackCustomEvent(jsonString , logtype);
		}
	}


	//--------------------------------
	//Send Growthy Profile
	//--------------------------------
	public static void GrowthySendProfile( bool isUpdate ){

		// Sent through Growthy.sendProfile rather than trackCustomEvent, with isUpdate passed as
		// given; all values are read from the current player state.
		if(CommonController.DebugServer){Debug.Log("@@@@@@@@ GrowthySendProfile " + isUpdate );}

		if(CommonController.GrowthyEnable){

			Dictionary<string , object>	dic	= new Dictionary<string, object>();
			dic["L_LOGTYPE"] = "USERINFO";
			dic["L_MID"] = Preferences.InfoPlayer.Get_LineMid();
			dic["L_ULV"] = Preferences.InfoPlayer.GetClearedRound();
			dic["L_PCASH"] = Preferences.InfoPlayer.Get_CrystalPay();
			dic["L_FCASH"] = Preferences.InfoPlayer.Get_CrystalNoPay();
			dic["L_PGOLD"] = Preferences.InfoPlayer.Get_MedalPay();
			dic["L_FGOLD"] = Preferences.InfoPlayer.Get_MedalNoPay();
			dic["L_FPNT"] = Preferences.InfoPlayer.Get_EnergyPoint();
			dic["L_APNT"] = Preferences.InfoPlayer.Get_Energy();
			// SACGameFriend must already be built, because its Count is read here.
			dic["L_FRN"] = SACGameFriend.Count;
			dic["L_TUTORIAL"] = Preferences.InfoPlayer.Get_TutorialLevel();
			List<Dictionary<string, object>> paddles = new List<Dictionary<string, object>>();
			// Scans paddle ids 0 to 199 and lists each one the player owns with its level. Status
			// "1" marks the equipped paddle and "2" the others, so with paddles 3 and 8 owned and
			// 8 equipped the list has two entries, the second with status "1".
			for(int i=0 ; i<200 ; i++){
				if(Preferences.InfoPlayer.Get_PaddleHave(i) != 0){
					Dictionary<string , object>	paddleDic	= new Dictionary<string, object>();
					paddleDic["L_CID"] = string.Empty + i;
					paddleDic["L_CLV"] = Preferences.InfoPlayer.Get_PaddleLevel(i);
					if(i == Preferences.InfoPlayer.Get_PaddleEquipped()){
						paddleDic["L_STATUS"] = "1";
					}else{
						paddleDic["L_STATUS"] = "2";
					}
					paddles.Add(paddleDic);
				}
			}
			dic["L_CHAR"] = paddles;
			dic["L_CDT"] = MakeGrowthyTimeNow();
			
			string	jsonString	= Json.Serialize(dic);
			Growthy.Growthy.sendProfile(jsonString, isUpdate);
		}
	}
}
