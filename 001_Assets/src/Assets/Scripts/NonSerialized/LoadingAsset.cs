/*
 * Downloads and caches the game's asset bundles at startup, driven by the Mode state machine in
 * Update. Mode 0 fetches the server asset list, and MakeAssetListUpdate decrypts it, compares it
 * with the list saved under persistentDataPath, and splits the entries into assetRetain (already
 * current) and assetUpdate (new or newer). Modes 10–14 load the retained bundles behind the
 * loading indicator. Modes 20–26 download the updated ones behind a progress window with a
 * pageable character gallery, then save the new list, and mode 30 finishes. Download coroutines
 * report back only through the shared completed and error flags, so one asset is handled at a
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class LoadingAsset : UserInterface
{
	/// <summary>
	/// Number of gallery pages; page wraps within 0..pageCount-1, and there is one page icon per
	/// page.
	/// </summary>
	private const int pageCount = 4;

	/// <summary>
	/// Horizontal distance the character window slides during a page change.
	/// </summary>
	private const float scrollWidth = 14f;

	/// <summary>
	/// Length of a page scroll in frames; at this frame scrollTimer resets and the arrow buttons
	/// become pushable again.
	/// </summary>
	private const int scrollFrame = 24;

	/// <summary>
	/// Frame within a scroll at which the window jumps back by scrollWidth and the character
	/// content is swapped.
	/// </summary>
	private const int changeFrame = 4;

	/// <summary>
	/// Set by the asset-list callback or by DownloadAndCache when the current job succeeds; Update
	/// polls it and clears it before each new job.
	/// </summary>
	private bool completed;

	private bool error;

	/// <summary>
	/// Index into assetRetain or assetUpdate of the asset being handled; it is also the numerator
	/// of the progress bar.
	/// </summary>
	private int assetNumber;

	private float loaded;

	private int page;

	/// <summary>
	/// Six PaddleDefine indices (24 to 29) in shuffled order, indexed by page; paging reaches only
	/// the first pageCount of them.
	/// </summary>
	private int[] characterList;

	/// <summary>
	/// 0 when idle; otherwise counts the frames of the running page scroll.
	/// </summary>
	private int scrollTimer;

	/// <summary>
	/// +1 after a left press and -1 after a right press; it picks the sign of the mid-scroll
	/// position jump.
	/// </summary>
	private float scrollDirection;

	private TextureMapPartsGroup windowMain;

	/// <summary>
	/// Non-null only after InitializeWindow, so Update uses it as the sign that the progress window
	/// exists.
	/// </summary>
	private FigureSet2 figureLoaded;

	private TextureMapPartsGroup windowCharacter;

	private TextureMapPartsGroup buttonLeft;

	private TextureMapPartsGroup buttonRight;

	private TextureMapPartsGroup[] pageIcon = new TextureMapPartsGroup[4];

	private FontLetterSet characterName;

	private FontLetterSet characterGameName;

	private FontLetterSet characterInstruction;

	private MaskSquare maskSquare;

	/// <summary>
	/// Resting position and size of the progress mask; Display shifts it left by (1 - loaded)
	/// widths.
	/// </summary>
	private Vector2 maskSquareHome;
	private Vector2 maskSquareSize;

	private SimpleDialogue simpleDialogue;

	/// <summary>
	/// Server asset list, mapping name to version.
	/// </summary>
	private Dictionary<string, int> assetList;

	/// <summary>
	/// Asset list saved by the last completed update, parsed the same way as assetList.
	/// </summary>
	private Dictionary<string, int> assetListOld;

	/// <summary>
	/// Entries that are new or newer than the saved list; they are downloaded with the progress
	/// window showing.
	/// </summary>
	private List<KeyValuePair<string, int>> assetUpdate;

	/// <summary>
	/// Entries whose version is not newer; they are loaded without the window.
	/// </summary>
	private List<KeyValuePair<string, int>> assetRetain;

	/// <summary>
	/// Decrypted server list text, saved only after every update has finished, so an interrupted
	/// run compares against the old list again.
	/// </summary>
	private string assetListTextUpdate;

	private void Awake()
	{
		Initialize(true);
	}

	private void Start()
	{
		;
	}

	private void Update()
	{
		// A true result skips this frame's state handling, post-processing and gallery input.
		if(ModePreProcess())
		{
			return;
		}

		switch(Mode)
		{
			case 0:
				// The ModeTimer == 0 block starts the work once; later frames in the same mode
				// only poll the completed and error flags.
				if(ModeTimer == 0f)
				{
					Loading.ForceOn();

					// The timestamp query makes each request URL distinct.
					string requestURI = ServerAPIController.AssetURL + "assetlist?time=" + DateTime.Now.ToString("yyyyMMddHHmmss");
					if(CommonController.DebugServer)
					{
						Debug.Log(requestURI);
					}
					WWWKit.WWWClient wwwClient = new WWWKit.WWWClient(this, requestURI);
					// The list diff is built before completed is set, so assetRetain and
					// assetUpdate are ready when mode 10 runs.
					wwwClient.OnDone = delegate(WWW www)
					{
						MakeAssetListUpdate(www.text);
						completed = true;
					};
					wwwClient.OnFail = delegate(WWW www)
					{
						error = true;
					};
					wwwClient.OnDisposed = delegate
					{
						error = true;
					};
					wwwClient.Timeout = 10f;
					// Flags are cleared before Request so a result from an earlier attempt cannot
					// be read as this one.
					completed = (error = false);
					wwwClient.Request();
				}
				if(error)
				{
					Mode++;
				}
				// Checked after error, so if both are set the success path wins.
				if(completed)
				{
					Mode = 10;
				}
				break;

			case 1:
				if(ModeTimer == 0f)
				{
					Loading.ForceReset();
					UserInterface.ResetPushed();
					SimpleDialogue.Type = 2;
					SimpleDialogue.Message = "ネットワーク状態が不安定です。\n接続状態を確認してください。";
					GameObject simpleDialogueObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
					simpleDialogue = simpleDialogueObject.GetComponent<SimpleDialogue>();
				}
				// Once the dialogue is destroyed the reference compares equal to null, and Mode--
				// retries the asset-list request.
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 10:
				if(ModeTimer == 0f)
				{
					if(CommonController.DebugServer)
					{
						Debug.Log("<<Retain>>");
					}
					Loading.ForceOn();
					// With nothing to retain, the flow goes straight to the update phase; break
					// leaves the switch before assetNumber is reset.
					if(assetRetain.Count == 0)
					{
						Mode = 20;
						break;
					}
					assetNumber = 0;
					Mode++;
				}
				break;

			case 11:
				// LoadFromCacheOrDownload needs Caching to be ready; this wait repeats for every
				// asset because mode 14 returns here.
				if(Caching.ready)
				{
					Mode++;
				}
				break;

			case 12:
				if(ModeTimer == 0f)
				{
					if(assetNumber == assetRetain.Count)
					{
						Mode = 20;
					}
					else
					{
						completed = (error = false);
						KeyValuePair<string, int> keyValuePair = assetRetain[assetNumber];
						// A bundle already held in AssetBundleList counts as done without a
						// download, which also keeps DownloadAndCache from adding the same key
						// twice.
						if(CommonController.AssetBundleList.ContainsKey(keyValuePair.Key))
						{
							completed = true;
						}
						else
						{
							StartCoroutine(DownloadAndCache(keyValuePair.Key, ServerAPIController.AssetURL + keyValuePair.Value + "/" + keyValuePair.Key, keyValuePair.Value));
						}
					}
				}
				if(error)
				{
					Mode++;
				}
				if(completed)
				{
					// Loading bgm006 sets SceneStartController.BgmReady.
					if(assetRetain[assetNumber].Key == "bgm006")
					{
						SceneStartController.BgmReady = true;
					}
					// Skips error mode 13 and goes to mode 14, which advances to the next asset.
					Mode += 2;
				}
				break;

			case 13:
				if(ModeTimer == 0f)
				{
					UserInterface.ResetPushed();
					SimpleDialogue.Type = 2;
					SimpleDialogue.Message = "ネットワーク状態が不安定です。\n接続状態を確認してください。";
					GameObject simpleDialogueObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
					simpleDialogue = simpleDialogueObject.GetComponent<SimpleDialogue>();
				}
				if(simpleDialogue == null)
				{
					// After the dialogue closes, mode 12 retries the same assetNumber.
					Mode--;
				}
				break;

			case 14:
				assetNumber++;
				completed = false;
				// Back to mode 11; for example, with 3 retained assets assetNumber goes 0, 1, 2,
				// and on reaching 3 mode 12 jumps to 20.
				Mode -= 3;
				break;

			case 20:
				if(ModeTimer == 0f)
				{
					if(CommonController.DebugServer)
					{
						Debug.Log("<<Update>>");
					}
					Loading.ForceReset();
					// With no updates the progress window is never built, so figureLoaded stays
					// null and Display, which divides by assetUpdate.Count, never runs.
					if(assetUpdate.Count == 0)
					{
						Mode = 30;
						break;
					}
					assetNumber = 0;
					InitializeWindow();
					SetEnabled(true);
					Open();
				}
				// Waits for the open animation tasks before any download begins.
				if(windowMain.CheckTaskCompleted())
				{
					Mode++;
				}
				break;

			case 21:
				if(Caching.ready)
				{
					UserInterface.ResetPushed();
					// Free space below 524288000 (500 × 1024 × 1024) shows the capacity dialogue;
					// closing it returns to mode 21 to check again.
					if(CommonController.GetAvailableDiskSize() < 524288000L)
					{
						Mode++;
					}
					else
					{
						Mode += 2;
					}
				}
				break;

			case 22:
				if(ModeTimer == 0f)
				{
					SimpleDialogue.Type = 2;
					SimpleDialogue.Message = "ゲームのインストールに\n必要な容量が不足しています。\n保存先の容量をお確かめのうえ\nインストールを続行してください。";
					GameObject simpleDialogueObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
					simpleDialogue = simpleDialogueObject.GetComponent<SimpleDialogue>();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 23:
				if(ModeTimer == 0f)
				{
					UserInterface.ResetPushed();
					if(assetNumber == assetUpdate.Count)
					{
						// All updates are done, so mode 26 closes the window and saves the list.
						Mode += 3;
					}
					else
					{
						completed = (error = false);
						KeyValuePair<string, int> keyValuePair = assetUpdate[assetNumber];
						if(CommonController.AssetBundleList.ContainsKey(keyValuePair.Key))
						{
							completed = true;
						}
						else
						{
							StartCoroutine(DownloadAndCache(keyValuePair.Key, ServerAPIController.AssetURL + keyValuePair.Value + "/" + keyValuePair.Key, keyValuePair.Value));
						}
					}
				}
				if(error)
				{
					Mode++;
				}
				if(completed)
				{
					if(assetUpdate[assetNumber].Key == "bgm006")
					{
						SceneStartController.BgmReady = true;
					}
					Mode += 2;
				}
				break;

			case 24:
				if(ModeTimer == 0f)
				{
					UserInterface.ResetPushed();
					SimpleDialogue.Type = 2;
					SimpleDialogue.Message = "ネットワーク状態が不安定です。\n接続状態を確認してください。";
					GameObject simpleDialogueObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
					simpleDialogue = simpleDialogueObject.GetComponent<SimpleDialogue>();
				}
				if(simpleDialogue == null)
				{
					Mode--;
				}
				break;

			case 25:
				assetNumber++;
				completed = false;
				// Back to mode 21, so the cache wait and the disk-space check repeat before every
				// update download.
				Mode -= 4;
				break;

			case 26:
				if(ModeTimer == 0f)
				{
					Close();
				}
				if(windowMain.CheckTaskCompleted())
				{
					// After this save, the next launch compares against the new list and treats
					// these versions as current.
					SaveAssetList(assetListTextUpdate);
					// Index 0 is the original page icon; only the duplicates made in
					// InitializeWindow are finished here.
					for(int i = 1; i < 4; i++)
					{
						pageIcon[i].FinishWithParts();
					}
					Mode = 30;
				}
				break;

			case 30:
				Loading.CharacterOff();
				Loading.ForceReset();
				Finish();
				break;
		}

		ModePostProcess();

		// Gallery paging runs only once the progress window exists.
		if(figureLoaded != null)
		{
			if(scrollTimer == 0)
			{
				// Presses are read only between scrolls, and both buttons stay unpushable until
				// the scroll ends.
				if(CheckPushed(5810))
				{
					buttonLeft.Pushable = (buttonRight.Pushable = 0);
					windowCharacter.AddTask(new float[]{ 20f, 0f, (float)scrollFrame, (float)changeFrame, 0f, 0f, scrollWidth, 0f });
					page--;
					// Wraps left, from page 0 to page 3.
					if(page < 0)
					{
						page = pageCount - 1;
					}
					scrollDirection = 1f;
					scrollTimer++;
				}
				if(CheckPushed(5820))
				{
					buttonLeft.Pushable = (buttonRight.Pushable = 0);
					windowCharacter.AddTask(new float[]{ 20f, 0f, (float)scrollFrame, (float)changeFrame, 0f, 0f, -scrollWidth, 0f });
					page++;
					if(page >= pageCount)
					{
						page = 0;
					}
					scrollDirection = -1f;
					scrollTimer++;
				}
			}
			else
			{

				scrollTimer++;
				// At changeFrame the window jumps back by scrollWidth against its travel and the
				// new character is drawn, so the content changes mid-slide.
				if(scrollTimer == changeFrame)
				{
					if(scrollDirection < 0f)
					{
						windowCharacter.AdjustTaskMovePosition(new Vector2(scrollWidth, 0f));
					}
					else
					{
						windowCharacter.AdjustTaskMovePosition(new Vector2(-scrollWidth, 0f));
					}
					UpdateCharacter();
				}
				// The scroll ends at frame 24, and pushes registered during it are discarded.
				if(scrollTimer == scrollFrame)
				{
					buttonLeft.Pushable = (buttonRight.Pushable = 1);
					ResetPushed();
					scrollTimer = 0;
				}
			}

			Display();
		}
	}

	private void Display()
	{
		// Example: 3 of 12 updates done gives 0.25, so the figure shows 25 and the mask x becomes
		// 0 + (0.25 - 1) × 4.92 = -3.69; it reaches home x when all are done.
		loaded = (float)assetNumber / (float)assetUpdate.Count;
		figureLoaded.Set((long)(loaded * 100f));
		maskSquare.Position.x = maskSquareHome.x + (loaded - 1f) * maskSquareSize.x;
	}

	/// <summary>
	/// Builds the progress window, character gallery, page icons, arrow buttons and progress mask
	/// once, at the start of the update phase.
	/// </summary>
	private void InitializeWindow()
	{
		InitializeMap("QQ");

		assetNumber = 0;
		page = 0;

		int divider = 6;
		characterList = new int[divider];
		for(int i = 0; i < divider; i++)
		{
			characterList[i] = i + 24;
		}
		// Swaps each slot with a random slot to shuffle the six indices.
		for(int i = 0; i < divider; i++)
		{
			int r = UnityEngine.Random.Range(0, divider);
			int s = characterList[r];
			characterList[r] = characterList[i];
			characterList[i] = s;
		}

		windowMain = MakePartsGroup("copyrights", "copyrights", "dl_txt");
		AddPartsGroup(windowMain, "loading_barbg", "loading_invader", 9);
		for(int i = 3; i <= 12; i++)
		{
			windowMain.PartsList[i].SetMaterial(3);
		}
		figureLoaded = AddFigureSet2(windowMain, 0, 100, 100, 32, "{0}%", true, GetPosition("dl_txt") + new Vector2(2f, 0f), UserInterfaceSortingOrderParts, 0);

		windowCharacter = MakePartsGroup("window06a", "window06a", "charaname_line");
		AddPartsGroup(windowCharacter, "work_title_text");
		AddPartsGroup(windowCharacter, "line");
		SetPosition("set_character", new Vector2(0f, 1.7f));
		SetScale("set_character", 0, new Vector2(0.7f, 0.7f));

		pageIcon[0] = MakePartsGroup("H_pagenation01", "H_pagenation01");
		// Icon i is placed at icon 0 plus i times the spacing between the two pagination parts.
		Vector2 distance = GetDistance("H_pagenation01", 0, "H_pagenation02", 0);
		for(int i = 1; i < pageCount; i++)
		{
			pageIcon[i] = DuplicatePartsGroup(pageIcon[0]);
			pageIcon[i].Position = pageIcon[0].Position + distance * i;
		}
		for(int i = 0; i < pageCount; i++)
		{
			SetPageIcon(i);

			pageIcon[i].Display();
			// Parenting to windowCharacter makes the icons move with the sliding window.
			pageIcon[i].ChangeParent(windowCharacter);
		}

		int n = characterList[page];
		ConfigPaddle cfg = CommonController.PaddleDefine[n];
		// Sprite path is cfg.Image in three digits plus a trailing 0; for example, Image 7 gives
		// Character/character0070.
		ChangePartsSprite("set_character", 0, string.Format("Character/character{0:000}{1:0}", cfg.Image, 0));

		ChangePartsSprite("character_rank", 0, "TextureParts/character_rank", cfg.Rank);
		characterName = AddFontLetterSet(windowCharacter, cfg.Name, new Vector2(-0.42f, 0.74f), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);
		characterGameName = AddFontLetterSet(windowCharacter, cfg.Instruction, new Vector2(-1.25f, 0.24f), new Vector2(0.9f, 0.9f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.44f, false, false, UserInterfaceSortingOrderParts, 0);
		characterInstruction = AddFontLetterSet(windowCharacter, cfg.Instruction2, new Vector2(-2.39f, -0.3f), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0.32999998f, false, false, UserInterfaceSortingOrderParts, 0);

		buttonLeft = MakePartsGroup("btn_ar_left", "btn_ar_left");
		buttonRight = MakePartsGroup("btn_ar_right", "btn_ar_right");

		GameObject maskSquareObject = (GameObject)Instantiate(Resources.Load("Prefab/MaskSquarePrefab"));
		maskSquare = maskSquareObject.GetComponent<MaskSquare>();
		maskSquareHome = new Vector2(0f, -3.87f);
		maskSquareSize = new Vector2(4.92f, 0.3f);
		maskSquare.Initialize(maskSquareHome, maskSquareSize, 0);

		CleanUp();
		Display();
	}

	/// <summary>
	/// Redraws the gallery for the current page; Update calls it at changeFrame of each scroll.
	/// </summary>
	private void UpdateCharacter()
	{
		int n = characterList[page];
		ConfigPaddle cfg = CommonController.PaddleDefine[n];
		ChangePartsSprite("set_character", 0, string.Format("Character/character{0:000}{1:0}", cfg.Image, 0));
		ChangePartsSprite("character_rank", 0, "TextureParts/character_rank", cfg.Rank);
		characterName.Change(cfg.Name);
		characterGameName.Change(cfg.Instruction);
		characterInstruction.Change(cfg.Instruction2);

		for(int i = 0; i < pageCount; i++)
		{
			SetPageIcon(i);
		}
	}

	public void SetPageIcon(int iconNumber)
	{
		// The current page gets the H_pagenation01 sprite and every other page gets
		// H_pagenation02.
		if(iconNumber == page)
		{
			pageIcon[iconNumber].ChangePartsSprite(0, "TextureMap/H_pagenation01");
		}
		else
		{
			pageIcon[iconNumber].ChangePartsSprite(0, "TextureMap/H_pagenation02");
		}
	}

	private void SetEnabled(bool enabled)
	{
		windowMain.Enabled = enabled;
		windowCharacter.Enabled = enabled;
		buttonLeft.Enabled = enabled;
		buttonRight.Enabled = enabled;
		for(int i = 0; i < pageCount; i++)
		{
			pageIcon[i].Enabled = enabled;
		}
	}

	private void Open()
	{
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenCenterWindow(windowCharacter);
		// Ids 5810 and 5820 are the ones Update checks with CheckPushed for left and right paging.
		AddTaskSetOpenLeftDecideButton(buttonLeft, 5810, 1, 1, 0);
		AddTaskSetOpenRightDecideButton(buttonRight, 5820, 1, 1, 0);
	}

	private void Close()
	{
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseCenterWindow(windowCharacter);
		AddTaskSetCloseLeftDecideButton(buttonLeft);
		AddTaskSetCloseRightDecideButton(buttonRight);
	}

	/// <summary>
	/// Reports through the shared error and completed flags instead of returning a result, so
	/// Update starts only one download at a time.
	/// </summary>
	private IEnumerator DownloadAndCache(string name, string URL, int version)
	{
		while(!Caching.ready)
		{
			yield return null;
		}
		// LoadFromCacheOrDownload reuses a cached bundle for this URL and version number or
		// downloads it.
		using(WWW www = WWW.LoadFromCacheOrDownload(URL, version))
		{
			if(CommonController.DebugServer)
			{
				Debug.Log(URL);
			}
			yield return www;
			if(www.error != null)
			{
				error = true;
			}
			else
			{
				AssetBundle assetBundle = www.assetBundle;
				completed = true;
				// Keeps the bundle across scene loads and registers it by name in AssetBundleList.
				DontDestroyOnLoad(assetBundle);
				CommonController.AssetBundleList.Add(name, assetBundle);
			}
		}
	}

	private string LoadAssetList()
	{
		string result = CommonController.LoadFile(Application.persistentDataPath, "AssetList");
		return result;
	}

	private void SaveAssetList(string text)
	{
		CommonController.SaveFile(Application.persistentDataPath, "AssetList", text);
	}

	/// <summary>
	/// Parses name,version lines. Blank lines are skipped, fields after the second are ignored, and
	/// a line without a comma gets version 0. int.Parse throws on a non-numeric version, and Add
	/// throws on a repeated name.
	/// </summary>
	private void AnalyzeAssetList(Dictionary<string, int> dictionary, string text)
	{
		string[] lines = text.Split(new char[]{ '\n' });
		foreach(string line in lines)
		{
			if(line == string.Empty)
			{
				continue;
			}
			int n = 0;
			string keyName = string.Empty;
			int valInt = 0;
			string[] keyValue = line.Split(new char[]{ ',' });
			foreach(string key in keyValue)
			{
				if(n == 0)
				{
					keyName = key;
				}
				else if(n == 1)
				{
					valInt = int.Parse(key);
				}
				else
				{
					break;
				}
				n++;
			}
			dictionary.Add(keyName, valInt);
		}
	}

	public void MakeAssetListUpdate(string text)
	{
		// The downloaded text is decrypted first; both parsing and the later save use the plain
		// text.
		text = Encoder.AesDecrypt(text, CommonController.FileIV);
		assetList = new Dictionary<string, int>();
		AnalyzeAssetList(assetList, text);
		assetListTextUpdate = text;

		text = LoadAssetList();
		assetListOld = new Dictionary<string, int>();
		AnalyzeAssetList(assetListOld, text);

		assetUpdate = new List<KeyValuePair<string, int>>();
		assetRetain = new List<KeyValuePair<string, int>>();
		foreach(KeyValuePair<string, int> keyValuePair in assetList)
		{
			bool update = false;
			// Missing from the saved list or a higher server version means update. For example,
			// server bgm001,3 against saved bgm001,2 is updated, while equal or lower versions are
			// retained. Names only in the saved list are ignored.
			if(!assetListOld.ContainsKey(keyValuePair.Key))
			{
				update = true;
			}
			else if(assetListOld[keyValuePair.Key] < keyValuePair.Value)
			{
				update = true;
			}
			if(update)
			{
				assetUpdate.Add(keyValuePair);
			}
			else
			{
				assetRetain.Add(keyValuePair);
			}
		}
	}
}
