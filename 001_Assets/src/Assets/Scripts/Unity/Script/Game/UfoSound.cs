/*
 * Plays a looping UFO sound while any UFO is active. Each live Ufo adds to the static Count once
 * per frame. Update starts the clip when Count becomes nonzero, stops it when Count falls back to
 * zero, and then clears Count for the next frame. The volume follows Preferences.SoundVolume and
 * is rechecked every frame.
 */
using UnityEngine;

public class UfoSound : MonoBehaviour {
	public static int Count=0;

	private static int countOld;

	private AudioSource audioSource;

	private void Awake(){
		audioSource=gameObject.AddComponent<AudioSource>();
		audioSource.clip=Resources.Load<AudioClip>(@"Sound/se021");
		audioSource.loop=true;
		audioSource.playOnAwake=false;
		audioSource.volume=Preferences.SoundVolume;
	}

	// Use this for initialization
	void Start(){
	}
	
	// Update is called once per frame
	void Update(){
		if(audioSource.volume!=Preferences.SoundVolume){
			audioSource.volume=Preferences.SoundVolume;
		}

		if(countOld==0 && Count>0){
			audio.Play();
		}
		if(countOld>0 && Count==0){
			audio.Stop();
		}
		countOld=Count;
		Count=0;
	}
}
