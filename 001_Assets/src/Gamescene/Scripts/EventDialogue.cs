/*
 * Shows an event page with a downloaded banner, a native web view placed over the html_area01
 * region, and an optional toggle for the event-off preference. Awake builds the part groups and
 * records the web view area. Update then runs a mode machine: it loads the banner (showing a retry
 * dialogue on failure), opens the window, waits for a close or toggle press, then closes and
 * finishes. URL, Banner and EventOffEnable are static and are read by Awake and Update, so they
 * must be set before this object is created.
 */
using UnityEngine;

public class EventDialogue : UserInterface
{
	public static string URL;
	public static string Banner;

	public static bool EventOffEnable;



	enum TagName
	{
		/// <summary>
		/// These tags are given to the button open tasks and matched by CheckPushed in mode 3.
		/// </summary>
		closeButton = 6710,
		eventOffButton = 6720,
	};



	TextureMapPartsGroup black;
	TextureMapPartsGroup headLine;
	TextureMapPartsGroup windowMain;
	TextureMapPartsGroup buttonClose;
	TextureMapPartsGroup buttonEventOff;
	WebView webView;
	Vector2 webViewPosition;
	/// <summary>
	/// Captured in Awake; the web view is placed here once the window has opened.
	/// </summary>
	Vector2 webViewHit;

	/// <summary>
	/// Set by the download callbacks and polled by mode 0 each frame.
	/// </summary>
	bool completed;
	bool error;
	Sprite sprite;

	SimpleDialogue simpleDialogue;






	void Awake()
	{
		Initialize(true);
		InitializeMap("B");



		black		=	MakePartsGroup("bg_black", "bg_black");

		headLine	=	MakePartsGroup("title_base", "title_base");
		AddPartsGroup(headLine, "title_event");

		windowMain	=	MakePartsGroup("window03", "window03");
		AddPartsGroup(windowMain, "banner_dummy");
		AddPartsGroup(windowMain, "line");

		buttonClose	=	MakePartsGroup("btn_close", "btn_close");





		// The toggle is only built when EventOffEnable is set, and SetEnabled, Open and mode 3
		// check the same flag before touching buttonEventOff.
		if(EventOffEnable == true)
		{
			AddPartsGroup(windowMain, "eventconf_text");

			buttonEventOff	=	MakePartsGroup("btn_eventconf_off", "btn_eventconf_off");
			buttonEventOff.ChangeParent(windowMain);

			SetEventOffTexture();
		}



		webViewPosition	=	GetPosition("html_area01");
		webViewHit	=	GetHit("html_area01");



		CleanUp();
	}
	
	
	
	
	
	
	
	
	
	void Start()
	{
	}
	
