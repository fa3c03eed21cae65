/*
 * Asks whether to end the game, in a dialogue drawn above other interfaces. Update opens the
 * window in mode 0 and waits in mode 1 for either the close button (5910) or the end button
 * (5920). Both buttons lead to mode 999, which queues the close tasks and calls Finish once
 * windowMain has closed.
 */
using UnityEngine;

public class ExitConfirm : UserInterface
{
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup headLine;
	private TextureMapPartsGroup windowMain;
	private FontLetterSet windowMessage;
	private TextureMapPartsGroup buttonClose;
	private TextureMapPartsGroup buttonOk;

	private void Awake()
	{
		Initialize(true);
		// Sorting orders of 32000 for the dialogue and 32100 for its parts place it in front of
		// interfaces that use lower orders.
		UserInterfaceSortingOrder = 32000;
		UserInterfaceSortingOrderParts = 32100;

		InitializeMap("F");
		black = MakePartsGroup("bg_black", "bg_black");
		headLine = MakePartsGroup("title_base", "title_base");
		AddPartsGroup(headLine, "title_stopconf");
		windowMain = MakePartsGroup("window01a", "window01a");
		// The message is a font letter set attached to windowMain.
		windowMessage = AddFontLetterSet(windowMain, "ゲームを終了しますか？", new Vector2(0f, 0.16f), new Vector2(1.1f, 1.1f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0f, 0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);
		buttonClose = MakePartsGroup("btn_close", "btn_close");
		buttonOk = MakePartsGroup("btn_end", "btn_end");
		
		CleanUp();
	}

	private void Start () 
	{
	}
	
	private void Update ()
	{
		ModeOld = Mode;
		switch(Mode) {
			case 0:
				if(ModeTimer == 0f) {
					SetEnabled(true);
					Open();
				}
				if(windowMain.CheckTaskCompleted()) {
					Mode += 1;
				}
				break;
			case 1:
				// Pushes are cleared when mode 1 begins, so a press made before the window
				// finished opening is not counted.
				if(ModeTimer == 0f) {
					ResetPushed();
				}
				if(CheckPushed(5910)) {
					Mode = 999;
				}
				if(CheckPushed(5920)) {
					Mode = 999;
				}
				break;
			case 999:
				if(ModeTimer == 0f) {
					Close();
				}
				if(windowMain.CheckTaskCompleted()) {
					Finish();
				}
				break;
		}
		
		ModePostProcess();
	}

	private void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonOk.Enabled = enabled;
	}

	private void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenRightCancelButton(buttonClose, 5910, 1, 1, 0);
		AddTaskSetOpenCenterDecideButton(buttonOk, 5920, 1, 1, 0);
	}

	private void Close()
	{
		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseRightCancelButton(buttonClose);
		AddTaskSetCloseCenterDecideButton(buttonOk);
	}
}
