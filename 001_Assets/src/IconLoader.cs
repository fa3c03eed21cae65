/*
 * Downloads icon images one at a time and caches them as sprites keyed by URL. AddDownloadQueue
 * skips empty, queued or cached URLs. GetSprite returns null until a download finishes. Update
 * starts a coroutine whenever none is running and the queue is non-empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class IconLoader : MonoBehaviour
	{
	static Dictionary<string, Sprite> iconSprite
		= new Dictionary<string, Sprite>();
	static List<string> downloadQueue
		= new List<string>();
	static bool downloading = false;
	static float iconSize = 56;

	// ロード開始
	void Awake()
		{
		// シーン切り替え時破棄しない
		DontDestroyOnLoad( gameObject );
		}

	
	// 開始前処理
	void Start()
		{
		}
		
	
	// 時系列推移更新処理
	void Update()
		{
		if( ! downloading && downloadQueue.Count > 0 )
			StartCoroutine( downloadSprite() );
		}
	
	public static void AddDownloadQueue( string url )
		{
		if( url != string.Empty
		&& ! downloadQueue.Contains( url )
		&& ! iconSprite.ContainsKey( url ) )
			downloadQueue.Add( url );
		}
		
		
	public static Sprite GetSprite( string url )
		{
		if( iconSprite.ContainsKey( url ) )
			return iconSprite[ url ];
		return null;
		}
	
	
	IEnumerator downloadSprite()
		{
		downloading = true;
		string url = downloadQueue[0];
		using( WWW www = new WWW( url ) )
			{
			yield return www;
			// The pixels-per-unit value makes each sprite 0.56 units wide: a 112-pixel texture
			// gives 200. A failed URL is still dequeued, so it can be queued again.
			if( www.error == null )
				iconSprite.Add(
					url, Sprite.Create( www.texture,
						new Rect( 0, 0,
							www.texture.width, www.texture.height),
						new Vector2( 0.5f, 0.5f ),
						www.texture.width / iconSize * 100.0f ) );
			downloadQueue.RemoveAt(0);
			downloading = false;
			}
		}


	public void Finish()
		{
		}
	}
