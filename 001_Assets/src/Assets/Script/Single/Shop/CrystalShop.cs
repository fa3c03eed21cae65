/*
 * Runs the crystal purchase screen. Awake builds the window, one scrollable row and buy button for
 * each affordable product, and two legal-notice buttons. Update then drives a numbered mode
 * machine: it opens the screen, waits for a button, makes three server calls in turn (reserve,
 * purchase, balance), shows the result and closes. A row button pushes ID 3720 plus its index,
 * which mode 1 stores in unitNumber for the later server calls. Each server step has an error mode
 * that shows a dialogue and then returns to that step.
 */
using UnityEngine;

public class CrystalShop : UserInterface {
	// 定数
	// 変数
	private int crystalShopUnitCount;
	/// <summary>
	/// Row index chosen in mode 1 and read by mode 2 to pick the product ID to reserve.
	/// </summary>
	private int unitNumber;
	// パーツ
	private TextureMapPartsGroup	black;				// 黒背景
	private TextureMapPartsGroup	headLine;			// 見出し
	private TextureMapPartsGroup	windowMain;			// メインウィンドウ
	private FontLetterSet			windowMessage;		// メインウィンドウのメッセージ
	private TextureMapPartsGroup	buttonClose;		// クローズボタン
	private CrystalShopUnit[]		crystalShopUnit;	// クリスタルショプのユニット
	private TextureMapPartsGroup[]	buttonCrystalShop;	// 各ボタン
	private TextureMapParts[]		buttonSale;			// クリスタルショップ用ボタンのお得表示
	private FigureSet2[]			buttonPrice;		// 各価格表示
	private TextureMapPartsGroup	buttonTransaction;	// 取引法案内ボタン
	private TextureMapPartsGroup	buttonSettlement;	// 決算法案内ボタン
	private CrystalChargeResult		crystalChargeResult;// チャージ結果
	// スクリプト
	private SimpleDialogue			simpleDialogue;		// ネット通信中表示（決銭API）
	// 座標
	private Vector2 unitPos;		// 先頭ユニットの座標
	private Vector2 unitStep;		// ユニットのステップ
	private Vector2 swipePos,	swipeHit, swipeArea;
	private Vector2 buttonOffset, buttonHit;	// クリスタルショップボタンのオフセットとヒットサイズ
	private Vector2 buttonSaleOffset;	// クリスタルショップボタンのお得表示のオフセット
	private Vector2 buttonPriceOffset;	// クリスタルショップボタンの価格表示のオフセット

