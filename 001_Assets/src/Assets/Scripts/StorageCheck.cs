/*
 * Checks free disk space at startup and calls Finish when there is enough. When space is short, it
 * shows a dialog, then checks again once the dialog closes.
 */
using UnityEngine;

public class StorageCheck:UserInterface{
	
	SimpleDialogue simpleDialogue;
	
	void Awake(){
		Initialize(false);
	}

	void Start(){
		
	}
	
	void Update(){
		if(ModePreProcess())return;
		
		switch(Mode){
		case 0:
			if(ModeTimer==0){
				// The limit is 500 * 1024 * 1024 = 524,288,000 bytes.
				if(CommonController.GetAvailableDiskSize()<500L*1024*1024){	// 500MB
					Mode=1;
				}
				else{
					Finish();
				}
			}
			break;
		case 1:
			if(ModeTimer==0){
				Loading.ForceReset();
				SimpleDialogue.Type=2;
				SimpleDialogue.Message="ゲームのインストールに\n必要な容量が不足しています。\n保存先の容量をお確かめのうえ\nインストールを続行してください。";
				GameObject gameObject=(GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
				simpleDialogue=gameObject.GetComponent<SimpleDialogue>();
			}
			// When the dialog object is gone, Mode goes back to 0, so the check repeats after each
			// dismissal until enough space is free.
			if(simpleDialogue==null){
				Mode=0;
			}
			break;
		}
		ModePostProcess();
	}
}
