/*
 * Bridges one WWWClient request to ServerAPIController2: success, failure and disposal each call
 * its handler and then destroy this object, which DontDestroyOnLoad keeps across scene loads.
 */
using UnityEngine;





public class ServerAPI2 : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad( this.gameObject );
	}





	public void Initialize( WWWKit.WWWClient client )
	{
		client.OnDone = (WWW www) =>
		{
			ServerAPIController2.CommunicationSucceeded( www );

			Destroy( gameObject );
		};



		client.OnFail = (WWW www) =>
		{
			ServerAPIController2.CommunicationFailedWithError( www );

			Destroy( gameObject );
		};



		client.OnDisposed = () =>
		{
			ServerAPIController2.CommunicationFailedWithTimeOut();

			Destroy( gameObject );
		};



		client.Request();
	}
}
