/*
 * Unity component that sends service requests to the native Android layer through
 * ZaldaTraController and routes the JSON replies back to C# callbacks. callNative registers a job
 * in ZaldaTraJobRegister keyed by serviceId, stamps the request with this object's name, the reply
 * method name and the job's registTime, then hands it to the controller. Replies arrive in
 * callbackProcess, which matches them to the job by serviceId and registTime, clears or moves the
 * job, and invokes the stored callback. Replies with no matching job fall through to
 * reverseCallbackProcessFromCore, which dispatches by serviceId to the game-state delegates or to
 * reverseCallbackFromCore.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZaldaTra;
using UnityJson;

public class ZaldaTraBehavior : MonoBehaviour {
	public static readonly String gGameObjectName = "ZaldaTraGameObject";
	public static readonly String gCallbackName = "callbackProcess";
	public static readonly String gDelimiterString = "$";

	//LINE Callback
	public static readonly String gReserveCallbackName = "reverseCallbackProcessFromCore";
	public System.Action< string> reverseCallbackFromCore;

	//Game state
	public System.Action< string> onGameStart;
	public System.Action< string> onGamePause;
	public System.Action< string> onGameResume;
	public System.Action< string> onGameRestart;
	public System.Action< string> onGameExit;
	public System.Action< string> onNoticeResult;

	public System.Action< string> onInAppBillingResult;		// 20150608 최초 결제창 호출시 결제창 리턴 callback 항목 추가

	// Add at 20150724  LINE channel ID
	public String mLineChannelID { get; set; }

	/// <summary>
	/// Joins the reply method name and the number with the delimiter, so 5 gives
	/// "callbackProcess$5".
	/// </summary>
	String makeCallbackMethodName( int aTargetCallbackName )
	{
		return gCallbackName + gDelimiterString + aTargetCallbackName;
	}
	
	//UNITY EVENT CALL BACK MIDDLEWARE
	void Start() {
		ZaldaTraLogger.log( "ZaldaTraBehavior Start() called!!!!!!!!!!!!" );
	}

	void Awake()
	{
		// Keeps this object alive across scene loads so it can still receive native replies after
		// a scene change.
		DontDestroyOnLoad(transform.gameObject);
		
		ZaldaTraController.Instance.initialize();
		
		ZaldaTraLogger.log( "ZaldaTraBehavior Awake() called!!!!!!!!!!!!" );
	}
	
	void OnDestroy()
	{
		ZaldaTraController.Instance.cleanObject();
		
		ZaldaTraLogger.log( "ZaldaTraBehavior OnDestroy() called!!!!!!!!!!!!" );
	}

	// called when App-to-App launch process completed
	public void reverseCallbackProcessFromCore( String aParam )
	{
		ZaldaTraLogger.logError( "PARAM(reverseCallbackProcessFromCore):" + aParam );
		
		ZaldaTraJSONUtil jsonUtil = new ZaldaTraJSONUtil ();
		jsonUtil.jsonString = aParam;
		jsonUtil.makeReader ();
		
		// The serviceId in the reply picks which delegate receives the raw JSON; any id not listed
		// below goes to reverseCallbackFromCore.
		string serviceId = jsonUtil.GetVal ("serviceId");
		ZaldaTraLogger.log(">>>>serviceId:"+serviceId);

		//Game state
		if( serviceId == LGService.onGameStart ){
			this.onGameStart.Invoke(aParam);
		} else if( serviceId == LGService.onGamePause ) {
			this.onGamePause.Invoke(aParam);
		} else if( serviceId == LGService.onGameResume ) {
			this.onGameResume.Invoke(aParam);
		} else if( serviceId == LGService.onGameRestart ) {
			this.onGameRestart.Invoke(aParam);
		} else if( serviceId == LGService.onGameExit ) {
			this.onGameExit.Invoke(aParam);
		} else if( serviceId == LGService.onNoticeResult ) {
			this.onNoticeResult.Invoke(aParam);
		} else if( serviceId == LGService.onInAppBillingResult ) {
			this.onInAppBillingResult.Invoke(aParam);
		} else {
			this.reverseCallbackFromCore.Invoke( aParam );	
		}
	}
	
	public void callbackProcess( String aParam )
	{
		ZaldaTraLogger.logError( "PARAM:" + aParam );

		ZaldaTraJSONUtil jsonUtil = new ZaldaTraJSONUtil ();
		jsonUtil.jsonString = aParam;
		jsonUtil.makeReader ();

		String serviceId = jsonUtil.GetVal ("serviceId");
		String command = jsonUtil.GetVal ("command");
		int status = System.Convert.ToInt32 (jsonUtil.GetVal ("status"));

		ZaldaTraLogger.log ("Status:" + status);
		ZaldaTraLogger.log ("serviceId:" + serviceId);
		ZaldaTraLogger.log ("command:" + command);
		
		// registTime is echoed back from the request and is what ties this reply to the job
		// registered by callNative.
		long currentRegistTime = System.Convert.ToInt64( jsonUtil.GetVal("registTime") );
		if (jsonUtil.GetVal ("RstMsg") != string.Empty) {
			string rstMsg = jsonUtil.GetVal ("RstMsg");
			ZaldaTraLogger.log ("$$RstMsg:" + rstMsg);
		}
		
		LGAction action = ZaldaTraJobRegister.Instance.getJob( serviceId );
		bool isDuaCallbackSvs = isDuaCallbackService( serviceId );

		// No primary job means either a reply nobody requested through callNative or the later
		// reply of a dual-callback service, whose job is looked up with getJob2.
		if(action == null )
		{
			ZaldaTraLogger.logError( "action is null -> reserveCallbackProcessFromCore will run." );

			if( isDuaCallbackSvs )
			{
				action = ZaldaTraJobRegister.Instance.getJob2( serviceId );
				if( action == null )
				{
					ZaldaTraLogger.logError( "action2 of dualCallback service is null -> reserveCallbackProcessFromCore will be skipped!!!" );
					return;
				}

				// The second-stage entry is removed before the time check, so a stale reply still
				// consumes it.
				ZaldaTraJobRegister.Instance.deleteJob2( serviceId );

				//Dual Callback Queue 의 경우 reserveCallbackProcessFromCore 호출 전에
				//delete 를 한번 더 시키면 enQueue 시켜 놓은 것들 다 삭제 되기때문에,
				//여기서 처리한다.
				if( currentRegistTime != action.registTime )
				{
					ZaldaTraLogger.logError( "[action2] callback time:" + currentRegistTime + ", action time:" + action.registTime );		
					return;
				}
			}

			reverseCallbackProcessFromCore( aParam );
			return;
		}
		
		// A stale reply drops both job entries and runs no callback; for example, a job registered
		// with registTime 1000 and a reply carrying 999 ends here.
		if( currentRegistTime != action.registTime )
		{
			ZaldaTraLogger.logError( "callback time:" + currentRegistTime + ", action time:" + action.registTime );
			ZaldaTraJobRegister.Instance.deleteJob( serviceId );
			
			ZaldaTraJobRegister.Instance.deleteJob2( serviceId );
			return;
		}
		else
		{
			ZaldaTraLogger.logError( "serviceId:" + serviceId + ", callback time:" + currentRegistTime + ", action time:" + action.registTime );
			
			// Dual-callback services pass the job to moveJob instead of deleting it, so their
			// following reply can be matched through getJob2 above.
			if( isDuaCallbackSvs  )
			{
				ZaldaTraJobRegister.Instance.moveJob( serviceId );
			}
			else
			{
				ZaldaTraJobRegister.Instance.deleteJob( serviceId );
			}
		}

		System.Action< string> sendAction = action.actionObject;
		// The callback receives the whole reply JSON, not just its payload.
		sendAction.Invoke( aParam );
	}

	/// <summary>
	/// Returns true only for the thirteen listed ids, compared with case-sensitive Equals;
	/// aServiceId must not be null or the first Equals call throws.
	/// </summary>
	public bool isDuaCallbackService( String aServiceId )
	{
		if( aServiceId.Equals( LGService.getUserDefaultInfo ) ||
			aServiceId.Equals( LGService.getAggregatedInfo ) ||
			aServiceId.Equals( LGService.getMyProfile ) ||
			aServiceId.Equals( LGService.getMyFriends ) ||
			aServiceId.Equals( LGService.getMyGameFriends ) ||
			aServiceId.Equals( LGService.getProfiles ) ||
			aServiceId.Equals( LGService.getPresentMeta ) ||
			aServiceId.Equals( LGService.getPendingCount ) ||
			aServiceId.Equals( LGService.getPendingList ) ||
			aServiceId.Equals( LGService.getRankingMeta ) ||
			aServiceId.Equals( LGService.getMyScore ) ||
			aServiceId.Equals( LGService.getRankingScoreList ) ||
			aServiceId.Equals( LGService.getPrevRankingScoreList ) ) 
		{
			return true;
		}
		
		return false;
	}

	//
	//public method
	//
	public void initialize( )
	{
		ZaldaTraController.Instance.initialize();
	}
	
	public void setCallbackMethodName( String aCallbackName )
	{
		ZaldaTraController.Instance.setCallbackMethodName( aCallbackName );
	}

	//리퀘스트 요청 중간에 종료시키고 싶을때 클리어 시킴.
	public void clear()
	{
		// Once jobs are cleared, later replies find no job and take the
		// reverseCallbackProcessFromCore path in callbackProcess.
		ZaldaTraJobRegister.Instance.deleteAllJob ();
	}

	public void jobCancel( String aServiceId )
	{
		// Only the primary job entry is removed; a second-stage entry made by moveJob stays in
		// place.
		ZaldaTraJobRegister.Instance.deleteJob (aServiceId);
	}

	/// <summary>
	/// Returns null when the register reports the serviceId as unavailable, so the same service
	/// cannot have two requests in flight through this path.
	/// </summary>
	private LGAction checkAndSet( Action<String> aCallbackAction, String aServiceId )
	{
		if( ZaldaTraJobRegister.Instance.isAvailableServiceId( aServiceId ) )
		{		
			LGAction action = ZaldaTraJobRegister.Instance.registJob( aServiceId, aCallbackAction );
			
			//초기화가 한번도 안되었을 경우 이니셜라이즈를 수행함.
			ZaldaTraController.Instance.initialize();
			
			return action;
		}else
		{
			ZaldaTraLogger.log( "serviceId[" + aServiceId + "] is aleady runnung." );
			return null;
		}
	}

	public void callNative( System.Action< string> aCallbackAction, ZaldaTraRequestDataModel aModel )
	{
		LGAction action = checkAndSet (aCallbackAction, aModel.serviceId);
		if(action == null)
		{
			//Request Fail
			return;
		}
		
		// Naming callbackProcess here is what routes the native reply into callbackProcess on this
		// object.
		aModel.callbackName = gCallbackName;
		aModel.gameObjectName = gGameObjectName;

		// Copies the job's registTime into the request so the reply can be checked against it in
		// callbackProcess.
		aModel.registTime = action.registTime;

		ZaldaTraController.Instance.call (aModel);
	}
}
