/*
 * Confirmation dialog for asking a friend for EP support, driven by a mode machine in Update. The
 * caller fills the static Parent, UnitNumber and CurrentUser fields, which modes 2 and 4 read.
 * After the open animation, the cancel button (5410) closes it. The request button (5420) sends a
 * mail-create request, tells Parent to mark the unit's button completed, then sends a templated
 * message to that user. Each server step has an error mode that shows an error dialogue and
 * retries the step once it closes; mode 999 closes and finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class OfferConfirm : UserInterface
{
	// 呼び出し側のデータ
	public static EnergyOffer Parent;
	public static int UnitNumber;
	public static InfoUser CurrentUser;

	// パーツ
	private TextureMapPartsGroup black;
	private TextureMapPartsGroup windowMain;
	private UserIcon userIcon;
	private FontLetterSet messageName;
	private FontLetterSet messageInstruction;
	private FigureSet2 itemCount;
	private TextureMapPartsGroup buttonOk;
	private TextureMapPartsGroup buttonClose;
	private SimpleDialogue simpleDialogue;

	private void Awake ()
	{
		// UserInterfaceの初期化
		Initialize (true);
		// マップ情報の初期化
		InitializeMap ("PP4");

		// PartsGroup作成
		black								= MakePartsGroup ("bg_black", "bg_black");
		windowMain							= MakePartsGroup ("window004", "window004");
		messageInstruction					= AddFontLetterSet (windowMain, "友だちにEP支援を依頼しますか？",
			GetPosition ("window004") + new Vector2 (0.0f, 0.6f), new Vector2 (1.1f, 1.1f),
			new Color (1f, 1f, 1f, 1f), new Vector2 (0f, 0f), 0f,
			true, true,
			UserInterfaceSortingOrderParts, 0);
		buttonOk							= MakePartsGroup ("btn_request", "btn_request");
		buttonClose							= MakePartsGroup ("close_btn", "close_btn");

		CleanUp ();
	}

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (ModePreProcess ()) {
			return;
		}

		switch (Mode) {
		case 0:
			if (ModeTimer == 0) {
				SetEnabled (true);
				Open ();
			}
			if (windowMain.CheckTaskCompleted ()) {
				Mode++;
			}
			break;

		case 1:
			if (UserInterface.CheckPushed (5410)) {
				Mode = 999;
			}
			if (UserInterface.CheckPushed (5420)) {
				Mode++;
			}
			break;

		case 2:
			// The ModeTimer 0 check sends the request once per entry; returning from mode 3
			// re-enters at 0 and so sends it again.
			if (ModeTimer == 0) {
				Loading.ForceOn ();
				ServerAPIController.MailCreateData (CurrentUser.Get_UserId (), Mail.SendKindRequestEp, 0, 0);
			}
			if (ServerAPIController.Completed) {
				ServerAPIController.PostMailCreateData ();
				ServerAPIController.ResetEpRequestWait (CurrentUser.Get_UserId ());

				// 呼び出し側で表示物を消す
				Parent.SetButtonCompleted (UnitNumber);

				// Jumps by two to mode 4, skipping the mail error mode 3.
				Mode += 2;
			}
			if (ServerAPIController.Error || ServerAPIController.TimeOut) {
				Mode++;
			}
			break;

		case 3:
			if (ModeTimer == 0) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue ();
			}
			// The dialogue reference compares equal to null once it is destroyed, which is the
			// signal to go back and retry.
			if (simpleDialogue == null) {
				Mode--;
			}
			break;

		case 4:
			if (ModeTimer == 0) {
				Loading.ForceOn ();
				// The message goes to a single recipient, the current user's id, with the
				// template's placeholders filled from substitution.
				List<string> pids = new List<string> ();
				pids.Add (CurrentUser.Get_LineMid ());
				Dictionary<string, string> substitution = new Dictionary<string, string> ();
				substitution.Add ("title", "LINE アルカノイドvsインベーダー");
				substitution.Add ("owner", Preferences.InfoPlayer.Get_Name ());
				substitution.Add ("EP", "EP");
				ServerAPIController.LineSendMessage (pids, "eprequest_LGAKI_jp", substitution);
			}
			if (ServerAPIController.Completed) {
				ServerAPIController.PostLineSendMessage ();
				Mode = 999;
			}
			if (ServerAPIController.Error || ServerAPIController.TimeOut) {
				Mode++;
			}
			break;
			
		case 5:
			if (ModeTimer == 0) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue ();
			}
			if (simpleDialogue == null) {
				Mode--;
			}
			break;

		case 999:
			if (ModeTimer == 0) {
				// Clears the loading indicator forced on in modes 2 and 4; this also runs when the
				// user cancels before any request.
				Loading.ForceReset ();
				Close ();
			}
			if (windowMain.CheckTaskCompleted ()) {
				Finish ();
			}
			break;
		}

		ModePostProcess ();
	}

	// 個別PartsGroupの起動スイッチ
	private void SetEnabled (bool enabled)
	{
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonOk.Enabled = enabled;
	}

	// GoogleSpreadSheetにてParts編集
	private void Open ()
	{
		AddTaskSetOpenFade (black);
		AddTaskSetOpenCenterWindow (windowMain);
		AddTaskSetOpenCenterCancelButton (buttonClose, 5410, 1, 1, 0);
		AddTaskSetOpenCenterDecideButton (buttonOk, 5420, 1, 1, 0);
	}

	private void Close () {
		AddTaskSetCloseFade (black);
		AddTaskSetCloseCenterWindow (windowMain);
		// The buttons get no close task of their own; reparenting them under windowMain lets the
		// window's close carry them along.
		buttonClose.ChangeParent (windowMain);
		buttonOk.ChangeParent (windowMain);
	}
}
