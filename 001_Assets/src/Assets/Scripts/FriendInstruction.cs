/*
 * Shows the details of the friend in the static CurrentUser and lets the player send them EP.
 * Awake builds every icon and text from CurrentUser, so the field must be set before the prefab is
 * instantiated. Update steps through modes. Mode 0 opens the window, and mode 1 waits for close or
 * EP send. Mode 100 opens an EpSendConfirm prefab and waits until it is destroyed, then goes to
 * mode 101 if push id 2220 was recorded and back to mode 1 otherwise. Mode 101 shows EpSendResult
 * and returns to mode 1 when it is gone. Mode 999 closes the window and ends the parts.
 */
using UnityEngine;

/// <summary>
/// フレンドの詳細(プレイヤーマニュアルのフレンド版、EPを贈れる).
/// </summary>
public class FriendInstruction : UserInterface
{
	/// <summary>
	/// Awake reads this field directly. If it is null, calls such as Get_PaddleEquipped throw a
	/// NullReferenceException while the window is being built.
	/// </summary>
	public static InfoUser CurrentUser;

	private TextureMapPartsGroup black;
	private TextureMapPartsGroup windowMain;
	private UserIcon userIcon;
	private CharacterIcon characterIcon;
	private GradeIcon gradeIcon;
	private FontLetterSet messageLevel;
	private FontLetterSet messageName;
	private FontLetterSet messageInstruction0;
	private FontLetterSet messageCount0;
	private FontLetterSet messageInstruction1;
	private FontLetterSet messageCount1;
	private TextureMapPartsGroup buttonClose;
	private TextureMapPartsGroup buttonEpSend;
	private EpSend epSend;
	private EpSendConfirm epSendConfirm;
	private EpSendResult epSendResult;

	void Awake()
	{
		Initialize(true);

		InitializeMap("FFADJUST");

		black = MakePartsGroup("bg_black", "bg_black");
		windowMain = MakePartsGroup("window07b", "window07b");

		userIcon = AddUserIcon(windowMain, CurrentUser, GetPosition("pf_icon"), new Vector2(2.75f, 2.75f), UserInterfaceSortingOrderParts, 0);
		characterIcon = AddCharacterIcon(windowMain, CurrentUser.Get_PaddleEquipped(), GetPosition("character_icon"), new Vector2(1f, 1f), UserInterfaceSortingOrderParts + 2, 0);
		gradeIcon = AddGradeIcon(windowMain, CurrentUser, new Vector2(-0.85f, GetPosition("lv_text").y), new Vector2(1.3f, 1.3f), UserInterfaceSortingOrderParts + 2, 0);
		messageLevel = AddFontLetterSet(windowMain, "Lv. " + CurrentUser.Get_Level(), new Vector2(0f, GetPosition("lv_text").y), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, true, true, UserInterfaceSortingOrderParts, 0);
		messageName = AddFontLetterSet(windowMain, "\u00076" + CurrentUser.Get_Name(), new Vector2(0f, GetPosition("FF_username_txt").y), new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, true, true, UserInterfaceSortingOrderParts, 0);

		// 今週のハイスコアとステージ進行度
		messageInstruction0 = AddFontLetterSet(windowMain, "\u00076今週のハイスコア", new Vector2(-2.18f, GetPosition("FF01_text").y), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);
		// The format inserts group separators, so 1234567 reads as 1,234,567 under a culture that
		// uses commas.
		messageCount0 = AddFontLetterSet(windowMain, string.Format("\u00076{0:#,0}", CurrentUser.Get_RankingHighScore()), new Vector2(2.18f, GetPosition("FF01_text").y), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, true, UserInterfaceSortingOrderParts, 0);
		messageInstruction1 = AddFontLetterSet(windowMain, "ステージ進行度", new Vector2(-2.18f, GetPosition("FF02_text").y), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, UserInterfaceSortingOrderParts, 0);
		messageCount1 = AddFontLetterSet(windowMain, string.Format("{0:#,0}", CurrentUser.GetClearedRound()), new Vector2(2.18f, GetPosition("FF02_text").y), new Vector2(1f, 1f), new Color(1f, 1f, 1f, 1f), new Vector2(0f, 0f), 0f, false, true, true, UserInterfaceSortingOrderParts, 0);

		buttonClose = MakePartsGroup("close_btn", "close_btn");
		// Also hands back the EpSend through epSend. Mode 999 ends both this button's parts and
		// epSend explicitly.
		buttonEpSend = AddEpSendButton(windowMain, null, CurrentUser, GetPosition("epsend_icon"), GetHit("epsend_icon"), UserInterfaceSortingOrderParts, 0, out epSend);

		CleanUp();
	}

	void Update()
	{
		if (ModePreProcess() == true) return;

		switch (Mode)
		{
			case 0:
				if (ModeTimer == 0)
				{
					SetEnabled(true);
					Open();
				}
				if (windowMain.CheckTaskCompleted() == true) Mode++;
				break;

			case 1:
				if (ModeTimer == 0)
				{
					ResetPushed();
				}
				if (CheckPushed(UserInterfaceController.PushedIdFriendInstructionClose) == true) Mode = 999;
				if (CheckPushed(UserInterfaceController.PushedIdFriendInstructionEpSend) == true)
				{
					// The id is stored before mode 100 creates the confirm prefab, which gets no
					// other input.
					EpSendConfirm.CurrentUserId = CurrentUser.Get_UserId();
					Mode = 100;
				}
				break;

			case 100:
				if (ModeTimer == 0)
				{
					// Like CurrentUserId, these static fields must be in place before Instantiate
					// creates the confirm object.
					EpSendConfirm.Parent = this;
					EpSendConfirm.From = EpSendConfirm.FromFriendInstruction;
					GameObject gameObject = Instantiate(Resources.Load("Prefab/EpSendConfirmPrefab")) as GameObject;
					epSendConfirm = gameObject.GetComponent<EpSendConfirm>();
				}
				// This becomes true once the confirm object has been destroyed, because of Unity's
				// null comparison for destroyed objects.
				if (epSendConfirm == null)
				{
					Mode = CheckPushed(2220) ? 101 : 1;
				}
				break;

			case 101:
				if (ModeTimer == 0)
				{
					GameObject gameObject = Instantiate(Resources.Load("Prefab/EpSendResultPrefab")) as GameObject;
					epSendResult = gameObject.GetComponent<EpSendResult>();
				}
				// When the result window is gone, control returns to standby, not to closing.
				if (epSendResult == null) Mode = 1;
				break;

			case 999:
				if (ModeTimer == 0)
				{
					Close();
				}
				if (windowMain.CheckTaskCompleted() == true)
				{
					// These run only after the close animation has completed.
					buttonEpSend.FinishWithParts();
					epSend.Finish();
					Finish();
				}
				break;
		}

		ModePostProcess();
	}

	private void SetEnabled(bool enabled)
	{
		black.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		buttonEpSend.Enabled = enabled;
	}

	private void Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);

		AddTaskSetOpenCenterCancelButton(buttonClose, UserInterfaceController.PushedIdFriendInstructionClose);
		buttonEpSend.AddTask(new float[]{10,0,UserInterfaceController.PushedIdFriendInstructionEpSend,1,1,0,0,1});
	}

	private void Close()
	{
		windowMain.RestoreFosterParent();

		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);

		// Close queues no close task for buttonClose. The button is moved under windowMain
		// instead.
		buttonClose.ChangeParent(windowMain);
	}
}
