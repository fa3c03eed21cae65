/*
 * Shows an event dialogue: it downloads a banner image, opens a window with a web page in it, and
 * offers a close button, a shop button and an optional event-off toggle. Callers set the static
 * URL, Banner, Type and EventOffEnable before the object wakes, because Awake, Open and Update
 * read them. Update runs a mode machine. Mode 0 downloads the banner, 1 shows a network error and
 * retries, 2 opens the window and creates the web view, 3 waits for buttons, the 800-range modes
 * host a shop over the dialogue, and 999 closes and finishes. The button IDs given in Open are the
 * ones polled with CheckPushed.
 */
using UnityEngine;
using System.IO;

public class EventDialogueShop : UserInterface
{
	/// <summary>
	/// Page loaded into the web view once the window has finished opening; read in mode 2.
	/// </summary>
	public static string URL;
	/// <summary>
	/// Address of the banner image fetched in mode 0.
	/// </summary>
	public static string Banner;
	/// <summary>
	/// Picks the shop opened by the shop button through Mode = 800 + (Type - 1) * 10, so 1 gives
	/// 800, 2 gives 810 and 3 gives 820.
	/// </summary>
	public static int Type;
	/// <summary>
	/// When true, Awake builds the event-off button and its text. Every later use of buttonEventOff
	/// is guarded by this flag, since the field stays null otherwise.
	/// </summary>
	public static bool EventOffEnable;
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup headLine;
	private TextureMapPartsGroup windowMain;
	private TextureMapPartsGroup buttonClose;
	private TextureMapPartsGroup buttonEventOff;
	private TextureMapPartsGroup buttonShop;
	private WebView webView;
	private CrystalShop crystalShop;
	private MedalShop medalShop;
	private EnergyShop energyShop;
	/// <summary>
	/// Position and hit area of "html_area02", cached in Awake and passed to WebView.Initialize.
	/// </summary>
	private Vector2 webViewPosition;
	private Vector2 webViewHit;
	/// <summary>
	/// Set by the download callbacks and polled in mode 0.
	/// </summary>
	private bool completed;
	private bool error;
	private Sprite sprite;
	private SimpleDialogue simpleDialogue;

 	private void Awake()
	{
		Initialize(true);

		InitializeMap("B2");
		black = MakePartsGroup("bg_black", "bg_black");
		headLine = MakePartsGroup("title_base", "title_base");
		AddPartsGroup(headLine, "title_event");
		windowMain = MakePartsGroup("window03", "window03");
		AddPartsGroup(windowMain, "banner_dummy");
		AddPartsGroup(windowMain, "line");
		buttonClose = MakePartsGroup("btn_close", "btn_close");
		if(EventOffEnable) {
			AddPartsGroup(windowMain, "eventconf_text");
			buttonEventOff = MakePartsGroup("btn_eventconf_off", "btn_eventconf_off");
			buttonEventOff.ChangeParent(windowMain);
			SetEventOffTexture();
		}
		buttonShop = MakePartsGroup("btn_shop", "btn_shop");
		webViewPosition = GetPosition("html_area02");
		webViewHit = GetHit("html_area02");
		
		CleanUp();
	}

	private void Start () 
	{
	}
	
