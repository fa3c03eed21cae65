/*
 * Plays one audio clip on its own object, created from the SoundPrefab resource. The static
 * Generate methods instantiate that prefab and call the matching Initialize, which adds an
 * AudioSource and loads the clip. They then set the once flag. Each frame, Update keeps the volume
 * equal to Preferences.SoundVolume and destroys a once sound after it stops playing.
 */
using UnityEngine;

// サウンドクラス
/*
	ゲーム開始時に生成して永久放置推奨(定数で管理する形式的に、BGM、SE、VOICEなどのチャンネル数を決めている)
	途中解放やBGMなどの変更が必要な場合はメソッドを使ったほうがよい
*/
public class Sound : MonoBehaviour {

	// サウンド
	private AudioSource audioSource;

	// 片道再生か
	private bool once;

	// Use this for initialization
	void Awake () {
		// Keeps the sound alive across scene loads, so only Finish removes it.
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Checking every frame applies volume setting changes while a clip plays.
		if (audioSource.volume != Preferences.SoundVolume) {
			audioSource.volume = Preferences.SoundVolume;
		}
	
		// A once sound is destroyed the first frame it is not playing, so it must already be
		// playing by its first Update.
		if (once && !audio.isPlaying) {
			Finish();
		}
	}

	/*

	// メソッド群

	*/

	// 1回再生
	public void Play() {
		// 再生前に停止させる
		Stop();

		// 再生する
		audio.Play();
	}

	// 停止
	public void Stop() {
		// Play calls this first, so Play always restarts the clip from the beginning.
		if (audio.isPlaying) {
			audio.Stop();
		}
	}

	/*

	    生成メソッド群
	
	*/


	// アセットバンドルを使う場合はこっち
	public void Initialize(string fileName, bool loop) {
		audioSource = (AudioSource)gameObject.AddComponent<AudioSource>();
		// In debug mode the clip comes from the Resources Debug folder and not through
		// CommonController.
		if (!CommonController.DebugAssetBundle) {
			audioSource.clip = CommonController.LoadAudioClip(fileName);
		} else {
			audioSource.clip = (AudioClip)Resources.Load("Debug/" + fileName);
		}
		audioSource.loop = loop;
		// Turned off so the clip sounds only when Play is called.
		audioSource.playOnAwake = false;
		audioSource.volume = Preferences.SoundVolume;
	}
	public void Initialize(string assetName, string fileName, bool loop) {
		audioSource = (AudioSource)gameObject.AddComponent<AudioSource>();
		if (!CommonController.DebugAssetBundle) {
			audioSource.clip = CommonController.LoadAudioClip(assetName, fileName);
		} else {
			audioSource.clip = (AudioClip)Resources.Load("Debug/" + fileName);
		}
		audioSource.loop = loop;
		audioSource.playOnAwake = false;
		audioSource.volume = Preferences.SoundVolume;
	}


	// 生成(1つだけ生成する場合にこれを使う。一度に複数生成する場合は生成後にInitialize(文字列)を使う)
	// 文字列は設定ファイルにまとまっている
	public static Sound Generate(string fileName, bool once, bool loop) {
		GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefab/SoundPrefab"));
		Sound sound = gameObject.GetComponent<Sound>();
		sound.Initialize(fileName, loop);
		// Once is set after Initialize and before the first Update reads it.
		sound.once = once;
		return sound;
	}
	public static Sound Generate(string assetName, string fileName, bool once, bool loop) {
		GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefab/SoundPrefab"));
		Sound sound = gameObject.GetComponent<Sound>();
		sound.Initialize(assetName, fileName, loop);
		sound.once = once;
		return sound;
	}

	// Sound直下のサウンド
	public void Initialize2(string fileName) {
		audioSource = gameObject.AddComponent<AudioSource>();
		// Loads from the Resources Sound folder and never loops.
		audioSource.clip = (AudioClip)Resources.Load("Sound/" + fileName);
		audioSource.loop = false;
		audioSource.playOnAwake = false;
		audioSource.volume = Preferences.SoundVolume;
	}
	public static Sound Generate2(string fileName, bool once) {
		GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefab/SoundPrefab"));
		Sound sound = gameObject.GetComponent<Sound>();
		sound.Initialize2(fileName);
		sound.once = once;
		return sound;
	}

	// 終了処理
	public void Finish() {
		// Stops playback before destroying the object, which also ends a looping sound.
		audio.Stop();
		Destroy(gameObject);
	}

}