	// 初期化
	private void Awake() {
		Initialize(true);

		// テクスチャを読み込む
		InitializeMap("O");

		// 黒背景
		black = MakePartsGroup("bg_black", "bg_black");

		// 見出しウィンドウ
		headLine = MakePartsGroup("title_base", "title_base");
		AddPartsGroup(headLine, "title_crystalshop");

		// メインウィンドウ
		windowMain = MakePartsGroup("window08", "window08");
		windowMessage = AddFontLetterSet(
			windowMain, "クリスタルを購入できます。",
			GetPosition("O_text") + new Vector2(0.0f, 0.0f), new Vector2(0.9f, 0.9f),
			new Color(1.0f, 1.0f, 1.0f, 1.0f),
			new Vector2(0.0f, 0.0f), 0.0f,
			true, true, UserInterfaceSortingOrderParts, 0);
		AddPartsGroup(windowMain, "maskon_window08_body_base");
		AddPartsGroup(windowMain, "maskoff_window08_body_base");

		// クローズボタン
		buttonClose = MakePartsGroup("btn_close", "btn_close");

		// クリスタルショップ表示個数
		crystalShopUnitCount = 0;
		// Counts products in order and stops at the first whose ChargeAmount would take the
		// player's crystals past 9999, so that product and every later one are left out even if a
		// later one is smaller; with 9500 crystals, a 600-crystal product ends the list there.
		for (int i = 0; i < CommonController.CrystalShopProduct.Length; i++) {
			ConfigCoinList coinList = CommonController.CoinListDefine[CommonController.CrystalShopProduct[i]];
			if (Preferences.InfoPlayer.Get_Crystal() + coinList.ChargeAmount > 9999) { break; }
			crystalShopUnitCount++;
		}

		// クリスタルショップ
		crystalShopUnit = new CrystalShopUnit[crystalShopUnitCount];
		buttonCrystalShop = new TextureMapPartsGroup[crystalShopUnitCount];
		buttonSale = new TextureMapParts[crystalShopUnitCount];
		buttonPrice = new FigureSet2[crystalShopUnitCount];
		unitPos = GetPosition("list_base04");
		// Row spacing is the vector from the first to the second list_base04 position; row i is
		// placed at unitPos + unitStep * i.
		unitStep = GetPosition("list_base04", 1) - unitPos;
		swipePos = GetPosition("maskon_window08_body_base");
		swipeHit = GetHit("maskon_window08_body_base");
		// Width is twice swipeHit.x and height covers all rows plus 0.2; with unitStep.y = -0.5
		// and 6 rows the height is 3.2, so the row step must point downward for a positive height.
		swipeArea = new Vector2(swipeHit.x * 2.0f, -unitStep.y * crystalShopUnitCount + 0.2f);
		buttonOffset = GetPosition("btn_shop_base") - unitPos;
		// The button's touch area is 80% of the sprite's hit size.
		buttonHit = GetHit("btn_shop_base") * 0.8f;
		buttonSaleOffset = GetPosition("icon_sale") - unitPos;
		// Price figures reuse the button offset so they sit on the button.
		buttonPriceOffset = buttonOffset;
		// クリスタルショップのオフセット
		CrystalShopUnit.OffsetCrystalIcon = GetPosition("icon_M") - unitPos;
		CrystalShopUnit.OffsetCount = GetPosition("number_shop01", 3) - unitPos + new Vector2(0.16f, 0.0f);
		CrystalShopUnit.OffsetOriginalCount = GetPosition("strikethrough") - unitPos;
		CrystalShopUnit.OffsetRedLine = GetPosition("strikethrough") - unitPos;
		CrystalShopUnit.OffsetBonusBase = GetPosition("bobus_bg") - unitPos;
		// The bonus percentage sits 0.09 above the bonus background.
		CrystalShopUnit.OffsetBonusRatio = GetPosition("bobus_bg") - unitPos + new Vector2(0.0f, 0.09f);
		CrystalShopUnit.OffsetHotIcon = GetPosition("icon_hot") - unitPos;
		// なで回し
		Scroll = MakeSwipeScroll(
			this, 2, false,
			swipePos, swipeHit, swipeArea, new Vector2(0.0f, 0.6f), true);
		for (int i = 0; i < crystalShopUnitCount; i++) {
			Vector2 currentPos = unitPos + unitStep * (float)i;
			// クリスタルショップ
			int sortingOrder = UserInterfaceSortingOrderParts;
			int materialType = 3;
			crystalShopUnit[i] = AddCrystalShopUnit(
				windowMain, Scroll, i, currentPos,
				sortingOrder, materialType);
			// クリスタルショップボタン
			buttonCrystalShop[i] = AddCrystalShopButton(
				windowMain, "btn_shop_base",
				currentPos + buttonOffset, buttonHit,
				sortingOrder + 1, materialType);
			// Linking the button to the scroll makes it follow its row when the list is swiped.
			buttonCrystalShop[i].LinkSwipeScroll(Scroll);
			// クリスタルショップボタンのお得表示
			if (CommonController.CrystalShopProduct[i] >= 7){
				buttonSale[i] = TextureMapParts.Request();
				buttonSale[i].Initialize(
					Resources.Load<Sprite>("TextureMap/icon_sale"),
					currentPos + buttonSaleOffset, new Vector2(),
					sortingOrder + 3, materialType);
				windowMain.Add(buttonSale[i]);
				buttonCrystalShop[i].AddWithFosterParent(buttonSale[i]);
			}
			// クリスタルショップボタンの価格表示
			ConfigCoinList coinList = CommonController.CoinListDefine[CommonController.CrystalShopProduct[i]];
			// The price uses the format "+{0:#,0}", so 1200 shows as +1,200; like the sale icon it
			// is foster-parented to its button.
			buttonPrice[i] = AddFigureSet2(
				windowMain, coinList.ItemPrice, 9999, 9999, 29,
				"+{0:#,0}", true,
				currentPos + buttonPriceOffset,
				sortingOrder + 4, materialType);
			buttonCrystalShop[i].AddWithFosterParent(buttonPrice[i]);
		}
		// 取引法案内ボタン
		buttonTransaction = MakePartsGroup("btn_transactions", "btn_transactions");

		// 決算法案内ボタン
		buttonSettlement = MakePartsGroup("btn_settlement", "btn_settlement");

		// 片付けを行う
		CleanUp();
	}