	private void Update ()
	{
		// Runs before ModePreProcess so that, while mode 3 is idle, the page is hidden whenever
		// another layer is active. It is skipped in the editor, where no web view is created.
		if(!CommonController.RunningOnEditor && Mode == 3) {
			webView.SetVisibility(UserInterfaceController.CheckActiveLayer(this));
		}
		if(ModePreProcess()) {
			return;
		}
		
		switch(Mode) {
			case 0:
				if(ModeTimer == 0f) {
					Loading.ForceOn();
					WWWKit.WWWClient client = new WWWKit.WWWClient(this, Banner);

					// 通信完了したときの動作
					client.OnDone = delegate(WWW www) {
						// ダウンロードしたテクスチャはResources.Loadの代わりにwww.textureから取得できる
						completed = true;
						// Sprite.Create needs the texture to be at least 526 x 140 pixels; the
						// sprite replaces the "banner_dummy" part once mode 0 sees completed.
						sprite = Sprite.Create(www.texture, new Rect(0f, 0f, 526f, 140f), new Vector2(0.5f, 0.5f));
					};
					
					// 通信失敗したときの動作
					client.OnFail = delegate(WWW www) {
						error = true;
					};
					
					// タイムアウト後の動作
					client.OnDisposed = delegate() {
						error = true;
					};

					// タイムアウト時間
					client.Timeout = 10f;
					
					// Cleared right before the request so that a retry after the error dialogue
					// does not see flags left by the previous attempt.
					completed = error = false;
					client.Request();
				}
				// An error goes to mode 1, while success uses Mode += 2 to skip the error mode and
				// go straight to mode 2.
				if(error) {
					Loading.ForceReset();
					Mode ++;
				}
				if(completed) {
					Loading.ForceReset();
					ChangePartsSprite("banner_dummy", 0, sprite);
					Mode += 2;
				}
				break;
			case 1:
				if(ModeTimer == 0f) {
					ResetPushed();
					SimpleDialogue.Type = 2;
					SimpleDialogue.Message = "ネットワーク状態が不安定です。\n接続状態を確認してください。";
					GameObject gameObject03 = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
					simpleDialogue = gameObject03.GetComponent<SimpleDialogue>();
				}
				// Once the error dialogue has been destroyed, going back to mode 0 issues a fresh
				// request, so failures keep retrying until one succeeds.
				if(simpleDialogue == null) {
					Mode -= 1;
				}
				break;
			case 2:
				if(ModeTimer == 0f) {
					SetEnabled(true);
					Open();
				}
				// The web view is created only after the window's open task completes, at the
				// cached html_area02 rectangle.
				if(windowMain.CheckTaskCompleted()) {
					if(!CommonController.RunningOnEditor) {
						GameObject gameObject00 = (GameObject)Instantiate(Resources.Load("Prefab/WebViewPrefab"));
						webView = gameObject00.GetComponent<WebView>();
						webView.Initialize(URL, webViewPosition, webViewHit, false);
					}
					Mode ++;
				}
				break;
			case 3:
				if(ModeTimer == 0f) {
					ResetPushed();
				}
				if(CheckPushed(6810)) {
					Mode = 999;
				}
				if(CheckPushed(6830)) {
					Mode = 800 + (Type - 1) * 10;
				}
				// Each press flips the event-off preference and swaps the button sprite through
				// SetEventOffTexture; ResetPushed clears the press so it is handled only once.
				if(EventOffEnable && CheckPushed(6820)) {
					if(Preferences.CheckEventOff()) {
						Preferences.ResetEventOff();
					} else {
						Preferences.SetEventOff();
					}
					SetEventOffTexture();
					ResetPushed();
				}
				break;
			// Each shop mode hides the web view, spawns its shop prefab once and waits for the
			// shop object to be destroyed before reading the pushed IDs. When a shop sends control
			// back to mode 3, the page is shown again by the visibility check at the top of
			// Update.
			case 800:
				if(ModeTimer == 0f) {
					webView.SetVisibility(false);
					GameObject gameObject12 = (GameObject)Instantiate(Resources.Load("Prefab/CrystalShopPrefab"));
					crystalShop = gameObject12.GetComponent<CrystalShop>();
				}
				if(crystalShop == null) {
					if(CheckPushed(3710)) {
						Mode = 3;
					}
					if(CheckPushed(3810)) {
						Mode = 3;
					}
				}
				break;
			case 810:
				if(ModeTimer == 0f) {
					webView.SetVisibility(false);
					GameObject gameObject10 = (GameObject)Instantiate(Resources.Load("Prefab/MedalShopPrefab"));
					medalShop = gameObject10.GetComponent<MedalShop>();
				}
				if(medalShop == null) {
					if(CheckPushed(3910)) {
						Mode = 3;
					}
					if(CheckPushed(4110)) {
						Mode = 3;
					}
					if(CheckPushed(3420)) {
						// From the medal shop, ID 3420 leads to mode 811, a crystal shop whose
						// exit buttons step back to 810 and so reopen the medal shop.
						Mode += 1;
					}
				}
				break;
			case 811:
				if(ModeTimer == 0f) {
					webView.SetVisibility(false);
					GameObject gameObject13 = (GameObject)Instantiate(Resources.Load("Prefab/CrystalShopPrefab"));
					crystalShop = gameObject13.GetComponent<CrystalShop>();
				}
				if(crystalShop == null) {
					if(CheckPushed(3710)) {
						Mode -= 1;
					}
					if(CheckPushed(3810)) {
						Mode -= 1;
					}
				}
				break;
			case 820:
				if(ModeTimer == 0f) {
					webView.SetVisibility(false);
					GameObject gameObject11 = (GameObject)Instantiate(Resources.Load("Prefab/EnergyShopPrefab"));
					energyShop = gameObject11.GetComponent<EnergyShop>();
				}
				if(energyShop == null) {
					if(CheckPushed(4210)) {
						Mode = 3;
					}
					if(CheckPushed(4310)) {
						Mode = 3;
					}
					// The energy shop uses the same chain: 3420 leads to 821, and its exits return
					// to 820.
					if(CheckPushed(3420)) {
						Mode += 1;
					}
				}
				break;
			case 821:
				if(ModeTimer == 0f) {
					webView.SetVisibility(false);
					GameObject gameObject14 = (GameObject)Instantiate(Resources.Load("Prefab/CrystalShopPrefab"));
					crystalShop = gameObject14.GetComponent<CrystalShop>();
				}
				if(crystalShop == null) {
					if(CheckPushed(3710)) {
						Mode -= 1;
					}
					if(CheckPushed(3810)) {
						Mode -= 1;
					}
				}
				break;
			case 999:
				// The web view is hidden and destroyed before the close tasks start, and Finish
				// waits until windowMain's close task completes.
				if(ModeTimer == 0f) {
					if(!CommonController.RunningOnEditor) {
						webView.SetVisibility(false);
						Destroy(webView.gameObject);
					}
					Close();
				}
				if(windowMain.CheckTaskCompleted()) {
					Finish();
				}
				break;
		}
		
		ModePostProcess();
	}
	
	/// <summary>
	/// Shows the "btn_eventconf_on" texture while the event-off preference is set and
	/// "btn_eventconf_off" otherwise. It is called from Awake and after each toggle.
	/// </summary>
	private void SetEventOffTexture()
	{
		if(Preferences.CheckEventOff()) {
			ChangePartsSprite("btn_eventconf_off", 0, "TextureMap/btn_eventconf_on");
		} else {
			ChangePartsSprite("btn_eventconf_off", 0, "TextureMap/btn_eventconf_off");
		}
	}

	private void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		if(EventOffEnable) {
			buttonEventOff.Enabled = enabled;
		}
		buttonShop.Enabled = enabled;
	}

	private void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenRightCancelButton(buttonClose, 6810, 1, 1, 0);
		if(EventOffEnable) {
			AddTaskSetOpenCenterDecideButtonDirect(buttonEventOff, 6820, 1, 1, 0);
		}
		AddTaskSetOpenCenterDecideButton(buttonShop, 6830, 1, 1, 0);
	}

	private void Close()
	{
		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseRightCancelButton(buttonClose);
		// buttonShop gets no close task of its own; it is reparented under windowMain, as
		// buttonEventOff was in Awake.
		buttonShop.ChangeParent(windowMain);
	}
}
