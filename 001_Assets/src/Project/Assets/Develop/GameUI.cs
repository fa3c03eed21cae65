/*
 * Builds and drives the in-game overlay. Awake creates the part groups from the "ingamea" map,
 * picks the target display for the round's clear type, fills the booster panels from the equipped
 * items, and records the base positions of the shield and charge bars. Update runs once per frame
 * unless the system or the game is paused. It reads score, combo, shield, charge and clear
 * progress from SceneGameController and moves or tints the parts to match. UpdateCombo is shared
 * by Awake and Update and consumes the RoundComboTrigger flag. The charge lamps, clock icons and
 * ClockPosition are static, so the static lamp methods act on whichever instance ran Awake last.
 */
using UnityEngine;

/// <summary>
/// ゲーム中に常時表示されているＵＩのクラス
/// </summary>
public class GameUI : UserInterface
{
    /// <summary>
    /// コンボメッセージが表示される時間
    /// </summary>
    private const int comboMessageTimerDefine = 90;

    /// <summary>
    /// ブースターの開くオフセット定義
    /// </summary>
    private const float boostOffset = 0.4f;

    /// <summary>
    /// プレイヤーエリアの画像
    /// </summary>
    private TextureMapPartsGroup zoneBlue;

    /// <summary>
    /// エネミーエリアの画像
    /// </summary>
    private TextureMapPartsGroup zoneRed;

    /// <summary>
    /// ピンチ時などに赤くなるスクリーン
    /// </summary>
    private TextureMapPartsGroup alertScreen;

    /// <summary>
    /// シールドの画像
    /// </summary>
    private TextureMapPartsGroup barrierBlue;

    /// <summary>
    /// 割れたときに赤くなるシールド画像
    /// </summary>
    private TextureMapPartsGroup barrierRed;

    /// <summary>
    /// カバー用の画像
    /// </summary>
    private TextureMapPartsGroup barrierLight;

    /// <summary>
    /// シールド割れ時のパーツ
    /// </summary>
    private TextureMapPartsGroup barrierBreak;

    /// <summary>
    /// バリバリ０（左）
    /// </summary>
    private TextureMapPartsGroup biribiri0;

    /// <summary>
    /// バリバリ１（右）
    /// </summary>
    private TextureMapPartsGroup biribiri1;

    /// <summary>
    /// サイドのフレーム画像
    /// </summary>
    private TextureMapPartsGroup sideLeft;

    /// <summary>
    /// サイドの側面装飾
    /// </summary>
    private TextureMapPartsGroup sideLightLeft;

    /// <summary>
    /// サイドの側面装飾２
    /// </summary>
    private TextureMapPartsGroup sideLightLeft2;
	/// <summary>
	/// エネミーを倒すことで得られるエネルギーを表すゲージ
	/// </summary>
	private TextureMapPartsGroup chargeBarLeft;

	/// <summary>
	/// ゲージが増加したときのエフェクト
	/// </summary>
	private TextureMapPartsGroup chargeEffectLeft;

	/// <summary>
	/// ゲージが満タンのときなどに点滅するランプ
	/// </summary>
	private static TextureMapPartsGroup chargeLampLeft;

    /// <summary>
    /// サイドのフレーム画像
    /// </summary>
    private TextureMapPartsGroup sideRight;

    /// <summary>
    /// サイドの側面装飾
    /// </summary>
    private TextureMapPartsGroup sideLightRight;
    /// <summary>
    /// サイドの側面装飾２
    /// </summary>
    private TextureMapPartsGroup sideLightRight2;
    /// <summary>
    /// エネミーを倒すことで得られるエネルギーを表すゲージ
    /// </summary>
    private TextureMapPartsGroup chargeBarRight;

    /// <summary>
    /// ゲージが増加したときのエフェクト
    /// </summary>
    private TextureMapPartsGroup chargeEffectRight;

    /// <summary>
    /// ゲージが満タンのときなどに点滅するランプ
    /// </summary>
    private static TextureMapPartsGroup chargeLampRight;

    /// <summary>
    /// 上部のフレーム画像
    /// </summary>
    private TextureMapPartsGroup top;

    /// <summary>
    /// ポーズボタンの画像
    /// </summary>
    private TextureMapPartsGroup buttonPause;

    /// <summary>
    /// スコアのカウンター
    /// </summary>
    private FigureSet2 score;

    /// <summary>
    /// ライブラリに表示されているＵＩ
    /// ステージの目標となる数などの設定
    /// </summary>
    private TextureMapPartsGroup target;

    /// <summary>
    /// 残数の数字
    /// </summary>
    private FigureSet2 figureSet2TargetCount;

    /// <summary>
    /// シールド時間の残量のベースの画像
    /// </summary>
    private TextureMapPartsGroup shieldBase;
    /// <summary>
    /// シールド時間の残量の画像（固定部分）
    /// </summary>
    private TextureMapPartsGroup shieldBar0;
    /// <summary>
    /// シールド時間の残量の画像（減っていくときに表示される部分）
    /// </summary>
    private TextureMapPartsGroup shieldBar1;
    /// <summary>
    /// シールド時間の残量の画像（増えていくときに表示される部分）
    /// </summary>
    private TextureMapPartsGroup shieldBar2;
    /// <summary>
    /// シールド時間の数値表示
    /// </summary>
    private FigureSet2 shieldTime;
	/// <summary>
	/// シールド時間の画像
	/// </summary>
	private static TextureMapPartsGroup clockIcon;

	/// <summary>
	/// シールド時間の画像
	/// </summary>
	private static TextureMapPartsGroup clockIconEffect;

