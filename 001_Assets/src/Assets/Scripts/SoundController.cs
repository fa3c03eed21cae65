/*
 * Keeps named sound effects and per-character voice lines as Sound objects and plays or stops them
 * by string key. Awake builds soundIndex from the first three clipTable rows. Prepare must then
 * run once to add the remaining rows and to build voiceName from voiceTable. Voice Sounds live
 * separately in voiceIndex, which ResetVoice rebuilds for one character and PlayVoice extends on
 * demand. Every voice method reads voiceName, so each of them needs Prepare to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundController:MonoBehaviour{
	public GameObject SoundPrefab;
	/// <summary>
	/// Set in Awake to the latest instance; the object survives scene loads, so other code reaches
	/// it through this static.
	/// </summary>
	public static SoundController Snc;
	/// <summary>
	/// Static guard for Prepare: Awake clears it and Prepare sets it. While it is true, Prepare
	/// adds nothing, which keeps its Add calls from meeting duplicate keys.
	/// </summary>
	public static bool Prepared;
	/// <summary>
	/// Maps clipTable keys to Sounds and is filled in table order, rows 0 to 2 in Awake and the
	/// rest in Prepare; StopAll relies on that order.
	/// </summary>
	private Dictionary<string,Sound> soundIndex;
	private Dictionary<string,string> voiceName;		// キーと実clip名との対応を取る
	/// <summary>
	/// Voice Sounds keyed like voiceTable column 0; it is null until ResetVoice first runs, so
	/// AddVoice and PlayVoice need that call first.
	/// </summary>
	private Dictionary<string,Sound> voiceIndex;
	/// <summary>
	/// Column 0 is the lookup key and column 1 the clip name passed to Sound.Generate. The first
	/// three rows are the ones Awake builds with Generate2, so moving a row into or out of that
	/// range changes how it is created. Keys must be unique, because Dictionary.Add throws on a
	/// repeat.
	/// </summary>
	private string[,] clipTable=new string[,]{
		{"ButtonDecide","se006"},
		{"WindowOpen","se008"},
		{"WindowClose","se009"},
		{"StartJingle","bgm002"},
		{"OverJingle","bgm007"},
		{"ClearJingle","bgm008"},
		{"Cursor","se002"},
		{"StageSelect","se003"},
		{"ButtonCancel","se007"},
		{"ExceedFriend","se010"},
		{"Fireworks","se013"},
		{"GetStar","se014"},
		{"ScoreCount","se015"},
		{"InvaderStep0","se018a"},
		{"InvaderStep1","se018b"},
		{"InvaderStep2","se018c"},
		{"InvaderStep3","se018d"},
		{"InvaderAttack","se019"},
		{"InvaderHit","se020"},
		{"UfoFly","se021"},
		{"UfoHit","se022"},
		{"AttackNormal","se024"},
		{"AttackSpin","se025"},
		{"AttackAim","se026"},
		{"AttackWave","se027"},
		{"AttackLockOnLaser","se028"},
		{"HitPaddle","se030"},
		{"VanishBullet","se031"},
		{"HitNormalBlock","se032"},
		{"SmashBall","se033"},
		{"ArkanoidModeStart","se034"},
		{"ArkanoidModeEnd","se037"},
		{"ArkanoidModeServe","se038a"},
		{"ArkanoidModeBow","se038b"},
		{"BlockBreak","se043"},
		{"BlockReflect","se044"},
		{"PaddleAppear","se045"},
		{"PaddleDeath","se046"},
		{"PaddleExpand","se048"},
		{"GetMedal","se049"},
		{"GetItem","se053"},
		{"HitPaddleAbility","se054"},
		{"ZoneDamage","se060"},
		{"LifeLess","se062"},
		{"BossAppear","se063"},
		{"BossHit","se064"},
		{"BossFlash","se065"},
		{"BossExplosionBig","se067"},
		{"CatchBall","se069"},
		{"BossExplosionSmall","se070"},
		{"InvaderFloatMove","se071"},
		{"BlockBreakCrystal","se072"},
		{"CharacterIn","se073"},
		{"CharacterSkill","se075"},
		{"CharacterLevelUp","se076"},
		{"BlockChange","se079"},
		{"Rising","se081"},
		{"BombExplosion","se082"},
		{"Nuclear","se094"},
		{"GimmickGate","se096"},
		{"GimmickBarrier","se097"},
		{"Combo0","se099"},
		{"Combo1","se100"},
		{"Combo2","se101"},
		{"Combo3","se102"},
		{"Combo4","se103"},
		{"Vulcan","se104"},
		{"Disruption","se105"},
		{"BarrierBreak","se106"},
		{"se107","se107"},
		{"se109","se109"},
		{"se110","se110"},
		{"se111","se111"},
		{"se112","se112"},
		{"se113","se113"},
		{"se114","se114"},
		{"se116","se116"},
		{"se117","se117"},
		{"GimmickBreak","se118"},
		{"MapGateClose","se119"},
		{"CapsuleUp","se120"},
		{"CapsuleDown","se121"},
		{"Alert","se122"},
		{"AttackLaser","se123"},
		{"AttackBomb","se124"},
	};
	/// <summary>
	/// Keys are "Voice" plus a three-digit image number and a two-digit line number. Characters 2
	/// to 4 of column 1 become the group that AddVoice passes to Generate. A row may point at
	/// another image's clip, as the 030xx rows do with 011xx clips.
	/// </summary>
	private string[,] voiceTable=new string[,]{
		{"Voice00001","v_00001"},
		{"Voice00002","v_00002"},
		{"Voice00003","v_00003"},
		{"Voice00004","v_00004"},
		{"Voice00005","v_00005"},
		{"Voice00006","v_00006"},
		{"Voice00101","v_00101"},
		{"Voice00102","v_00102"},
		{"Voice00103","v_00103"},
		{"Voice00104","v_00104"},
		{"Voice00105","v_00105"},
		{"Voice00106","v_00106"},
		{"Voice00201","v_00201"},
		{"Voice00202","v_00202"},
		{"Voice00203","v_00203"},
		{"Voice00204","v_00204"},
		{"Voice00205","v_00205"},
		{"Voice00206","v_00206"},
		{"Voice00301","v_00301"},
		{"Voice00302","v_00302"},
		{"Voice00303","v_00303"},
		{"Voice00304","v_00304"},
		{"Voice00305","v_00305"},
		{"Voice00306","v_00306"},
		{"Voice00401","v_00401"},
		{"Voice00402","v_00402"},
		{"Voice00403","v_00403"},
		{"Voice00404","v_00404"},
		{"Voice00405","v_00405"},
		{"Voice00406","v_00406"},
		{"Voice00501","v_00501"},
		{"Voice00502","v_00502"},
		{"Voice00503","v_00503"},
		{"Voice00504","v_00504"},
		{"Voice00505","v_00505"},
		{"Voice00506","v_00506"},
		{"Voice00601","v_00601"},
		{"Voice00602","v_00602"},
		{"Voice00603","v_00603"},
		{"Voice00604","v_00604"},
		{"Voice00605","v_00605"},
		{"Voice00606","v_00606"},
		{"Voice00701","v_00701"},
		{"Voice00702","v_00702"},
		{"Voice00703","v_00703"},
		{"Voice00704","v_00704"},
		{"Voice00705","v_00705"},
		{"Voice00706","v_00706"},
		{"Voice00801","v_00801"},
		{"Voice00802","v_00802"},
		{"Voice00803","v_00803"},
		{"Voice00804","v_00804"},
		{"Voice00805","v_00805"},
		{"Voice00806","v_00806"},
		{"Voice00901","v_00901"},
		{"Voice00902","v_00902"},
		{"Voice00903","v_00903"},
		{"Voice00904","v_00904"},
		{"Voice00905","v_00905"},
		{"Voice00906","v_00906"},
		{"Voice01001","v_01001"},
		{"Voice01002","v_01002"},
		{"Voice01003","v_01003"},
		{"Voice01004","v_01004"},
		{"Voice01005","v_01005"},
		{"Voice01006","v_01006"},
		{"Voice01101","v_01101"},
		{"Voice01102","v_01102"},
		{"Voice01103","v_01103"},
		{"Voice01104","v_01104"},
		{"Voice01105","v_01105"},
		{"Voice01106","v_01106"},
		{"Voice01107","v_01107"},
		{"Voice01108","v_01108"},
		{"Voice01109","v_01109"},
		{"Voice01110","v_01110"},
		{"Voice01111","v_01111"},
		{"Voice01112","v_01112"},
		{"Voice01113","v_01113"},
		{"Voice01114","v_01114"},
		{"Voice01115","v_01115"},
		{"Voice01116","v_01116"},
		{"Voice01117","v_01117"},
		{"Voice01118","v_01118"},
		{"Voice01119","v_01119"},
		{"Voice01120","v_01120"},
		{"Voice01121","v_01121"},
		{"Voice01122","v_01122"},
		{"Voice01123","v_01123"},
		{"Voice01201","v_01201"},
		{"Voice01202","v_01202"},
		{"Voice01203","v_01203"},
		{"Voice01204","v_01204"},
		{"Voice01205","v_01205"},
		{"Voice01206","v_01206"},
		{"Voice01301","v_01301"},
		{"Voice01302","v_01302"},
		{"Voice01303","v_01303"},
		{"Voice01304","v_01304"},
		{"Voice01305","v_01305"},
		{"Voice01306","v_01306"},
		{"Voice01401","v_01401"},
		{"Voice01402","v_01402"},
		{"Voice01403","v_01403"},
		{"Voice01404","v_01404"},
		{"Voice01405","v_01405"},
		{"Voice01406","v_01406"},
		{"Voice01501","v_01501"},
		{"Voice01502","v_01502"},
		{"Voice01503","v_01503"},
		{"Voice01504","v_01504"},
		{"Voice01505","v_01505"},
		{"Voice01506","v_01506"},
		{"Voice01601","v_01601"},
		{"Voice01602","v_01602"},
		{"Voice01603","v_01603"},
		{"Voice01604","v_01604"},
		{"Voice01605","v_01605"},
		{"Voice01606","v_01606"},
		{"Voice01701","v_01701"},
		{"Voice01702","v_01702"},
		{"Voice01703","v_01703"},
		{"Voice01704","v_01704"},
		{"Voice01705","v_01705"},
		{"Voice01706","v_01706"},
		{"Voice01801","v_01801"},
		{"Voice01802","v_01802"},
		{"Voice01803","v_01803"},
		{"Voice01804","v_01804"},
		{"Voice01805","v_01805"},
		{"Voice01806","v_01806"},
		{"Voice01901","v_01901"},
		{"Voice01902","v_01902"},
		{"Voice01903","v_01903"},
		{"Voice01904","v_01904"},
		{"Voice01905","v_01905"},
		{"Voice01906","v_01906"},
		{"Voice02001","v_02001"},
		{"Voice02002","v_02002"},
		{"Voice02003","v_02003"},
		{"Voice02004","v_02004"},
		{"Voice02005","v_02005"},
		{"Voice02006","v_02006"},
		{"Voice02101","v_02101"},
		{"Voice02102","v_02102"},
		{"Voice02103","v_02103"},
		{"Voice02104","v_02104"},
		{"Voice02105","v_02105"},
		{"Voice02106","v_02106"},
		{"Voice02201","v_02201"},
		{"Voice02202","v_02202"},
		{"Voice02203","v_02203"},
		{"Voice02204","v_02204"},
		{"Voice02205","v_02205"},
		{"Voice02206","v_02206"},
		{"Voice02301","v_02301"},
		{"Voice02302","v_02302"},
		{"Voice02303","v_02303"},
		{"Voice02304","v_02304"},
		{"Voice02305","v_02305"},
		{"Voice02306","v_02306"},
		{"Voice02401","v_02401"},
		{"Voice02402","v_02402"},
		{"Voice02403","v_02403"},
		{"Voice02404","v_02404"},
		{"Voice02405","v_02405"},
		{"Voice02406","v_02406"},
		{"Voice02501","v_02501"},
		{"Voice02502","v_02502"},
		{"Voice02503","v_02503"},
		{"Voice02504","v_02504"},
		{"Voice02505","v_02505"},
		{"Voice02506","v_02506"},
		{"Voice02601","v_02601"},
		{"Voice02602","v_02602"},
		{"Voice02603","v_02603"},
		{"Voice02604","v_02604"},
		{"Voice02605","v_02605"},
		{"Voice02606","v_02606"},
		{"Voice02701","v_02701"},
		{"Voice02702","v_02702"},
		{"Voice02703","v_02703"},
		{"Voice02704","v_02704"},
		{"Voice02705","v_02705"},
		{"Voice02706","v_02706"},
		{"Voice02801","v_02801"},
		{"Voice02802","v_02802"},
		{"Voice02803","v_02803"},
		{"Voice02804","v_02804"},
		{"Voice02805","v_02805"},
		{"Voice02806","v_02806"},
		{"Voice02901","v_02901"},
		{"Voice02902","v_02902"},
		{"Voice02903","v_02903"},
		{"Voice02904","v_02904"},
		{"Voice02905","v_02905"},
		{"Voice02906","v_02906"},
		{"Voice03001","v_01109"},		// 奥義代行
		{"Voice03002","v_01102"},		// 奥義代行
		{"Voice03003","v_01122"},		// 奥義代行
		{"Voice03004","v_01120"},		// 奥義代行
		{"Voice03005","v_01123"},		// 奥義代行
		{"Voice03006","v_01112"},		// 奥義代行
		{"Voice03101","v_03101"},
		{"Voice03102","v_03102"},
		{"Voice03103","v_03103"},
		{"Voice03104","v_03104"},
		{"Voice03105","v_03105"},
		{"Voice03106","v_03106"},
		{"Voice03201","v_03201"},
		{"Voice03202","v_03202"},
		{"Voice03203","v_03203"},
		{"Voice03204","v_03204"},
		{"Voice03205","v_03205"},
		{"Voice03206","v_03206"},
	};
	
	void Awake(){
		DontDestroyOnLoad(gameObject);
		Snc=this;
		
		soundIndex=new Dictionary<string,Sound>();
		// SEBraの分は事前生成する
		for(int i=0;i<3;i++){
			// Only rows 0 to 2 are built here, and with Generate2 rather than Generate; Prepare
			// starts at row 3, so no key is added twice.
			Sound sound=Sound.Generate2(clipTable[i,1],false);
			soundIndex.Add(clipTable[i,0],sound);
		}
		Prepared=false;
	}
	
	void Start(){
		
	}
	
	void Update(){
		
	}
	
	/// <summary>
	/// Loads every remaining sound effect and the voice key map once, and later calls do nothing.
	/// Before it runs, PlayOneShot and Stop answer only the three Awake keys, and every voice
	/// method fails on the null voiceName.
	/// </summary>
	public void Prepare(){
		if(!Prepared){
			for(int i=3;i<clipTable.GetLength(0);i++){
				Sound sound;
				// se109 alone gets true as the third Generate argument; every other row passes
				// false.
				if(clipTable[i,1]=="se109")sound=Sound.Generate(clipTable[i,1],false,true);
				else sound=Sound.Generate(clipTable[i,1],false,false);
				
				soundIndex.Add(clipTable[i,0],sound);
			}
			
			// ボイスの分はキーとAudioClip名との対応を作っておく
			voiceName=new Dictionary<string,string>();
			for(int i=0;i<voiceTable.GetLength(0);i++){
				voiceName.Add(voiceTable[i,0],voiceTable[i,1]);
			}
			
			Prepared=true;
		}
	}
	
	
	// 補助
	public void PlayOneShot(string name){
		// Keys that are unknown, or not loaded yet, are skipped silently instead of throwing.
		if(!soundIndex.ContainsKey(name))return;
		soundIndex[name].Play();
	}
	
	public void Stop(string name){
		if(!soundIndex.ContainsKey(name))return;
		soundIndex[name].Stop();
	}
	
	public void StopAll(){
		// Walks clipTable rows 0 to Count-1 as keys. This matches soundIndex only because it was
		// filled in table order: 3 rows before Prepare, every row after. Sounds in voiceIndex are
		// not stopped here.
		for(int i=0;i<soundIndex.Count;i++){
			soundIndex[clipTable[i,0]].Stop();
		}
	}
	
	public void ResetVoice(int characterNumber){
		// 一応ボイスを消しておく→ミニシーンでたまに？ボイス止まることがある
		if(voiceIndex!=null){
			foreach(KeyValuePair<string,Sound> item in voiceIndex){
				item.Value.Finish();
			}
		}
				
		voiceIndex=new Dictionary<string,Sound>();
		ConfigPaddle config=CommonController.PaddleDefine[characterNumber];
		for(int i=1;i<=6;i++){
			AddVoice(string.Format("Voice{0:D3}{1:D2}",config.Image,i));
		}
	}
	
	// キーからAudioClip名を定めて生成する
	public void AddVoice(string name){
		// Example: Voice03001 maps to v_01109, whose Substring(2,3) is 011, so the Sound is
		// generated with group voice011 and clip v_01109. A key missing from voiceName throws
		// KeyNotFoundException, and a key already in voiceIndex makes the Add below throw.
		Sound sound=Sound.Generate("voice"+voiceName[name].Substring(2,3),voiceName[name],false,false);
		
		voiceIndex.Add(name,sound);
	}
	
	// キーで指定して鳴らす
	public void PlayVoice(string name){
		// Missing keys are created on first use, so any voiceTable key plays even if ResetVoice
		// did not preload it; a key absent from voiceTable throws inside AddVoice.
		if(!voiceIndex.ContainsKey(name))AddVoice(name);
		voiceIndex[name].Play();
	}
	
	// 装備中キャラ、ボイス番号で指定して鳴らす
	public void PlayVoice(int voiceKind){
		// The key comes from the currently equipped paddle, not from the character last given to
		// ResetVoice. For example, Image 3 with voiceKind 2 gives Voice00302.
		ConfigPaddle config=CommonController.PaddleDefine[Preferences.InfoPlayer.Get_PaddleEquipped()];
		this.PlayVoice(string.Format("Voice{0:D3}{1:D2}",config.Image,voiceKind));
	}
	
	// キーからAudioClip名を定めて鳴らす、名称指定時のAnotherPlay
	public void PlayVoiceOnce(string name){
		// A new Sound is generated on every call, with true as the third argument, and it is not
		// stored in voiceIndex. Repeated calls therefore create separate Sounds that ResetVoice
		// never finishes.
		Sound sound=Sound.Generate("voice"+voiceName[name].Substring(2,3),voiceName[name],true,false);
		sound.Play();
	}
}
