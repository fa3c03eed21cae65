/*
 * Bridges one WWWClient request to ServerAPIController: success, failure and disposal each call
 * the matching handler and then destroy this object, which survives scene loads until then.
 */
using UnityEngine;





public class ServerAPI : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad( this.gameObject );
	}





	public void Initialize( WWWKit.WWWClient client )
	{
		client.OnDone = (WWW www) =>
		{
			ServerAPIController.CommunicationSucceeded( www );

			Destroy( gameObject );
		};



		client.OnFail = (WWW www) =>
		{
			ServerAPIController.CommunicationFailedWithError( www );

			Destroy( gameObject );
		};



		client.OnDisposed = () =>
		{
			ServerAPIController.CommunicationFailedWithTimeOut();

			Destroy( gameObject );
		};



		client.Request();
	}
}
