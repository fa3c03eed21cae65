/*
 * Shows the login bonus window for the current day. Awake picks the reward from config entry 101
 * by cycling DayCount through its lists, then builds the parts: background, title, main window
 * with item icon, message and count text, a close button, and a rotating effect over the icon.
 * Update runs a small mode machine. Mode 0 enables the parts, starts the effect and queues the
 * open tasks, then moves on when the main window's tasks finish. Mode 1 waits for the close
 * button, and mode 999 queues the close tasks and calls Finish once the main window is done.
 * DayCount is static and must be set before this component awakes.
 */
using UnityEngine;

/// <summary>
/// ログインボーナス
/// </summary>
public class LoginBonus : UserInterface {

	// ================================================================================
	// Define
	// ================================================================================

	// ================================================================================
	// Member
	// ================================================================================

	/// <summary>
	/// 何日目か？
	/// </summary>
	public static int DayCount;

	/// <summary>
	/// Fixed once in Awake from the day's config entry and used only for the icon and the count
	/// text.
	/// </summary>
	int itemKind;
	int itemCount;

	// UI
	TextureMapPartsGroup black;
	TextureMapPartsGroup headLine;
	TextureMapPartsGroup windowMain;
	FontLetterSet windowMessage;
	FontLetterSet countMessage;
	TextureMapPartsGroup buttonClose;
	TextureMapPartsGroup effect;

	// ================================================================================
	// Mono
	// ================================================================================

	void Awake () {

		Initialize(false);	// ゲーム中以外

		// テクスチャマップ
		InitializeMap("C2L");

		ConfigLoginBonus configLoginBonus = CommonController.LoginBonusDefine[101];
		int length = configLoginBonus.Kind.Count;
		// DayCount counts from 1 and wraps around the reward list: with 7 entries, day 8 gives (8
		// - 1) % 7 = 0, the first reward again. It must be 1 or more, because the C# remainder
		// keeps the sign and 0 would give a negative index.
		int index = ((DayCount - 1) % length);
		// Kind and Count are parallel lists read at the same index, so Count needs at least as
		// many entries as Kind.
		itemKind = configLoginBonus.Kind[index];
		itemCount = configLoginBonus.Count[index];

		// 背景。
		black = MakePartsGroup("bg_black", "bg_black");

		// タイトルウインドウ。
		headLine = MakePartsGroup("title_base", "title_base");
		AddPartsGroup(headLine, "title_loginbonus");

		// 選択ウインドウ。
		windowMain = MakePartsGroup("window01a", "window01a");

		// アイコン。
		AddPartsGroup(windowMain, "icon_L");
		string textureName;
		int x;
		float expansion;
		// Looks up the sprite for the item kind; the returned name and x value are what the icon
		// sprite is set from on the next line.
		CommonController.GetItemTexture(itemKind, 2, out textureName, out x, out expansion);
		ChangePartsSprite("icon_L", 0, "TextureParts/" + textureName, x);

		// 数テクスチャ。
		AddPartsGroup(windowMain, "item_num_bg");
		AddPartsGroup(windowMain, "line");

		// 説明メッセージ。
		windowMessage = AddFontLetterSet(windowMain, "ログインボーナス" + DayCount + "日め！\n報酬はメッセージボックスにお送りします。"
			, GetPosition("C2_txt") + new Vector2(0.0f, 0.0f), new Vector2(0.9f, 0.9f), new Color(1.0f, 1.0f, 1.0f, 1.0f)
			, Vector2.zero, 0.352f, true, true, UserInterfaceSortingOrderParts);

		// 個数。
		countMessage = AddFontLetterSet(windowMain, "× " + itemCount
			, GetPosition("item_num_bg"), new Vector2(1.1f, 1.1f), new Color(1.0f, 1.0f, 1.0f, 1.0f), Vector2.zero, 0.0f, true, true, UserInterfaceSortingOrderParts);

		// 閉じるボタン。
		buttonClose = MakePartsGroup("btn_close", "btn_close");

		// Placed over the icon with alpha 0, so it stays invisible until the task sequence started
		// in mode 0 drives its movement and transparency.
		effect = MakePartsGroup("rotationffects", "rotationffects");
		ChangePartsSprite("rotationffects", 0, "TextureMap/turneffect");
		effect.Position = GetPosition("icon_L");
		effect.SetColor(new Color(1.0f,1.0f,1.0f,0.0f));

		// フレームを消化する前にデータ更新。
		CleanUp();
	}