	/// <summary>
	/// シールド時間の画像を見せる時間
	/// </summary>
	private static int clockIconEnableTimer;

	/// <summary>
	/// シールド時間の画像の表示座標
	/// </summary>
	public static Vector2 ClockPosition;

    /// <summary>
    /// 主要サイズカウントのベースの画像
    /// </summary>
    private TextureMapPartsGroup boostFigureBase;

    /// <summary>
    /// ブースターボタンの左側の画像
    /// </summary>
    private TextureMapPartsGroup boostLeft;

    /// <summary>
    /// ブースターボタンの右側の画像
    /// </summary>
    private TextureMapPartsGroup boostRight;

    /// <summary>
    /// ブースター発動時のエフェクト
    /// </summary>
    private TextureMapPartsGroup boostEffect;

    /// <summary>
    /// ランキングプレイ中のドアの画像
    /// </summary>
    private TextureMapPartsGroup doorLeft;

    /// <summary>
    /// ランキングプレイ中のドアの画像
    /// </summary>
    private TextureMapPartsGroup doorRight;

    /// <summary>
    /// コンボメッセージの文言
    /// </summary>
    private TextureMapPartsGroup comboMessage;

    /// <summary>
    /// コンボ数
    /// </summary>
    private TextureMapPartsGroup comboCount;
    /// <summary>
    /// Digits built on comboCount in Awake. UpdateCombo sets them directly to RoundCombo every call
    /// and tints them with the combo alpha, so they do not count up.
    /// </summary>
    private FigureSet2 comboCountFigure;

    /// <summary>
    /// コンボ数(残像用)
    /// </summary>
    private TextureMapPartsGroup comboCountMirage;
    /// <summary>
    /// A second copy of the combo number, drawn ten sorting steps above the first. Its value is set
    /// only when a combo message starts. Its color is copied each call from
    /// comboCountMirage.GroupColor, which the tasks added in UpdateCombo change.
    /// </summary>
    private FigureSet2 comboCountMirageFigure;

    /// <summary>
    /// 得点倍率メッセージの文言
    /// </summary>
    private TextureMapPartsGroup multiplyMessage;

    /// <summary>
    /// 得点倍率数
    /// </summary>
    private TextureMapPartsGroup multiplyCount;
    /// <summary>
    /// Multiplier digits. UpdateCombo sets them to floor(0.1 × combo + 1), so a combo of 25 shows
    /// 3.
    /// </summary>
    private FigureSet2 multiplyCountFigure;

    /// <summary>
    /// 得点倍率の最大値
    /// </summary>
    private int multiplyCountMax = 100;

    /// <summary>
    /// 表示しているコンボメッセージの番号
    /// </summary>
    private int comboMessageNumber;

    /// <summary>
    /// コンボメッセージが表示されている時間
    /// </summary>
    private int comboMessageTimer;

    /// <summary>
    /// コンボ表示の色
    /// </summary>
    private Color comboCountColor;

    /// <summary>
    /// 得点倍率表示の色
    /// </summary>
    private Color multiplyCountColor;

    /// <summary>
    /// シールドの残りゲージの長さの最大値
    /// </summary>
    private Vector2 shieldBarWidth;

    /// <summary>
    /// シールド残りゲージの表示位置
    /// </summary>
    private Vector2 shieldBarPositionBase;

	/// <summary>
	/// チャージゲージの長さの最大値
	/// </summary>
	private Vector2 chargeBarHeight;

	/// <summary>
	/// チャージゲージ（左）の表示位置
	/// </summary>
	private Vector2 chargeBarLeftPositionBase;

	/// <summary>
	/// チャージゲージ（右）の表示位置
	/// </summary>
	private Vector2 chargeBarRightPositionBase;

    /// <summary>
    /// サイド光沢パーツの透明度
    /// </summary>
    private Color sideLightColor;

    /// <summary>
    /// シールドゲージは点滅中か
    /// </summary>
    private bool shieldBlinking;

    /// <summary>
    /// スコアは０秒経過後には入らないものとして、得点を退避しておく
    /// </summary>
    private long scoreOld;

	/// <summary>
	/// ターゲットカウントの基準値
	/// </summary>
	private int targetCountBase;

    /// <summary>
    /// ターゲットカウント
    /// </summary>
    private int targetCount;

    /// <summary>
    /// ポーズボタンが動作可能か
    /// </summary>
    public bool PauseEnable;

	/// <summary>
	/// HPゲージの基準値
	/// </summary>
	private float bossLifeBase;

	/// <summary>
	/// HPゲージの値
	/// </summary>
	private float bossLife;

	/// <summary>
	/// HPゲージの描画の基準座標
	/// </summary>
	private Vector2 bossLifePositionDefault;

    /// <summary>
    /// 得点報酬の星
    /// </summary>
    private TextureMapPartsGroup[] scoreStar = new TextureMapPartsGroup[3];

