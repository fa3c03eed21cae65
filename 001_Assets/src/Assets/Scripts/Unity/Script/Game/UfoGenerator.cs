/*
 * Spawns UFOs from a schedule of up to 16 entries, taken from the three rows of map: type, delay
 * in seconds, and direction. Initialize places spawn points just outside the left and right edges
 * of the territory and loads the first entry. Update counts frames only while the generator is on
 * screen. Once the delay has passed, it creates a Ufo that travels from one side to the other and
 * loads the next entry. An entry whose type is TypeCount or higher ends spawning for good.
 */
using UnityEngine;

public class UfoGenerator : MonoBehaviour {
	public GameObject UfoPrefab;

	private const int countMax=16;

	private Vector2 position;
	private Vector2 leftPosition=new Vector2();
	private Vector2 rightPosition=new Vector2();

	private int[] type=new int[countMax];
	private int[] time=new int[countMax];
	private float[] direction=new float[countMax];

	private int sequence;
	private bool end;
	private int timer;
	private int appearType;
	private int appearTime;
	private float appearDirection;

	private void Awake(){
	}

	// Use this for initialization
	void Start(){
	}
	
	// Update is called once per frame
	void Update(){
		if(CommonController.SystemPause || SceneGameController.GamePause){
			return;
		}

		if(SceneGameController.CheckGameModeSkip()){
			return;
		}

		if(SceneGameController.DemoPlaying){
			return;
		}

		// No spawns once the round has ended, when shields are at zero, or after the schedule has
		// ended.
		if(!SceneGameController.CheckRoundEnd() && !SceneGameController.CheckShieldZero() && !end && timer>=appearTime){
			GameObject ufoObject=Instantiate(UfoPrefab) as GameObject;
			Ufo script=ufoObject.GetComponent<Ufo>();
			// A positive direction travels from left to right; zero or negative travels from right
			// to left.
			if(appearDirection>0.0f){
				script.Initialize(appearType,leftPosition,rightPosition,appearDirection);
			}
			else{
				script.Initialize(appearType,rightPosition,leftPosition,appearDirection);
			}

			getNextAppear();
		}

		SceneGameController.AdaptScroll(gameObject,position,0.4f);

		if(SceneGameController.CheckInsideGameScreen(gameObject)){
			timer++;
		}
	}

	private void getNextAppear(){
		timer=0;
		if(type[sequence]>=Ufo.TypeCount){
			end=true;
			return;
		}
		else if(type[sequence]<0){
			// A negative type jumps back in the schedule. For example, at entry 5, type -3 moves
			// to entry 2, which makes the schedule loop.
			sequence+=type[sequence];
		}

		appearType=type[sequence];
		// Delays are given in seconds and multiplied by 60 frames, so 5 becomes 300 frames.
		appearTime=time[sequence]*60;
		appearDirection=direction[sequence];

		sequence++;
	}

	public void Initialize(Vector2 territory,Vector2 territoryHit,int[,] map){
		position=leftPosition=rightPosition=territory;
		SceneGameController.AdaptScroll(gameObject,position);
		// Each spawn point sits past the territory's half width plus three quarters of the UFO hit
		// width, so a UFO appears and leaves off the edge.
		leftPosition.x-=territoryHit.x+Ufo.HitDefine.x*0.75f;
		rightPosition.x+=territoryHit.x+Ufo.HitDefine.x*0.75f;

		for(int i=0;i<countMax;i++){
			type[i]=map[0,i];
			time[i]=map[1,i];
			direction[i]=map[2,i];
		}

		sequence=0;

		end=false;
		getNextAppear();
	}
}