	void Update()
	{
		// In the editor no web view is created, so this is skipped; on a device during mode 3, the
		// view is shown only while CheckActiveLayer reports this dialogue.
		if(CommonController.RunningOnEditor == false && Mode == 3) { webView.SetVisibility(UserInterfaceController.CheckActiveLayer(this)); }

		if(ModePreProcess() == true) return;



		switch(Mode)
		{
		// Mode 0 starts the request on its first frame and then polls: failure goes to mode 1, and
		// success skips ahead to mode 2.
		case 0:
			if(ModeTimer == 0)
			{
				Loading.ForceOn();



				// 画像サーバへ問い合わせ
				WWWKit.WWWClient client = new WWWKit.WWWClient(this, EventDialogue.Banner);

				client.OnDone = (WWW www) =>
				{
					completed = true;

					// Takes a fixed 526 by 140 region of the downloaded texture, with a centred
					// pivot.
					sprite = Sprite.Create(www.texture, new Rect(0, 0, 526.0f, 140.0f), new Vector2(0.5f, 0.5f));
				};

				client.OnFail = (WWW www) =>
				{
					error = true;
				};

				client.OnDisposed = () =>
				{
					error = true;
				};

				client.Timeout = 10.0f;		// タイムアウトを 10秒 に
				// Clearing the flags before each request keeps an earlier attempt's result from
				// carrying into a retry.
				completed = error = false;
				client.Request();
			}
			
			if(error == true)
			{
				Loading.ForceReset();

				Mode++;
			}
			
			if(completed == true)
			{
				Loading.ForceReset();

				ChangePartsSprite("banner_dummy", 0, sprite);

				Mode += 2;
			}
			break;

		// Mode 1 shows the retry message and, once that dialogue object is gone, returns to mode 0
		// to request the banner again.
		case 1:
			if(ModeTimer == 0)
			{
				ResetPushed();



				SimpleDialogue.Type = SimpleDialogue.TypeRetry;
				SimpleDialogue.Message = "ネットワーク状態が不安定です。\n接続状態を確認してください。";

				GameObject dialogue = (GameObject)Instantiate(Resources.Load("Prefab/SimpleDialoguePrefab"));
				simpleDialogue = dialogue.GetComponent<SimpleDialogue>();

			}

			if(simpleDialogue == null)
			{
				Mode--;
			}
			break;

		// Mode 2 enables and animates the parts, and creates the web view only after the window's
		// open task completes.
		case 2:
			if(ModeTimer == 0)
			{
				SetEnabled(true);

				Open();
			}
			
			if(windowMain.CheckTaskCompleted() == true)
			{
				if(CommonController.RunningOnEditor == false)
				{
					GameObject webViewPrefab = (GameObject)Instantiate(Resources.Load("Prefab/WebViewPrefab"));
					webView = webViewPrefab.GetComponent<WebView>();
					webView.Initialize(URL, webViewPosition, webViewHit, false);
				}

				Mode++;
			}
			break;

		case 3:
			if(UserInterface.CheckPushed((int)TagName.closeButton) == true)
			{
				Mode = 999;
			}

			if(EventOffEnable == true && UserInterface.CheckPushed((int)TagName.eventOffButton) == true)
			{
				// Each press flips the stored preference, redraws the toggle and clears the press
				// so it is not read again.
				if(Preferences.CheckEventOff() == true)
				{
					Preferences.ResetEventOff();
				}
				else
				{
					Preferences.SetEventOff();
				}

				SetEventOffTexture();
				ResetPushed();
			}
			break;

		// Mode 999 removes the web view, runs the closing animations, and calls Finish once the
		// window's close task has completed.
		case 999:
			if(ModeTimer == 0)
			{
				if(CommonController.RunningOnEditor == false)
				{
					webView.SetVisibility(false);
					Destroy(webView.gameObject);
				}

				Close();
			}
			
			if(windowMain.CheckTaskCompleted() == true)
			{
				Finish();	
			}
			break;
		}
		
		
		
		ModePostProcess();
	}
	


	void SetEventOffTexture()
	{
		// The "on" texture is shown while the preference is set.
		if(Preferences.CheckEventOff() == true)
		{
			ChangePartsSprite("btn_eventconf_off", 0, "TextureMap/btn_eventconf_on");
		}
		else
		{
			ChangePartsSprite("btn_eventconf_off", 0, "TextureMap/btn_eventconf_off");
		}
	}
	
	
	void SetEnabled(bool enabled)
	{
		black.Enabled			=	enabled;
		headLine.Enabled		=	enabled;
		windowMain.Enabled		=	enabled;

		buttonClose.Enabled		=	enabled;

		if(EventOffEnable == true)	buttonEventOff.Enabled	=	enabled;
	}
	
	void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);

		AddTaskSetOpenRightCancelButton(buttonClose, (int)TagName.closeButton, 1, 1, 0);

		if(EventOffEnable == true)
		{
			AddTaskSetOpenCenterDecideButtonDirect(buttonEventOff, (int)TagName.eventOffButton, 1, 1, 0);
		}
	}
	
	void Close()
	{
		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
	    AddTaskSetCloseCenterWindow(windowMain);

		AddTaskSetCloseRightCancelButton(buttonClose);
	}
}
