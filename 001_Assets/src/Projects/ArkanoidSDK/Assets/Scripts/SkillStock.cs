using UnityEngine;

// パドルの下側に表示されるスキル残数を表示するクラス
public class SkillStock : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