	// 初期処理
	private void Start() {
	}

	// 進行
	private void Update() {
		if (ModePreProcess()) { return; }
		switch (Mode) {
		// Mode 0 enables every part and queues the open animations, then waits for windowMain's
		// tasks to finish before calling ChangeFosterParent, which Close undoes with
		// RestoreFosterParent.
		case 0:
			// 初期設定
			if (ModeTimer == 0.0f) {
				SetEnabled(true);
				Open();
			}
			// 表示終了待ち
			if (windowMain.CheckTaskCompleted()) {
				windowMain.ChangeFosterParent();
				Mode++;
			}
			break;
		case 1:
			// ボタン待ち
			if (ModeTimer == 0.0f) {
				Scroll.Active = true;
				ResetPushed();
			}
			// IDs 3710 to 3740 are the push IDs that Open assigns: 3710 for close, 3720 + i for
			// row i, 3730 and 3740 for the two legal notices.
			if (CheckPushed(3710)) {		// [×]／[戻る]ボタンをタッチ
				Mode = 999;
			}
			for (int i = 0; i < crystalShopUnitCount; i++) {
				// A pushed row records its index and advances to mode 2; ResetPushed clears the
				// push first.
				if (CheckPushed(3720 + i)) {
					unitNumber = i;
					ResetPushed();
					Mode++;
				}
			}
			// The legal notices open a board view without leaving mode 1.
			if (CheckPushed(3730)) {		// 取引法案内ボタンをタッチ
				ServerAPIController.LineShowBoardWithTermId("terms", "LGAPP_ebiz_rules", "特定商取引法表記内容");
				ResetPushed();
			}
			if (CheckPushed(3740)) {		// 資金決済法案内ボタンをタッチ
				ServerAPIController.LineShowBoardWithTermId("terms", "LGAKI_sikin", "資金決済法に基づく表示");
				ResetPushed();
			}
			break;
		// Mode 2 reserves the chosen product. On completion it skips to mode 4; on error or
		// timeout it goes to mode 3, whose dialogue sends control back here to reserve again.
		case 2:
			if (ModeTimer == 0.0f) {
				Scroll.Active = false;
				Loading.ForceOn();
				ServerAPIController.CoinReserve(
					Preferences.InfoPlayer.Get_LineMid(),
					CommonController.CoinListDefine[CommonController.CrystalShopProduct[unitNumber]].ProductId);
				Debug.Log("+++++++++++++++ "+CommonController.CoinListDefine[CommonController.CrystalShopProduct[unitNumber]].ProductId);
			}
			if (ServerAPIController.Completed) {
				ServerAPIController.PostCoinReserve();
				Mode += 2;
			}
			if (ServerAPIController.Error || ServerAPIController.TimeOut) {
				Mode++;
			}
			break;
		case 3:
			if (ModeTimer == 0.0f) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if (simpleDialogue == null) {
				Mode--;
			}
			break;
		// Mode 4 starts the in-app purchase with ServerAPIController's SAC values. Completion
		// skips to mode 6; an error goes to mode 5, which returns here.
		case 4:
			// 課金開始
			if (ModeTimer == 0.0f) {
				Loading.ForceOn();
				ServerAPIController.LineDoInAppPurchase(
					ServerAPIController.SACProductId,	ServerAPIController.SACCpId,
					ServerAPIController.SACCurrency,	ServerAPIController.SACPrice,
					ServerAPIController.SACLocation,	ServerAPIController.SACOrderId,
					ServerAPIController.SACReservationStatus, false);
			}

			if (ServerAPIController.Completed) {
				ServerAPIController.PostLineDoInAppPurchase();
				Mode += 2;
			}
			if (ServerAPIController.Error || ServerAPIController.TimeOut) {
				Mode++;
			}
			break;
		case 5:
			if (ModeTimer == 0.0f) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if (simpleDialogue == null) {
				Mode--;
			}
			break;
		// Mode 6 waits for the purchase outcome: success moves to the balance check in mode 100,
		// and failure picks a message and a dialogue mode by error code.
		case 6:
			// 課金完了待ち
			if (ModeTimer == 0.0f) {
				Loading.ForceOn();
			}
			// 決済に成功した
			if (ServerAPIController.LineDoInAppPurchaseSuceeded) {
				ServerAPIController.PostLineDoInAppPurchaseSucceeded();
				Mode = 100;
			}
			// 決済に失敗した
			if (ServerAPIController.LineDoInAppPurchaseError) {
				// The listed codes set the cancel message and go to mode 8, which uses
				// RequestErrorDialogueThrough; any other code goes to mode 7 with a generic
				// message. Both dialogues return to mode 1.
				switch (ServerAPIController.LineDoInAppPurchaseErrorCode) {
				case 201:
				case 202:
				case 101:
				case 121:
				case 291:
				case 302:
				case 131094:
				case 131152:
					ServerAPIController.ErrorMessage = "正しく購入が行われませんでした。\n購入をキャンセルします。";
					ServerAPIController.Stop = false;	// 決済失敗ダイアログ表示後に、エラーメッセージを表示したいのでフラグを制御している
					Mode += 2;
					break;
				default:
					ServerAPIController.ErrorMessage = "予期しないエラーが発生しました。";
					ServerAPIController.Stop = false;	// 決済失敗ダイアログ表示後に、エラーメッセージを表示したいのでフラグを制御している
					Mode += 1;
					break;
				}
				// On a debug server the numeric code is appended to whichever message was chosen.
				if (CommonController.DebugServer) {
					ServerAPIController.ErrorMessage += "\ncode: " + ServerAPIController.LineDoInAppPurchaseErrorCode;
				}
			}
			break;
		case 7:
			if (ModeTimer == 0.0f) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if (simpleDialogue == null) {
				Mode = 1;
			}
			break;
		case 8:
			if (ModeTimer == 0.0f) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogueThrough();
			}
			if (simpleDialogue == null) {
				Mode = 1;
			}
			break;
		// Mode 100 fetches the coin balance. On completion it stores the balance, adjusts boost
		// item costs when a SetUp exists, records the purchase through OutputGrowthyMoney and
		// MatPlugin, and skips to 102. Errors go to 101, which returns here.
		case 100:
			// コインの残高確認
			if (ModeTimer == 0.0f) {
				Loading.ForceOn();
				ServerAPIController.CoinBalance(Preferences.InfoPlayer.Get_LineMid());
			}

			if (ServerAPIController.Completed) {
				ServerAPIController.PostCoinBalance();
				if (SetUp.setUp != null) {
					SetUp.setUp.AdjustBoostItemCost();
				}
				Preferences.InfoPlayer.OutputGrowthyMoney("G001", ServerAPIController.SACProductId);
				MatPlugin.matMeasureEventPurchase(ServerAPIController.SACPrice);
				MatPlugin.matMeasureEventName("Pay_User");
				Mode += 2;
			}
			if (ServerAPIController.Error || ServerAPIController.TimeOut) {
				Mode++;
			}
			break;
		case 101:
			if (ModeTimer == 0.0f) {
				simpleDialogue = SimpleDialogue.RequestErrorDialogue();
			}
			if (simpleDialogue == null) {
				Mode -= 1;
			}
			break;
		// Mode 102 clears the loading indicator and shows the charge result prefab; once that
		// object is destroyed, Unity's null check on the component becomes true and the screen
		// closes.
		case 102:
			if (ModeTimer == 0.0f) {
				Loading.ForceReset();
				GameObject crystalChargeResultPrefab
					= (GameObject)Instantiate(Resources.Load("Prefab/CrystalChargeResultPrefab"));
				crystalChargeResult = crystalChargeResultPrefab.GetComponent<CrystalChargeResult>();
			}
			if (crystalChargeResult == null) {
				Mode = 999;
			}
			break;
		// Mode 999 waits for the close tasks on windowMain, then finishes every row and button
		// with its parts before finishing the screen.
		case 999:
			if (ModeTimer == 0.0f) {
				Close();
			}
			if (windowMain.CheckTaskCompleted()) {
				for (int i = 0; i < crystalShopUnitCount; i++) {
					crystalShopUnit[i].Finish();
					buttonCrystalShop[i].FinishWithParts();
				}
				Finish();
			}
			break;
		}
		ModePostProcess();
	}

	// 表示物を有効にする
	private void SetEnabled(bool enabled) {
		// Sale icons and prices are not toggled here; they were added to the buttons with
		// AddWithFosterParent.
		black.Enabled = enabled;
		headLine.Enabled = enabled;
		windowMain.Enabled = enabled;
		buttonClose.Enabled = enabled;
		for (int i = 0; i < crystalShopUnitCount; i++) {
			crystalShopUnit[i].Enabled = enabled;
			buttonCrystalShop[i].Enabled = enabled;
		}
		buttonTransaction.Enabled = enabled;
		buttonSettlement.Enabled = enabled;
	}

	// 表示を開始する
	private void Open() {
		// The push IDs given here are what Update checks in mode 1; row buttons get 3720 + i
		// through the raw task array.
		AddTaskSetOpenFade(black);
		AddTaskSetOpenUpperWindow(headLine);
		AddTaskSetOpenCenterWindow(windowMain);
		AddTaskSetOpenRightCancelButton(buttonClose, 3710, 1, 1, 0);
		for (int i = 0; i < crystalShopUnitCount; i++) {
			buttonCrystalShop[i].AddTask(new float[]{10.0f, 0.0f, 3720 + i, 1.0f, 1.0f, 0.0f, 0.0f, 1.0f});
		}
		AddTaskSetOpenCenterDecideButton(buttonTransaction, 3730, 1, 1, 0);
		AddTaskSetOpenCenterDecideButton(buttonSettlement, 3740, 1, 1, 0);
	}

	// 表示を終了する
	private void Close() {
		// Turns scrolling off and undoes mode 0's ChangeFosterParent before the close animations
		// are queued.
		Scroll.Active = false;
		windowMain.RestoreFosterParent();
		AddTaskSetCloseFade(black);
		AddTaskSetCloseUpperWindow(headLine);
		AddTaskSetCloseCenterWindow(windowMain);
		AddTaskSetCloseRightCancelButton(buttonClose);
		AddTaskSetCloseCenterDecideButton(buttonTransaction);
		AddTaskSetCloseCenterDecideButton(buttonSettlement);
	}
}
