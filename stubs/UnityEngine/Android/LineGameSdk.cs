// Stands in for the native side of the LINE Game SDK on the device: sign-in (LINE or guest), profile, friends,
// messages, notices, boards and in-app billing. Each request of call_native is answered on a later frame through
// the requester's game object: callbackProcess with the answer, reverseCallbackProcessFromCore with the events
// that follow it (onGameStart, onNoticeResult, onInAppBillingResult).
// Settings: LINE_LOGIN_TYPE (line, the default, or guest), GAME_SERVER_URL (the game server's address).
// The account id (mid) of this device is kept in a file under Application.persistentDataPath;
// the LINE friends are read from friends.json beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

public class LineGameSdk : MonoBehaviour
{
	// purchases are not paid here; only a test may set this to have doInAppPurchase succeed
	public static bool TestPurchaseSucceeds = false;

	const string EventMethodName = "reverseCallbackProcessFromCore";
	const string Phase = "SANDBOX";
	const string CountryCode = "JP";
	const string PlayerName = "プレイヤー";

	const int StatusSuccess = 0;
	const int StatusFailure = 1;
	const int StatusAlreadyLoggedIn = 10;

	const int CommandNone = 0;
	const int CommandLogin = 100;
	const int CommandLeadLineLogin = 101;

	const int NotLoggedIn = -1;
	const int LoginTypeLine = 0;
	const int LoginTypeGuest = 1;

	const int ErrorNotPaid = 201;
	const int ErrorUnknownService = 400;
	const int ErrorInvalidToken = 401;
	const int ErrorLineLoginRequired = 403;
	const int ErrorNotFriend = 404;

	class Answer
	{
		public int frame;
		public string gameObjectName;
		public string methodName;
		public string json;
	}

	static LineGameSdk instance;
	static List<object> friends;

	static string mid;
	static bool linked;		// a guest account turned into a LINE account by leadLineLogin
	static int loginType = NotLoggedIn;
	static string verifyToken;
	static string accessToken;

	List<Answer> answers = new List<Answer>();

	public static void CallNative(string aParam)
	{
		if (instance == null) {
			GameObject go = new GameObject("LineGameSdk");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<LineGameSdk>();
		}
		instance.Handle((Dictionary<string, object>)Json.Deserialize(aParam));
	}

	void Update()
	{
		List<Answer> due = answers.FindAll(a => a.frame <= Time.frameCount);
		answers.RemoveAll(a => a.frame <= Time.frameCount);
		foreach (Answer answer in due) {
			GameObject target = GameObject.Find(answer.gameObjectName);
			if (target != null)
				target.SendMessage(answer.methodName, answer.json);
		}
	}

