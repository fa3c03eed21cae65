/*
 * Lazily created singleton that holds Unity's current Android activity and passes requests to it
 * as JSON. The Instance getter creates the controller and runs initialize under a lock, so any
 * caller gets a controller whose activity is already fetched. call serializes a request model and
 * forwards the text to call_native, which invokes the Java method of that name on the activity.
 */
using UnityEngine;
using System;

namespace ZaldaTra
{
public class ZaldaTraController
    {
	
		#region "Singleton"
    	static ZaldaTraController instance = null;
    	static readonly object padlock = new object();
    	public static ZaldaTraController Instance
		{
	    	get
			{
        		lock (padlock)
				{
					if (instance == null)
					{
						instance = new ZaldaTraController();
						instance.initialize();
					}
					
					return instance;
				}
			}
		}
		#endregion
		
		public AndroidJavaClass mPlayer;
		public AndroidJavaObject mCurrentActivity;

		private string mCallbackMethodName;
		
		private ZaldaTraController()
		{
		}
		
		//callback 처리할 메쏘드명 설정.
		public void setCallbackMethodName( string aCallbackMethodName)
		{
			mCallbackMethodName = aCallbackMethodName;
			ZaldaTraLogger.log(mCallbackMethodName);
		}
		
		//
		//public method
		//
		public void initialize()
		{
			// Fetches the activity only when neither field is set, so repeated calls from Awake,
			// checkAndSet and the getter cost nothing after the first.
			if(mPlayer == null && mCurrentActivity == null)
			{
				mPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				mCurrentActivity = mPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}
		
		public void cleanObject()
		{
			//usually do nothing...	
		}

		//request -> response pair process method
		public void call( ZaldaTraRequestDataModel aParam )
		{
			ZaldaTraLogger.logError( "call request::" + aParam.request );

			// The whole request model, including the callback name, game object name and
			// registTime set in callNative, is serialized here.
			string jsonObject = UnityJson.JsonMapper.ToJson( aParam );
			ZaldaTraLogger.logError( "call json::" + jsonObject );
			call_native( jsonObject );
		}
		
		//call_native
		public void call_native( String aParam )
		{
			mCurrentActivity.Call( "call_native", new string[] { aParam } );
		}
	}
}