    /// <summary>
    /// Builds every part before the first Update. Update and UpdateCombo use most of these fields
    /// without null checks, so each assignment here has to run first.
    /// </summary>
    private void Awake()
    {
        Initialize(true);
        InitializeMap("ingamea");

        // The player zone is put at sorting order 0, and its first part is moved onto the layer
        // named "Back".
        zoneBlue = MakePartsGroup("ig_enarea_bl", "ig_enarea_bl");
        zoneBlue.AdjustSortingOrder(0);
		zoneBlue.PartsList[0].gameObject.layer = LayerMask.NameToLayer("Back");

        zoneRed = MakePartsGroup("ig_enarea_rd", "ig_enarea_rd");

        alertScreen = MakePartsGroup("ig_alert_ef", "ig_alert_ef");

        barrierBlue = MakePartsGroup("ig_shield_bl", "ig_shield_bl");
        barrierRed = MakePartsGroup("ig_shield_rd", "ig_shield_rd");
        barrierLight = MakePartsGroup("ig_shield_ef", "ig_shield_ef");
        barrierBreak = MakePartsGroup("ig_shield_rd_ef", "ig_shield_rd_ef");

        biribiri0 = MakePartsGroup("ig_biribiri01", "ig_biribiri01");
        biribiri0.PartsList[0].SetMaterial(4);
        biribiri1 = MakePartsGroup("ig_biribiri02", "ig_biribiri02");
        biribiri1.PartsList[0].SetMaterial(4);

        // コンボ表示
        comboMessage = MakePartsGroup("cmb_combo", "cmb_combo", "cmb_ev05");

        // The combo number uses an empty group placed at entry 1 of cmb_num01, so its visible
        // content comes only from the FigureSet2 digits added to it.
        comboCount = TextureMapPartsGroup.Request();
        comboCount.Initialize(string.Empty, GetPosition("cmb_num01", 1));
        comboCountFigure = AddFigureSet2(comboCount, 0, 999, 1, 14, "{0:#,0}", true, comboCount.Position, UserInterfaceSortingOrderParts + 600);

        comboCountMirage = TextureMapPartsGroup.Request();
        comboCountMirage.Initialize(string.Empty, GetPosition("cmb_num01", 1));
        comboCountMirageFigure = AddFigureSet2(comboCountMirage, 0, 999, 1, 14, "{0:#,0}", true, comboCountMirage.Position, UserInterfaceSortingOrderParts + 610);

        // 倍率表示
        multiplyMessage = MakePartsGroup("cmb_scr_bg", "cmb_scr_bg");
        AddPartsGroup(multiplyMessage, "cmb_score");

        multiplyCount = TextureMapPartsGroup.Request();
        multiplyCount.Initialize(string.Empty, GetPosition("cmb_num02", 0));
        multiplyCountFigure = AddFigureSet2(multiplyCount, 100, multiplyCountMax, 1, 15, "{0:#,0}", true, multiplyCount.Position, UserInterfaceSortingOrderParts + 600);

        comboMessageTimer = 0;
        // All three combo colors start with alpha 0, so nothing shows until UpdateCombo raises
        // them. The UpdateCombo call below sets the first state and clears RoundComboTrigger.
        comboCountColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        comboCountMirage.GroupColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        multiplyCountColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        UpdateCombo();

        sideLeft = MakePartsGroup("sw_left", "sw_left");
        AddPartsGroup(sideLeft, "sw_left_top");
        sideLightLeft = MakePartsGroup("sw_left_square_wall", "sw_left_square_wall");
        // The side light strips are pushed 300 sorting steps back. Update drives their alpha and
        // horizontal offset.
        sideLightLeft.AddSortingOrder(-300);
        sideLightLeft2 = MakePartsGroup("sw_left_yellow_line", "sw_left_yellow_line");
        sideLightLeft2.AddSortingOrder(-300);
		chargeBarLeft = MakePartsGroup("sw_leftgauge_full", "sw_leftgauge_full");
		chargeEffectLeft = MakePartsGroup("sw_leftgauge_full_ef", "sw_leftgauge_full_ef");
		chargeLampLeft = MakePartsGroup("sw_atack_lamp", "sw_atack_lamp");
		// The lamps start fully transparent. ChargeLampOn and ChargeLampOnArkanoid bring them up
		// through tasks, and ChargeLampOff clears their alpha again.
		chargeLampLeft.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));

        sideRight = MakePartsGroup("sw_right", "sw_right");
        AddPartsGroup(sideRight, "sw_right_top");
        sideLightRight = MakePartsGroup("sw_right_square_wall", "sw_right_square_wall");
        sideLightRight.AddSortingOrder(-300);
        sideLightRight2 = MakePartsGroup("sw_right_yellow_line", "sw_right_yellow_line");
        sideLightRight2.AddSortingOrder(-300);
		chargeBarRight = MakePartsGroup("sw_right_gauge_full", "sw_right_gauge_full");
		chargeEffectRight = MakePartsGroup("sw_right_gauge_full_ef", "sw_right_gauge_full_ef");
		// The right lamp uses entry 1 of sw_atack_lamp, and the left lamp uses the first entry.
		chargeLampRight = MakePartsGroup("sw_atack_lamp", 1, "sw_atack_lamp", 1);
		chargeLampRight.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));

        top = MakePartsGroup("ig_score_base", "ig_score_base");
        AddPartsGroup(top, "ig_pause_base");

        buttonPause = MakePartsGroup("ig_pause", "ig_pause");
        PauseEnable = false;

		// Score digits sit on the top frame. Update feeds them a step size, so the shown number
		// counts toward RoundScore.
		score = AddFigureSet2(top, 0, 99999999, 357, 8, "{0:#,0}", false, new Vector2(-0.64f, 4.81f), UserInterfaceSortingOrderParts);

        // 星
        if (CommonController.IsRankingRound == false)
        {
            for (int i = 0; i < 3; i++)
            {
                // A star starts visible only if its index is below the stars already earned for
                // this round. For example, with 2 earned stars, stars 0 and 1 show. Update reveals
                // the rest as the score targets are reached.
                scoreStar[i] = MakePartsGroup("ig_star", i, "ig_star", i);
                scoreStar[i].Enabled = (i < Preferences.InfoPlayer.Get_RoundGetStar(SceneGameController.RoundSet));
            }
        }
        else
        {
            // Ranking rounds get a mask part instead of stars, so scoreStar holds no groups.
            // Update's star loop is behind the same IsRankingRound check.
            AddPartsGroup(top, "ig_score_mask");
        }

        // Only the first clear type picks the target display. Types 1, 2 and 4 show a count
        // against RoundClearInvaderCount, RoundClearBlockCount or RoundClearCoreCount. Type 3
        // shows a boss life bar.
        switch (SceneGameController.RoundClearType[0])
        {
            case 1:
                AddPartsGroup(top, "ig_score_base_line");
                target = MakePartsGroup("ig_target02", "ig_target02");
                targetCount = 0;
                targetCountBase = SceneGameController.RoundClearInvaderCount;
                break;
            case 2:
                AddPartsGroup(top, "ig_score_base_line");
                target = MakePartsGroup("ig_target03", "ig_target03");
                targetCount = 0;
                targetCountBase = SceneGameController.RoundClearBlockCount;
                break;
            case 3:
                target = MakePartsGroup("maskon_ig_boss_expbar_bg", "maskon_ig_boss_expbar_bg", "maskoff_ig_boss_expbar_frame");
				// Update slides the second part of the boss bar left as the boss loses life, so
				// its start position is kept here as the reference.
				bossLifePositionDefault = target.PartsList[1].Position;
                break;
            case 4:
                AddPartsGroup(top, "ig_score_base_line");
                target = MakePartsGroup("ig_target04", "ig_target04");
                targetCount = 0;
				targetCountBase = SceneGameController.RoundClearCoreCount;
                break;
        }
        // For clear type 3 figureSet2TargetCount is not created. Update checks the same condition
        // before calling Set on it.
        if(SceneGameController.RoundClearType[0] != 3)
        {
            AddPartsGroup(target, "ig_target");
			// The count is formatted as done/needed, starting at 0 with targetCountBase as the
			// needed amount.
			figureSet2TargetCount = AddFigureSet2(target, targetCount, 99999999, 99999999, targetCountBase, 9, "{0:#,0}/{1:#,0}", true, new Vector2(1.41f, 4.82f), UserInterfaceSortingOrderParts);
        }

		shieldBase = MakePartsGroup("maskon_ig_expbarbg", "maskon_ig_expbarbg");
		AddPartsGroup(shieldBase, "maskoff_ig_expbarfr");
		shieldBar0 = MakePartsGroup("ig_expbar01", "ig_expbar01");
		// At tutorial level 2 or below, the fixed bar part shows a different sprite and no
		// shield-time digits are created. Update checks the same level before using shieldTime.
		if (Preferences.InfoPlayer.Get_TutorialLevel() <= 2)
		{
			shieldBar0.PartsList[0].ChangeSprite("TextureMap/ig_expbar05");
		}
        shieldBar1 = MakePartsGroup("ig_expbar04", "ig_expbar04");
        shieldBar2 = MakePartsGroup("ig_expbar03", "ig_expbar03");
        // シールド残量のソーティングオーダーを合わせる
        shieldBar0.AddSortingOrder(GetSortingOrder("ig_expbar04") - GetSortingOrder("ig_expbar01") + 1);
        if (Preferences.InfoPlayer.Get_TutorialLevel() > 2)
        {
			shieldTime = AddFigureSet2(shieldBase, 0, 999, 999, 8, "{0:#,0}", true, shieldBase.Position, UserInterfaceSortingOrderParts);
        }

		clockIcon = MakePartsGroup("ig_clock", "ig_clock");
		// ClockPosition is taken before the 0.1 shift to the left below, so it holds the position
		// from the map.
		ClockPosition = clockIcon.Position;

		// The effect copy sorts one step above the icon. Update keeps adding pulse tasks to it.
		clockIconEffect = DuplicatePartsGroup(clockIcon);
		clockIconEffect.AddSortingOrder(1);

		clockIcon.Position += new Vector2(-0.1f, 0);
		clockIconEffect.Position += new Vector2(-0.1f, 0);

		// Update counts this static timer down and hides both clock icons on the frame it goes
		// from 1 to 0.
		clockIconEnableTimer = 0;

        boostFigureBase = MakePartsGroup("ig_boost_base", "ig_boost_base");

        boostLeft = MakePartsGroup("bst_left", "bst_left");
        AddPartsGroup(boostLeft, "bst_left_bg");
        // bst_left moves 0.4 to the left, the same distance that boostOffset moves bst_right to
        // the right.
        MovePosition("bst_left", new Vector2(-0.4f, 0.0f));
        // Booster slots 0 to 2 go on the left panel and slots 3 to 5 on the right. An equipped
        // slot shows its icon at 0.66 scale, and an empty slot shows a cover part with the same
        // index.
        for (int i = 0; i < 3; i++)
        {
            if (Preferences.InfoPlayer.Get_BoostItemEquipped(i) != 0)
            {
                AddPartsGroup(boostLeft, "icon_boost", i);
                ChangePartsSprite("icon_boost", i, "TextureParts/icon_boost", i);
                SetScale("icon_boost", i, new Vector2(0.66f, 0.66f));
            }
            else
            {
                AddPartsGroup(boostLeft, "bst_cover", i);
            }
        }

        boostRight = MakePartsGroup("bst_right", "bst_right");
        AddPartsGroup(boostRight, "bst_right_bg");
        MovePosition("bst_right", new Vector2(boostOffset, 0.0f));
        for (int i = 3; i < 6; i++)
        {
            if (Preferences.InfoPlayer.Get_BoostItemEquipped(i) != 0)
            {
                AddPartsGroup(boostRight, "icon_boost", i);
                ChangePartsSprite("icon_boost", i, "TextureParts/icon_boost", i);
                SetScale("icon_boost", i, new Vector2(0.66f, 0.66f));
            }
            else
            {
                AddPartsGroup(boostRight, "bst_cover", i);
            }
        }

        boostEffect = MakePartsGroup("bst_ef", "bst_ef");
        boostEffect.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));

        doorLeft = MakePartsGroup("rnk_leftdoor", "rnk_leftdoor");
        doorRight = MakePartsGroup("rnk_rightdoor", "rnk_rightdoor");
        // The Enabled assignments after CleanUp turn on the parts shown from the start. zoneRed,
        // alertScreen, the four barrier parts, the doors, both charge effects, shieldBar1 and
        // shieldBar2 are not among them.
        CleanUp();

        zoneBlue.Enabled = true;
        biribiri0.Enabled = true;
        biribiri1.Enabled = true;
        comboMessage.Enabled = true;
        comboCount.Enabled = true;
        multiplyMessage.Enabled = true;
        sideLeft.Enabled = true;
        sideLightLeft.Enabled = true;
        sideLightLeft2.Enabled = true;
		chargeBarLeft.Enabled = true;
		chargeLampLeft.Enabled = true;
        sideRight.Enabled = true;
        sideLightRight.Enabled = true;
        sideLightRight2.Enabled = true;
		chargeBarRight.Enabled = true;
		chargeLampRight.Enabled = true;
        top.Enabled = true;
        buttonPause.Enabled = true;
        target.Enabled = true;
        shieldBase.Enabled = true;
        shieldBar0.Enabled = true;
		clockIcon.Enabled = true;
		clockIconEffect.Enabled = true;
        boostLeft.Enabled = true;
        boostRight.Enabled = true;
        boostEffect.Enabled = true;

        biribiri0.AddTask(new float[] { 51, 0, 12, 0, 1, 1, 1, 0, 1, 1, 1, 1 });
        biribiri1.AddTask(new float[] { 51, 0, 12, 0, 1, 1, 1, 1, 1, 1, 1, 0 });
        buttonPause.AddTask(new float[] { 10, 0, 810, 1, 0, 0, 0, 1 });

        // shieldBarWidth is twice the hit size of ig_expbar01 with y set to zero, so moving a bar
        // by it only shifts it sideways. A hit of (1.5, 0.2) gives (3, 0).
        shieldBarWidth = GetHit("ig_expbar01") * 2;
        shieldBarWidth.y = 0;
        shieldBarPositionBase = shieldBar0.Position;

		// The charge bars slide down by up to 5.76. Update subtracts this times (1 − charge) from
		// the base positions.
		chargeBarHeight = new Vector2(0.0f, 5.76f);
		chargeBarLeftPositionBase = chargeBarLeft.Position;
		chargeBarRightPositionBase = chargeBarRight.Position;

        // The side lights start invisible. At 0.03 alpha per frame, a full fade takes about 34
        // frames.
        sideLightColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        shieldBlinking = false;
    }

    private void Start()
    {
    }

    private void Update()
    {
        // This runs before the pause check, so the shield base follows whether this UI's layer is
        // active even while the game is paused.
        shieldBase.PartsList[0].SetRendererEnabledParts(UserInterfaceController.CheckActiveLayer(this));

        // While paused, nothing below runs, so no shown value changes.
        if (CommonController.SystemPause || SceneGameController.GamePause)
        {
            return;
        }

        DebugTime();

        // 得点
        long scoreAdd = SceneGameController.RoundScore - scoreOld;
        scoreOld = SceneGameController.RoundScore;
        if (scoreAdd > 0)
        {
            scoreAdd /= 15;
            if (scoreAdd == 0)
            {
                scoreAdd = 1;
            }

            score.Set(SceneGameController.RoundScore, scoreAdd);
        }

        // コンボ
        UpdateCombo();

        // Same tutorial check as in Awake, so shieldTime is only used when it was created.
        if (Preferences.InfoPlayer.Get_TutorialLevel() > 2)
        {
            // シールド時間の表示
            shieldTime.Set((long)SceneGameController.GetShieldTime());
        }

        // 残り数
        // カンマ対応
        long descCount = 0;
        // For types 1, 2 and 4, descCount is the clear progress. Type 3 instead sums life over
        // every object tagged Enemy whose Enemy.Kind is 100, casting each one to Boss.
        switch (SceneGameController.RoundClearType[0])
        {
            case 1:
                descCount = SceneGameController.RoundInvaderVanishCountFiltered[0];
                break;
            case 2:
                descCount = SceneGameController.RoundBlockVanishCountFiltered[0];
                break;
            case 3:
                // ボスのときはテキスト処理が必要なので、合わせて処理
                bossLifeBase = 0.0f;
                bossLife = 0.0f;
                GameObject[] objs = GameObject.FindGameObjectsWithTag("Enemy");
                foreach (GameObject obj in objs)
                {
                    Enemy ene = obj.GetComponent<Enemy>();
                    if(ene.Kind == 100)
                    {
						Boss boss = (Boss)ene;
                        bossLifeBase += boss.LifeBase;
                        bossLife += boss.Life;
                    }
                }
				// With no such boss the base stays 0 and the bar is not moved. Otherwise the bar
				// slides left by 2.78 times the lost fraction. At 30 of 120 life it moves 2.78 ×
				// 0.75 ≈ 2.085.
				if (bossLifeBase != 0)
				{
					target.PartsList[1].Position = bossLifePositionDefault + new Vector2(-2.78f * (1.0f - (bossLife / bossLifeBase)), 0.0f);
				}

				break;
			case 4:
				descCount = SceneGameController.RoundCoreVanishCount;
				break;
        }

        if (SceneGameController.RoundClearType[0] != 3)
        {
            // The count is capped at the target, so 52 vanished of 50 needed shows 50 as done.
            if (descCount > targetCountBase)
            {
                descCount = targetCountBase;
            }

            figureSet2TargetCount.Set(descCount);
        }

        // シールド残量ゲージの表示
        float shieldNowRatio = SceneGameController.RoundMeterShield.GetRatio();
        float shieldDispRatio = SceneGameController.RoundMeterShield.GetDispRatio();
        if (shieldNowRatio < shieldDispRatio)
        {
            shieldBar0.Position = shieldBarPositionBase - shieldBarWidth * (1 - shieldNowRatio);
            shieldBar1.Position = shieldBarPositionBase - shieldBarWidth * (1 - shieldDispRatio);
            shieldBar1.Enabled = true;
            shieldBar2.Enabled = false;
        }
        else
        {
            shieldBar0.Position = shieldBarPositionBase - shieldBarWidth * (1 - shieldDispRatio);
            shieldBar2.Position = shieldBarPositionBase - shieldBarWidth * (1 - shieldNowRatio);
            shieldBar1.Enabled = false;
            shieldBar2.Enabled = true;
        }

		// Whenever GeneralTimer is a multiple of 120, the clock effect gets a new pair of pulse
		// tasks.
		if(GeneralTimer % 120 == 0)
		{
			clockIconEffect.AddTask(new float[] { 50, 0, 20, 0, 1, 1, 1, 1, 1, 1, 1, 0 });
			clockIconEffect.AddTask(new float[] { 30, 0, 20, 0, 1, 1, 2.5f, 2.5f });
		}

        // サイド光沢
        if (SceneGameController.CheckGameModeArkanoid())
        {
            // When CheckGameModeArkanoid is true the side lights fade in, and otherwise they fade
            // out. Alpha is clamped to the range 0 to 1.
            sideLightColor.a += 0.03f;
            if (sideLightColor.a > 1.0f)
            {
                sideLightColor.a = 1.0f;
            }
        }
        else
        {
            sideLightColor.a -= 0.03f;
            if (sideLightColor.a < 0.0f)
            {
                sideLightColor.a = 0.0f;
            }
        }
        sideLightLeft.SetColor(sideLightColor);
        sideLightLeft2.SetColor(sideLightColor);
        sideLightRight.SetColor(sideLightColor);
        sideLightRight2.SetColor(sideLightColor);
        // The left and right strips slide outward by up to 0.8 as they fade. Alpha 0 gives an
        // offset of 0.8, alpha 0.5 gives 0.4, and alpha 1 gives 0.
        float offsetTemp = (1 - sideLightColor.a) * 0.8f;
        sideLightLeft.PositionOffset = new Vector2(-offsetTemp, 0);
        sideLightRight.PositionOffset = new Vector2(offsetTemp, 0);

        // サイドゲージ点滅（ゲージが満タンのとき）
        bool chargeBlinking = false;
        // The bar blinks when CheckGameModeArkanoid is true or the charge is at least 0.666. Bit 3
        // of GeneralTimer swaps between bar and effect, 8 ticks each: ticks 0 to 7 show the
        // effect, and ticks 8 to 15 show the bar.
        if (SceneGameController.CheckGameModeArkanoid() || SceneGameController.RoundMeterCharge.Get() >= 0.666f)
        {
            chargeBlinking = (((int)GeneralTimer & 8) == 0);
        }
        chargeBarLeft.Enabled = chargeBarRight.Enabled = !chargeBlinking;
        chargeEffectLeft.Enabled = chargeEffectRight.Enabled = chargeBlinking;

        // サイドゲージ表示
        chargeBarLeft.Position = chargeEffectLeft.Position = chargeBarLeftPositionBase - chargeBarHeight * (1 - SceneGameController.RoundMeterCharge.Get());
        chargeBarRight.Position = chargeEffectRight.Position = chargeBarRightPositionBase - chargeBarHeight * (1 - SceneGameController.RoundMeterCharge.Get());

        // サイドランプ
        chargeBlinking = false;
        if (SceneGameController.RoundMeterCharge.CheckIncreasing())
        {
            chargeBlinking = true;
        }
        if (SceneGameController.CheckGameModeInvader())
        {
            // Only the left lamp's tasks are checked, and the result applies to both lamps. When
            // CheckGameModeInvader is true, the lamps are cleared once those tasks finish.
            if (chargeLampLeft.CheckTaskCompleted() == true)
            {
                ChargeLampOff();
            }
        }
        if (SceneGameController.CheckGameModeArkanoid())
        {
            // When CheckGameModeArkanoid is true, the on sequence restarts each time the left
            // lamp's tasks finish, so the lamp keeps repeating.
            if (chargeLampLeft.CheckTaskCompleted() == true)
            {
                ChargeLampOnArkanoid();
            }
        }

        // 得点報酬
        if (CommonController.IsRankingRound == false)
        {
            for (int i = 0; i < 3; i++)
            {
                // Each unearned star is revealed once RoundScore reaches its RoundScoreTarget
                // entry. The Enabled check stops its task from being added again on later frames.
                if ((scoreStar[i].Enabled == false) && 
                    (SceneGameController.RoundScore >= SceneGameController.RoundScoreTarget[i]))
                {
                    scoreStar[i].Enabled = true;
                    scoreStar[i].AddTask(new float[] { 30, 0, 24, 2, 2.5f, 2.5f, 1, 1 });
                }
            }
        }

		// シールド時間の画像を終了する
		if(clockIconEnableTimer > 0)
		{
			clockIconEnableTimer--;
			if(clockIconEnableTimer == 0)
			{
				clockIcon.Enabled = clockIconEffect.Enabled = false;
			}
		}

        // ModePreProcess can end the frame before the mode switch. ModePostProcess runs only when
        // it returns false.
        if (ModePreProcess())
        {
            return;
        }

        switch (Mode)
        {
            // Mode 0 plays the booster intro: it opens at ModeTimer 0, closes at 70, and hides
            // both panels at 90.
            case 0:
                if (ModeTimer == 0)
                {
                    OpenBoost();
                }
                if (ModeTimer == 70)
                {
                    CloseBoost();
                }
                if (ModeTimer == 90)
                {
                    boostLeft.Enabled = false;
                    boostRight.Enabled = false;
                }
                break;
            case 1:
                break;

            // 終了
            case 999:
                break;
        }

        ModePostProcess();
    }

    /// <summary>
    /// コンボ表示の更新
    /// </summary>
    public void UpdateCombo()
    {
        // いったんコンボメッセージを隠す
        for (int i = 0; i < 6; i++)
        {
            comboMessage.PartsList[i].EnabledParts = false;
        }

        // コンボメッセージを表示するか
        // 「うまい」などは20の倍数で
        int messageNo = 0;
        // A milestone is picked only when the combo is a multiple of 20, capped at 5. So 40 gives
        // 2, 140 gives 5, and 45 gives 0. A combo of 0 also gives 0, so no message starts.
        if ((SceneGameController.RoundCombo % 20) == 0)
        {
            messageNo = SceneGameController.RoundCombo / 20;
        }
        // 「神業」はそれ以上の時
        if (messageNo > 5)
        {
            messageNo = 5;
        }

        // comboRatio scales RoundComboTimer by 90. A timer of 45 gives 0.5, which outside a
        // message gives an alpha of 0.6.
        float comboRatio = (float)SceneGameController.RoundComboTimer / 90.0f;

        // コンボメッセージのスタート
        if ((messageNo > 0) && (SceneGameController.RoundComboTrigger))
        {
            comboMessageNumber = messageNo;
            comboMessageTimer = comboMessageTimerDefine;

            // The mirage copy takes the combo value at the moment the message starts and then
            // plays its own fade and scale tasks.
            comboCountMirageFigure.SetDirect(SceneGameController.RoundCombo);
            comboCountMirage.AddTask(new float[] { 50, 0, 30, 0, 1, 1, 1, 1, 1, 1, 1, 0 });
            comboCountMirage.AddTask(new float[] { 30, 0, 30, 0, 1, 1, 2, 2});
            
            
        }

        // コンボメッセージの表示中
        if (comboMessageTimer > 0)
        {
            // 表示中のメッセージ文言
            comboMessage.PartsList[comboMessageNumber].EnabledParts = true;

            // If the combo drops to 0 during a message, the message ends at once and both displays
            // go transparent. Otherwise they stay fully opaque while the 90-frame timer counts
            // down.
            if (SceneGameController.RoundCombo == 0)
            {
                comboCountColor.a = 0;
                multiplyCountColor.a = 0;
                comboMessageTimer = 0;
            }
            else
            {
                comboCountColor.a = 1.0f;
                multiplyCountColor.a = 1.0f;
                comboMessageTimer--;
            }
        }
        // 通常時
        else
        {
            // 放置するとコンボ消滅
            comboMessage.PartsList[0].EnabledParts = true;
            // Outside a message, the combo alpha follows its timer between 0.2 and 1.0, and the
            // multiplier stays hidden.
            if (SceneGameController.RoundCombo == 0)
            {
                comboCountColor.a = 0;
            }
            else
            {
                comboCountColor.a = (comboRatio * 0.8f) + 0.2f;
            }
            multiplyCountColor.a = 0;
        }

        // コンボ表示
        comboMessage.SetColor(comboCountColor);
        comboCountFigure.SetColor(comboCountColor);
        comboCountFigure.SetDirect(SceneGameController.RoundCombo);

        //ミラージュ
        comboCountMirageFigure.SetColor(comboCountMirage.GroupColor);
       

        multiplyMessage.SetColor(multiplyCountColor);
        multiplyCountFigure.SetColor(multiplyCountColor);

        // 倍率はコンボ数依存
        long multiplyValue = (long)Mathf.Floor((0.1f * SceneGameController.RoundCombo) + 1);
        multiplyCountFigure.SetDirect(multiplyValue);

        // 倍率３桁に合わせて表示位置調整
        if (multiplyValue >= 100)
        {
            multiplyMessage.PositionOffset.x = -0.145f;
            multiplyCount.PositionOffset.x = 0.145f;
        }
        else if (multiplyValue >= 10)
        {
            multiplyMessage.PositionOffset.x = 0;
            multiplyCount.PositionOffset.x = 0.145f;
        }
        else
        {
            multiplyMessage.PositionOffset.x = 0.145f;
            multiplyCount.PositionOffset.x = 0.145f;
        }
        
        // コンボ入り終了
        SceneGameController.RoundComboTrigger = false;
    }

    /// <summary>
    /// 全オブジェクト強制処理
    /// </summary>
    public void FinishAll()
    {
        // The combo and multiplier groups are finished one by one before the base Finish. The null
        // checks let this run even if Awake has not assigned them.
        if (comboMessage != null) comboMessage.FinishWithParts();
        if (comboCount != null) comboCount.FinishWithParts();
        if (comboCountMirage != null) comboCountMirage.FinishWithParts();
        if (multiplyMessage != null) multiplyMessage.FinishWithParts();
        if (multiplyCount != null) multiplyCount.FinishWithParts();
        Finish();
    }

    /// <summary>
    /// ポーズボタンの有効化と無効化
    /// </summary>
    /// <param name="enable">有効にするか</param>
    public void EnablePause(bool enable)
    {
        // Passes 1 or 0 to AdjustTaskPushPushable and keeps PauseEnable in step with it.
        int ord = 0;
        if (enable)
        {
            ord = 1;
        }

        buttonPause.AdjustTaskPushPushable(ord);
        PauseEnable = enable;
    }

    // 以下ローカルルーチン
    /// <summary>
    /// ブースターの発動処理
    /// </summary>
    private void OpenBoost()
    {
        // Update calls this at mode timer 0, and CloseBoost follows at 70. The two panels get
        // mirrored tasks, and the effect gets two.
        boostLeft.AddTask(new float[] { 20, 0, 30, 4, -4, 0, 0, 0 });
        boostRight.AddTask(new float[] { 20, 0, 30, 4, 4, 0, 0, 0 });
        boostEffect.AddTask(new float[] { 30, -10, 15, 0, 1, 1, 2, 2 });
        boostEffect.AddTask(new float[] { 50, -17, 15, 0, 1, 1, 1, 1, 1, 1, 1, 0 });
    }

    /// <summary>
    /// ブースターの閉じ処理
    /// </summary>
    private void CloseBoost()
    {
        boostLeft.AddTask(new float[] { 20, 0, 15, 1, 0, 0, 9, 0 });
        boostRight.AddTask(new float[] { 20, 0, 15, 1, 0, 0, -9, 0 });
    }

    /// <summary>
    /// サイドゲージのランプ点灯
    /// </summary>
    public static void ChargeLampOn()
    {
        // Each lamp's task list is initialised before the sequence is added. Both lamps get the
        // same four tasks.
        chargeLampLeft.InitializeTask();
        chargeLampLeft.AddTask(new float[] { 30, 0, 8, 0, 1, 1, 2, 2 });
        chargeLampLeft.AddTask(new float[] { 30, -8, 8, 0, 2, 2, 1, 1 });
        chargeLampLeft.AddTask(new float[] { 50, 0, 1, 0, 1, 1, 1, 1, 1, 1, 1, 1 });
        chargeLampLeft.AddTask(new float[] { 50, -8, 4, 0, 1, 1, 1, 0.01f, 1, 1, 1, 0 });

        chargeLampRight.InitializeTask();
        chargeLampRight.AddTask(new float[] { 30, 0, 8, 0, 1, 1, 2, 2 });
        chargeLampRight.AddTask(new float[] { 30, -8, 8, 0, 2, 2, 1, 1 });
        chargeLampRight.AddTask(new float[] { 50, 0, 1, 0, 1, 1, 1, 1, 1, 1, 1, 1 });
        chargeLampRight.AddTask(new float[] { 50, -8, 4, 0, 1, 1, 1, 0.01f, 1, 1, 1, 0 });
    }

    /// <summary>
    /// Same start as ChargeLampOn without its fourth task. Update calls this again whenever the
    /// left lamp's tasks complete while CheckGameModeArkanoid is true.
    /// </summary>
    public static void ChargeLampOnArkanoid()
    {
        chargeLampLeft.InitializeTask();
        chargeLampLeft.AddTask(new float[] { 30, 0, 8, 0, 1, 1, 2, 2 });
        chargeLampLeft.AddTask(new float[] { 30, -8, 8, 0, 2, 2, 1, 1 });
        chargeLampLeft.AddTask(new float[] { 50, 0, 1, 0, 1, 1, 1, 1, 1, 1, 1, 1 });

        chargeLampRight.InitializeTask();
        chargeLampRight.AddTask(new float[] { 30, 0, 8, 0, 1, 1, 2, 2 });
        chargeLampRight.AddTask(new float[] { 30, -8, 8, 0, 2, 2, 1, 1 });
		chargeLampRight.AddTask(new float[] { 50, 0, 1, 0, 1, 1, 1, 1, 1, 1, 1, 1 });
    }

    /// <summary>
    /// サイドゲージのランプ消灯
    /// </summary>
    public static void ChargeLampOff()
    {
        // Only the color is reset to transparent white. The lamps' task lists are left as they
        // are.
        chargeLampLeft.SetColor(new Color(1, 1, 1, 0));
        chargeLampRight.SetColor(new Color(1, 1, 1, 0));
    }

    /// <summary>
    /// シールド時間のデバック用の機能
    /// </summary>
    private void DebugTime()
    {
		// Active only with DebugDevelopment on. A click inside 1.2 times the clock's hit area
		// toggles the shield time: above 3 it drops to 3, and at 3 or less it is set to its
		// maximum.
		if(CommonController.DebugDevelopment)
		{
			Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);

			if(Input.GetMouseButtonDown(0) && CommonController.HitSquareWithPoint(mousePos, GetPosition("ig_clock"), GetHit("ig_clock") * 1.2f))
			{
				if(SceneGameController.GetShieldTime() > 3)
				{
					SceneGameController.SetShieldTime(3);
				}
				else
				{
					SceneGameController.SetShieldTimeMax();
				}
			}
		}
	}
}