	void Handle(Dictionary<string, object> aRequest)
	{
		string serviceId = (string)aRequest["serviceId"];
		Dictionary<string, object> param = aRequest["request"] == null
			? new Dictionary<string, object>()
			: (Dictionary<string, object>)Json.Deserialize((string)aRequest["request"]);

		switch (serviceId) {
		case "addListener":
		case "showBoard":
		case "showBoardWithTermId":
			Reply(aRequest, StatusSuccess, new Dictionary<string, object>());
			break;

		case "init":
			Reply(aRequest, StatusSuccess, new Dictionary<string, object> {
				{ "phase", Phase },
				{ "countryCode", CountryCode } });
			break;

		case "login":
			LoadAccount();
			string setting = Environment.GetEnvironmentVariable("LINE_LOGIN_TYPE");
			bool guest = string.Equals(setting, "guest", StringComparison.OrdinalIgnoreCase) && !linked;
			LogIn(guest ? LoginTypeGuest : LoginTypeLine);
			Reply(aRequest, StatusSuccess, new Dictionary<string, object>());
			Event(aRequest, "onGameStart", StatusSuccess, CommandLogin, LoginResult());
			break;

		case "leadLineLogin":
			Reply(aRequest, StatusSuccess, new Dictionary<string, object>());
			if (loginType == LoginTypeLine) {
				Event(aRequest, "onGameStart", StatusAlreadyLoggedIn, CommandLeadLineLogin, Error(StatusAlreadyLoggedIn, "already logged in with LINE"));
				break;
			}
			LoadAccount();
			linked = true;
			SaveAccount();
			LogIn(LoginTypeLine);
			Event(aRequest, "onGameStart", StatusSuccess, CommandLeadLineLogin, LoginResult());
			break;

		case "deleteAuthInfo":
			loginType = NotLoggedIn;
			verifyToken = accessToken = null;
			Reply(aRequest, StatusSuccess, new Dictionary<string, object>());
			break;

		case "showNotice":
			Reply(aRequest, StatusSuccess, new Dictionary<string, object>());
			Event(aRequest, "onNoticeResult", StatusSuccess, CommandNone, new Dictionary<string, object>());
			break;

		case "getAggregatedInfo":
			if (loginType == NotLoggedIn || (string)param["verifyToken"] != verifyToken)
				Reply(aRequest, StatusSuccess, new Dictionary<string, object> { { "error", Error(ErrorInvalidToken, "verifyToken is not valid") } });
			else
				Reply(aRequest, StatusSuccess, new Dictionary<string, object> { { "profile", Profile() } });
			break;

		case "getMyProfile":
			if (LineLoggedIn(aRequest))
				Reply(aRequest, StatusSuccess, Profile());
			break;

		case "getMyFriends":
		case "getMyGameFriends":
			if (LineLoggedIn(aRequest))
				Reply(aRequest, StatusSuccess, FriendPage(param, serviceId == "getMyGameFriends"));
			break;

		case "sendMessage":
			if (!LineLoggedIn(aRequest))
				break;
			foreach (object userId in (List<object>)Json.Deserialize((string)param["userIds"])) {
				if (FindFriend((string)userId) == null) {
					Reply(aRequest, StatusFailure, Error(ErrorNotFriend, "not a friend: " + userId));
					return;
				}
			}
			Reply(aRequest, StatusSuccess, new Dictionary<string, object>());
			break;

		case "doInAppPurchase":
			if (loginType == NotLoggedIn) {
				Reply(aRequest, StatusFailure, Error(ErrorInvalidToken, "not logged in"));
				break;
			}
			Reply(aRequest, StatusSuccess, new Dictionary<string, object>());
			if (TestPurchaseSucceeds)
				Event(aRequest, "onInAppBillingResult", StatusSuccess, CommandNone, new Dictionary<string, object> {
					{ "productId", param["productId"] },
					{ "orderId", param["reservationOrderId"] },
					{ "currency", param["currency"] },
					{ "price", param["price"] } });
			else
				Event(aRequest, "onInAppBillingResult", StatusFailure, CommandNone, Error(ErrorNotPaid, "the purchase was not paid"));
			break;

		default:
			Reply(aRequest, StatusFailure, Error(ErrorUnknownService, "unknown service: " + serviceId));
			break;
		}
	}

	// the answer to a request, to its callback method
	void Reply(Dictionary<string, object> aRequest, int aStatus, Dictionary<string, object> aRstMsg)
	{
		Send(aRequest, (string)aRequest["callbackName"], (string)aRequest["serviceId"], aRequest["registTime"], aStatus, CommandNone, aRstMsg, 1);
	}

	// an event that follows a request, a frame after its answer
	void Event(Dictionary<string, object> aRequest, string aEventId, int aStatus, int aCommand, Dictionary<string, object> aRstMsg)
	{
		Send(aRequest, EventMethodName, aEventId, 0L, aStatus, aCommand, aRstMsg, 2);
	}

	void Send(Dictionary<string, object> aRequest, string aMethodName, string aServiceId, object aRegistTime, int aStatus, int aCommand, Dictionary<string, object> aRstMsg, int aFrames)
	{
		Dictionary<string, object> result = new Dictionary<string, object> {
			{ "serviceId", aServiceId },
			{ "transactionId", aRequest["transactionId"] },
			{ "registTime", aRegistTime },
			{ "status", aStatus },
			{ "command", aCommand },
			{ "isCache", false },
			{ "RstMsg", aRstMsg } };
		answers.Add(new Answer {
			frame = Time.frameCount + aFrames,
			gameObjectName = (string)aRequest["gameObjectName"],
			methodName = aMethodName,
			json = Json.Serialize(result) });
	}

