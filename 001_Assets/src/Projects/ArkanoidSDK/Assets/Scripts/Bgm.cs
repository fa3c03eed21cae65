using UnityEngine;

// BGMクラス
/*
	シーンごとに生成してループ再生する(シーン切り替えで破棄される)
	音量はBGM音量に従う
*/
public class Bgm : MonoBehaviour {

	// サウンド
	private AudioSource audioSource;

	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (audioSource.volume != Preferences.BgmVolume) {
			audioSource.volume = Preferences.BgmVolume;
		}
	}

	// 再生
	public void Play() {
		// 再生前に停止させる
		Stop();

		// 再生する
		audioSource.Play();
	}

	// 停止
	public void Stop() {
		if (audioSource.isPlaying) {
			audioSource.Stop();
		}
	}

	// 再生中か
	public bool CheckPlaying() {
		return audioSource.isPlaying;
	}

	// 初期化
	public void Initialize(string fileName) {
		audioSource = (AudioSource)gameObject.AddComponent<AudioSource>();
		if (!CommonController.DebugAssetBundle) {
			audioSource.clip = CommonController.LoadAudioClip(fileName);
		} else {
			audioSource.clip = (AudioClip)Resources.Load("Debug/" + fileName);
		}
		audioSource.loop = true;
		audioSource.playOnAwake = false;
		audioSource.volume = Preferences.BgmVolume;
	}

	// 生成
	public static Bgm Generate(string fileName) {
		GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefab/BgmPrefab"));
		Bgm bgm = gameObject.GetComponent<Bgm>();
		bgm.Initialize(fileName);
		return bgm;
	}
}
