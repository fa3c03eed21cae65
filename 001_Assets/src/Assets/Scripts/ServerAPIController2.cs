using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MiniJSON;
using WWWKit;

public class ServerAPIController2 : MonoBehaviour
{
	public static GameObject ServerAPIPrefab;
	public static string ServerAPIURL;
	// Device Info
	public static string DeviceInfo;
	// Response Status
	public static bool Completed;
	public static bool Error;
	public static bool TimeOut;
	public static bool Stop;
	public static bool Result;
	public static int  ErrorCode;
	public static int  Count;
	public static List<object> Data;
	public static string ErrorReason;
	public static string ErrorMessage;
	public static string DebugParameter;
	public static string DebugParameterShort;

	public static string LineVerifyToken;
	public static long   SACLoginTime;
	public static float  SACApplicationTime;

	public ServerAPIController2(){ }

	//-----------------------------------------------------
	// MonoBehaviour Methods
	//-----------------------------------------------------

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
        
		ServerAPIPrefab = Resources.Load ("Prefab/ServerAPI2Prefab") as GameObject;

		string dtOS = "Android";
#if UNITY_IOS
		dtOS = "iOS";
#endif
		// Device Info
		DeviceInfo = dtOS + "#" + SystemInfo.deviceModel + "#" + SystemInfo.operatingSystem;
		Debug.Log ("Device Info: " + DeviceInfo);
	}
    

	void Start ()
	{
		
	}

	void Update ()
	{
	}

	//-----------------------------------------------------
	// Communication
	//-----------------------------------------------------

	public static void CommunicationBegin(string parameter)
	{
		Loading.On();
		GameObject go = Instantiate(ServerAPIPrefab) as GameObject;
		ServerAPI2 api = go.GetComponent<ServerAPI2>();
		DebugParameter = parameter + "\n--------------------\n";
		DebugParameterShort = parameter;

		// WWWClient
		WWWClient client = new WWWClient (api, ServerAPIURL + parameter);
		client.AddHeader ("X-dramevio-lineapplication-mymemberno", Param (""+Preferences.InfoPlayer.Get_UserId ()));
        client.AddHeader ("X-dramevio-lineapplication-region", Param ("ja"));
		client.AddHeader ("X-dramevio-lineapplication-deviceinfo", Param (DeviceInfo));
		client.Timeout = 10f;
		api.Initialize (client);

		Stop = Error = TimeOut = Completed = false;
	}

	public static void CommunicationBegin(string parameter, string jsonString)
	{
		Loading.On();
		GameObject go = Instantiate(ServerAPIPrefab) as GameObject;
		ServerAPI2 api = go.GetComponent<ServerAPI2>();
		DebugParameter = parameter + "\n--------------------\n" + jsonString + "\n--------------------\n";
		DebugParameterShort = parameter;

		// WWWClient
		WWWClient client = new WWWClient (api, ServerAPIURL + parameter);
		client.AddHeader ("X-dramevio-lineapplication-mymemberno", Param (""+Preferences.InfoPlayer.Get_UserId ()));
		client.AddHeader ("X-dramevio-lineapplication-region", Param ("ja"));
		client.AddHeader ("X-dramevio-lineapplication-deviceinfo", Param (DeviceInfo));
		client.Timeout = 10f;
		client.AddBinaryData (Encoding.UTF8.GetBytes (jsonString));
		api.Initialize (client);
		
		Error = TimeOut = Completed = false;
	}
	

	public static void CommunicationSucceeded(WWW www)
	{
		string strData = www.text;


		strData = Encoder.AesDecrypt2 (strData);

		if (CommonController.DebugServer)
			Debug.Log(DebugParameter + strData + "\n--------------------\n");

		Loading.Off();

		// JSON 解析 Subset
		Dictionary<string, object> jsonObject = Json.Deserialize(strData) as Dictionary<string, object>;
		Result = bool.Parse((string)jsonObject["result"]);
		ErrorCode = (int)((long)jsonObject["err_code"]);
		ErrorReason = string.Empty;
		if(jsonObject.ContainsKey("err_reason"))
		{
			ErrorReason = (string)jsonObject["err_reason"];
		}

		if(Result == true)
		{
			Count = (int)((long)jsonObject["count"]);
			Data = (List<object>)jsonObject["data"];
			Completed = true;
		}
		else
		{
			if(CommonController.DebugServer)
				ErrorMessage = "サーバエラー" + ErrorCode + "が発生しました。\n\n" + ErrorReason;
			else
				ErrorMessage = "予期しないエラーが発生しました。\n\nアプリを終了します。";
			Error = true;
			Stop = true;
		}
	}
	
	public static void CommunicationFailedWithError(WWW www)
	{
		Loading.Off();

		if(CommonController.DebugServer)
			ErrorMessage = "通信エラーが発生しました。\n\n" + www.error;
		else
			ErrorMessage = "ネットワーク状態が不安定です。\n\n接続状態を確認してください。";
		Error = true;
	}

	public static void CommunicationFailedWithTimeOut()
	{
		Loading.Off();
		
		if(CommonController.DebugServer)
			ErrorMessage = "タイムアウトしました。";
		else
			ErrorMessage = "ネットワーク状態が不安定です。\n\n接続状態を確認してください。";
		
		TimeOut = true;
	}

	public static void CommunicationSkip()
	{
		if (CommonController.DebugServer) {
			Debug.Log("communication skipped");
		}
		Count = 0;
		Completed = true;
		TimeOut = Error = false;
	}

	//-----------------------------------------------------
	// Parameter
	//-----------------------------------------------------

	public static string MakeUserListParameter(List<InfoUser> list)
	{
		string retText = string.Empty;
		for(int i = 0; i < list.Count; i++)
		{
			InfoUser infoUser = list[i];
			retText += infoUser.Get_UserId();

			// Not Last one
			if(i != list.Count - 1)
				retText += ",";
		}

		return retText;
	}

	public static string MakeStringListParameter(List<string> list)
	{
		string retText = string.Empty;
		for(int i = 0; i < list.Count; i++)
		{
			retText += list[i];
			
			// Not Last One
			if(i != list.Count - 1)
				retText += ",";
		}
		
		return retText;
	}

	public static string Param(int value)
	{
		return Param("" + value);
	}

	public static string Param(float value)
	{
		return Param("" + value);
	}

	public static string Param(string value)
	{
        value = Encoder.AesEncrypt2 (value);
		return value;
	}

	//-----------------------------------------------------
	// API
	//-----------------------------------------------------

	//-----------------------------------------------------
	// User
	//-----------------------------------------------------

    /// <summary>
    /// LINE verifyToken を送信し、ユーザーを認証します。
    /// </summary>
    public static void UserVerifyToken(string lineMid)
    {
        if (CommonController.RunningOnEditor)
        {
            CommunicationSkip();
        }
        else
        {
            CommunicationBegin("/user/verifytoken/?" + "&Mid=" + Param(lineMid) + "&TokenV=" + Param(LineVerifyToken));
        }
    }

    public static void PostUserVerifyToken()
    {
    }
    
	//-----------------------------------------------------
	// Config
	//-----------------------------------------------------

	public static void ConfigGetGameTime()
	{
		CommunicationBegin("/config/getgametime");
	}

	public static void PostConfigGetGameTime()
	{
		Dictionary<string, object>jsonObject = (Dictionary<string, object>)Data[0];

		// 前回の時間取得
		long prevServerLoginTime = SACLoginTime;
		float prevServerApplicationTime = SACApplicationTime;

		SACLoginTime		  = (long)jsonObject["ServerTime"];
		SACApplicationTime = Time.realtimeSinceStartup;

		// サーバー時間補正
		CommonController.ApplicationTime += SACLoginTime - prevServerLoginTime;
		CommonController.ApplicationTime -= (SACApplicationTime - prevServerApplicationTime);
	}
}