	void Start () {
	}

	void Update () {

		// 共通前処理。
		if (ModePreProcess()) {
			return;
		}

		// ウインドウモード。
		switch (Mode)
		{
		case 0:
			// ModeTimer is 0 only on the first frame of a mode, so enabling, opening and starting
			// the effect happen once.
			if (ModeTimer == 0) {
				SetEnabled(true);
				LevelUpEffect(effect);		// エフェクト出現処理
				Open();
			}
			// Only the main window's tasks gate the step to mode 1; the other groups' open tasks
			// are not waited on.
			if (windowMain.CheckTaskCompleted()) {
				Mode++;
			}
			break;

		case 1:
			// The push id checked here is the one registered on the close button in Open.
			if (UserInterface.CheckPushed(UserInterfaceController.PushedIdLoginBonusClose)) {
				Mode = 999;
			}
			break;

		case 999:
			// Close tasks are queued once on entering this mode; Finish follows only after the
			// main window's close tasks complete.
			if (ModeTimer == 0) {
				Close();
			}
			if (windowMain.CheckTaskCompleted()) {
				Finish();
			}
			break;
		}

		// 共通後処理。
		ModePostProcess();
	}

	// ================================================================================
	// 内部
	// ================================================================================

	void SetEnabled(bool enabled) {
		black.Enabled = enabled;
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		effect.Enabled = true;
	}

	void Open() {
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);
		// Registers the button under the push id that mode 1 of Update polls.
		AddTaskSetOpenRightCancelButton(buttonClose, UserInterfaceController.PushedIdLoginBonusClose, 1, 1, 0);
	}
	
	void Close() {
		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseRightCancelButton(buttonClose);
	}

	/// <summary>
	/// 表示が切り替わったときのエフェクト
	/// </summary>
	void LevelUpEffect(TextureMapPartsGroup group) {

		// ５段階
		group.InitializeTask();

		// 表示
		group.AddTask(new float[] {
			30,		// 時間
			0,	// x
			30,	// y
			2,	// 制御方法
			
			0,	// 回転率
			0,	// 回転率
			
			1,	// 拡大率エフェクト用
			1,	// 拡大率エフェクト用
		});

		// 停止_
		group.AddTask(new float[] {
			50,		// 時間
			0,	// x
			10,	// y
			0,	// 制御方法
			
			1,	// 回転率
			1,	// 回転率
			
			1,	// 拡大率エフェクト用
			0,	// 拡大率エフェクト用
			
			1,	// 透過率x
			1,	// 透過率y
			1,	// 透過率z
			1,	// 透過率w
		});

		// 吹っ飛ばす
		group.AddTask(new float[] {
			30,	// 時間
			-30,	// x
			30,	// y
			2,	// 制御方法
			
			1,	// 回転率
			1,	// 回転率
			
			0,	// 拡大率エフェクト用
			0,	// 拡大率エフェクト用
		});
		
		// FADE
		group.AddTask(new float[] {
			50,		// 時間
			-30,	// x
			10,	// y
			0,	// 制御方法
			
			1,	// 回転率
			1,	// 回転率
			
			1,	// 拡大率エフェクト用
			1,	// 拡大率エフェクト用
			
			1,	// 透過率x
			1,	// 透過率y
			1,	// 透過率z
			0,	// 透過率w
		});

		// 待機
		group.AddTask(new float[] {
			41,		// 時間
			0,	// x
			60,	// y
			0,	// 制御方法
			
			-2,	// 回転率
			1,	// 回転率
			
			1,	// 拡大率エフェクト用
		});

	}
}
