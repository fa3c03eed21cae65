/*
 * Awake builds a black backdrop, a window with a fixed message, and an OK button, then hides them
 * with CleanUp. Update steps a Mode machine. Mode 0 enables the parts and opens them on its first
 * frame, then waits for the window's open task. Mode 1 waits for the OK push, starts closing and
 * jumps to 999. Mode 999 waits for the close and calls Finish. Close re-parents the button to the
 * window so that it leaves together with it.
 */
using UnityEngine;

// 公開中の最後のラウンドをクリアしたときのお知らせ
public class EndOfArea : UserInterface
{
	TextureMapPartsGroup	black;
	TextureMapPartsGroup	windowMain;
	FontLetterSet		windowMessage;
	TextureMapPartsGroup	buttonOk;

	void	Awake()
	{
		Initialize(true);
		InitializeMap("PP2");

		black	=	MakePartsGroup("bg_black", "bg_black");

		windowMain	=	MakePartsGroup("window002", "window002");

		windowMessage = AddFontLetterSet(windowMain, "公開中のステージを\nすべてクリアしました！\n次のステージをお楽しみに！", new Vector2(0.0f, 0.65f), new Vector2(1.1f, 1.1f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.44f, true, true, UserInterfaceSortingOrderParts, 0);

		buttonOk	=	MakePartsGroup("btn_OK", "btn_OK");

		CleanUp();
	}

	void	Update()
	{
		if(ModePreProcess() == true) return;

		switch(Mode)
		{
		case 0:
			if(ModeTimer == 0)
			{
				SetEnabled(true);

				Open();
			}

			if(windowMain.CheckTaskCompleted() == true)
			{
				Mode++;
			}
			break;

		case 1:
			if(UserInterface.CheckPushed(UserInterfaceController.PushedIdEndOfAreaOk) == true)
			{
				Close();

				Mode = 999;
			}
			break;

		case 999:
			if(windowMain.CheckTaskCompleted() == true)
			{
				Finish();
			}
			break;
		}

		ModePostProcess();
	}

	void	SetEnabled(bool enabled)
	{
		black.Enabled			=	enabled;
		windowMain.Enabled		=	enabled;
		buttonOk.Enabled		=	enabled;
	}

	void	Open()
	{
		AddTaskSetOpenFade(black);
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenCenterDecideButtonBubble(buttonOk, UserInterfaceController.PushedIdEndOfAreaOk, 1, 1, 0);
	}

	void	Close()
	{
		AddTaskSetCloseFade(black);
		AddTaskSetCloseCenterWindow(windowMain);

		buttonOk.ChangeParent(windowMain);
	}
}