	bool LineLoggedIn(Dictionary<string, object> aRequest)
	{
		if (loginType == LoginTypeLine)
			return true;
		Reply(aRequest, StatusFailure, Error(ErrorLineLoginRequired, "LINE login required"));
		return false;
	}

	static Dictionary<string, object> Error(int aCode, string aMessage)
	{
		return new Dictionary<string, object> { { "code", aCode }, { "msg", aMessage } };
	}

	static void LogIn(int aLoginType)
	{
		loginType = aLoginType;
		verifyToken = Guid.NewGuid().ToString("N");
		accessToken = aLoginType == LoginTypeLine ? Guid.NewGuid().ToString("N") : string.Empty;
	}

	static Dictionary<string, object> LoginResult()
	{
		string server = (Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:18080").TrimEnd('/');
		return new Dictionary<string, object> {
			{ "loginType", loginType },
			{ "verifyToken", verifyToken },
			{ "accessToken", accessToken },
			{ "profile", Profile() },
			{ "serverAddress", new Dictionary<string, object> {
				{ "GAMESERVER_ADDRESS", server },
				{ "CDNSERVER_ADDRESS", server + "/cdn" } } } };
	}

	static Dictionary<string, object> Profile()
	{
		return new Dictionary<string, object> {
			{ "mid", mid },
			{ "displayName", loginType == LoginTypeLine ? PlayerName : string.Empty },
			{ "pictureUrl", string.Empty },
			{ "statusMessage", string.Empty } };
	}

	// the account file: the mid, then "linked" once a guest has turned into a LINE account
	static void LoadAccount()
	{
		string path = Path.Combine(Application.persistentDataPath, "LineSdkAccount.txt");
		if (!File.Exists(path)) {
			mid = "u" + Guid.NewGuid().ToString("N");
			linked = false;
			SaveAccount();
			return;
		}
		string[] lines = File.ReadAllLines(path);
		mid = lines[0];
		linked = lines.Length > 1 && lines[1] == "linked";
	}

	static void SaveAccount()
	{
		string path = Path.Combine(Application.persistentDataPath, "LineSdkAccount.txt");
		File.WriteAllLines(path, linked ? new string[] { mid, "linked" } : new string[] { mid });
	}

	// friends.json: [{"mid":..., "displayName":..., "pictureUrl":..., "game":true|false}, ...]
	static List<object> Friends()
	{
		if (friends == null)
			friends = (List<object>)Json.Deserialize(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "friends.json")));
		return friends;
	}

	static Dictionary<string, object> FindFriend(string aMid)
	{
		foreach (Dictionary<string, object> friend in Friends())
			if ((string)friend["mid"] == aMid)
				return friend;
		return null;
	}

	// one page of friends (start counts from 1), and how many there are in all
	static Dictionary<string, object> FriendPage(Dictionary<string, object> aParam, bool aGameOnly)
	{
		List<object> list = Friends().FindAll(f => !aGameOnly || (bool)((Dictionary<string, object>)f)["game"]);
		int start = Math.Max(1, Convert.ToInt32(aParam["start"]));
		int display = Convert.ToInt32(aParam["display"]);
		List<object> userList = new List<object>();
		for (int i = start - 1; i < list.Count && userList.Count < display; i++) {
			Dictionary<string, object> friend = (Dictionary<string, object>)list[i];
			userList.Add(new Dictionary<string, object> {
				{ "mid", friend["mid"] },
				{ "displayName", friend["displayName"] },
				{ "pictureUrl", friend["pictureUrl"] },
				{ "statusMessage", string.Empty } });
		}
		return new Dictionary<string, object> { { "total", list.Count }, { "userList", userList } };
	}
}
