/*
 * Builds and runs a vertically swipeable round-selection map. Awake works out the round range from
 * the area and round limits and creates the swipe scroll. It adds the area backgrounds, and in
 * normal mode it also builds the reward markers, round icons, player and friend icons, level and
 * EP panels and the bottom buttons. It links the map parts to the scroll so they move together,
 * and it registers each button with a decide id. Update refreshes the level and EP figures, bobs
 * each round icon with a sine offset, keeps the user icons and focus marker on their rounds, and
 * runs the mode machine. SetEnabled and SetActive switch every created part at once.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;

/// <summary>
/// Type is static and Awake reads it once, so the mode must be set before this component wakes. In
/// any other mode only the backgrounds are built, and the other lists and parts stay null.
/// </summary>
public class RoundMap : UserInterface
{
    /// <summary>
    /// 通常モードです
    /// </summary>
    public const int TypeNormal = 0;

    /// <summary>
    /// リプレイモードです
    /// </summary>
    public const int TypeBack = 1;

    /// <summary>
    /// 作品のタイプです
    /// </summary>
    public static int Type = 0;

    /// <summary>
    /// マップの最初のエリアの番号です
    /// </summary>
    private int areaStart;

    /// <summary>
    /// マップの終わりのエリアの番号です
    /// </summary>
    private int areaEnd;

    /// <summary>
    /// The first round shown on the map. Derived from areaStart in Awake, it is the base for every
    /// list index in this class: list index = round - roundStart.
    /// </summary>
    int roundStart;

    int roundEnd;

    int roundCount;

    // エリア
    List<TextureMapPartsGroup> areaBg;
    // マップ報酬
    List<TextureMapPartsGroup> mapReward;
    /// <summary>
    /// Round numbers of the reward markers, in the same order as mapReward, so mapRewardNumber[k]
    /// is the round of mapReward[k].
    /// </summary>
    List<int> mapRewardNumber = new List<int>();
    // ボタン
    List<TextureMapPartsGroup> buttonRound;

    /// <summary>
    /// One number figure per round icon, kept in the same order as buttonRound.
    /// </summary>
    List<FigureSet2> buttonRoundNumber;

    TextureMapPartsGroup cloud;
    TextureMapPartsGroup warpGo;
    TextureMapPartsGroup warpBack;
    TextureMapPartsGroup buttonPlayerIcon;

    // index=(round-1) スワイプマップの一番左からの順に要素が格納されています
    public List<List<InfoUser>> FriendOnRound;       // FriendOnRound[(round-1)][i]
    List<TextureMapPartsGroup> buttonFriendIcon;
    /// <summary>
    /// Maps a round number to the friend icon placed on it. Only rounds that got a friend icon have
    /// a key, which lets Update move each icon along with its round.
    /// </summary>
    Dictionary<int, TextureMapPartsGroup> buttonFriendByRound;

    // レベル
    TextureMapPartsGroup levelPanel;
    FigureSet2 levelCount;
    TextureMapPartsGroup levelExp;
    // EP
    TextureMapPartsGroup epPanel;
    FigureSet2 epCount;
    // 現在のラウンドに注目
    TextureMapPartsGroup focusIcon;

    // Bボタン
    // メール
    TextureMapPartsGroup buttonMessage;
    // フレンド
    TextureMapPartsGroup buttonFriend;
    // オプション
    TextureMapPartsGroup buttonOption;
    // アップグレード
    TextureMapPartsGroup buttonUpgrade;
    // ランキング
    TextureMapPartsGroup buttonRanking;
    // キャラクター
    TextureMapPartsGroup buttonPaddle;

    public int RoundOffset;

    public int RoundCount;

    /// <summary>
    /// ラウンドマップの解放制限のエリア数です
    /// </summary>
    public static int AvailableAreaCountOnMap = 10;

    /// <summary>
    /// ラウンドマップの解放制限のラウンド数です
    /// </summary>
    public static int AvailableRoundCountOnMap = 10 * 15;

    /// <summary>
    /// ボタンが押せない範囲の制限を位置情報で表したものです
    /// </summary>
    public static Vector2 RestrictPosition = new Vector2(0f, -0.33f);

    /// <summary>
    /// ボタンが押せない範囲の制限をサイズで表したものです<br/>
    /// 中心位置は水平 0.00f で垂直 -0.33f の位置です
    /// </summary>
    public static Vector2 RestrictHit = new Vector2(3.96f, 3.60f);

    /// <summary>
    /// The map layout is loaded before any parts group is made, because every later step creates or
    /// places parts by their map names.
    /// </summary>
    private void Awake()
    {
        Initialize();
        InitializeMap("EADJUST");

        // 必要な変数を初期化
        this.areaStart = 1;
        this.areaEnd = AvailableAreaCountOnMap;

        // 要素を抽出
        this.roundStart = (this.areaStart - 1) * 15 + 1;
        // roundEnd comes from the static round limit, not from areaEnd, at 15 rounds per area.
        // With areaStart 1: roundStart = 0 * 15 + 1 = 1, roundEnd = 150, roundCount = 150.
        this.roundEnd = AvailableRoundCountOnMap;
        this.roundCount = this.roundEnd - this.roundStart + 1;

        // スワイプ可能にします
        Scroll = MakeSwipeScroll(this, 2, true, new Vector2(0,0), new Vector2(3.96f,5.68f), new Vector2(7.92f, 81.92f), new Vector2(3.96f,5.68f), false, RestrictPosition, RestrictHit);
        Scroll.SetScrollPositionMin(new Vector2(0,6.55f));

        // エリアの背景を追加していく
        this.areaBg = new List<TextureMapPartsGroup>();
        // Exactly eight backgrounds are made, whatever the area limit. Their names count up from
        // areaStart with two digits, so areaStart 1 gives mapbg01 to mapbg08.
        for (int i = 0; i < 8; i++)
        {
            string name = string.Format("mapbg{0:00}", areaStart + i);
            this.areaBg.Add(MakePartsGroup(name, name));
            ChangePartsSprite(name, 0, CommonController.LoadSprite(name));
            this.areaBg[i].SetScale(new Vector2(1f, 1f));
            this.areaBg[i].LinkSwipeScroll(Scroll);
        }
        // キャラクターポジションにスクロールする
        if (Type == TypeNormal)
        {
            // Starts the scroll at the icon of the player's cleared round, with the map's y
            // position negated for the scroll's coordinates.
            Scroll.SetScrollPosition(new Vector2(GetPosition("stage_icon_" + Preferences.InfoPlayer.GetClearedRound()).x, -GetPosition("stage_icon_" + Preferences.InfoPlayer.GetClearedRound()).y));

            // マップ報酬
            mapReward = new List<TextureMapPartsGroup>();
            int used;
            int mapRewardCount = 0;
            int progressRound = Preferences.InfoPlayer.GetClearedRound();
            for (int i = roundStart; i <= roundEnd; i++)
            {
                // RoundDefine is indexed directly by round number, and only rounds with a crystal
                // reward get a marker. mapRewardCount is the index of the marker just added,
                // because mapReward skips rounds without rewards.
                if (CommonController.RoundDefine[i].Crystal > 0)
                {
                    mapRewardNumber.Add(i);
                    string name = "mapreward_" + i;
                    mapReward.Add(MakePartsGroup(name, name));
                    mapReward[mapRewardCount].RestrictPosition = RestrictPosition;
                    mapReward[mapRewardCount].RestrictHit = RestrictHit;
                    mapReward[mapRewardCount].ScaleRatio = 0.9f;
                    mapReward[mapRewardCount].Hit *= 0.9f;
                    ChangePartsSprite(name, 0, "TextureParts/mapreward");
                    mapReward[mapRewardCount].LinkSwipeScroll(Scroll);
                    used = 1;
                    // Rewards on rounds below the cleared round are greyed and registered as not
                    // usable. Rounds at or above it stay usable.
                    if (i < progressRound)
                    {
                        mapReward[mapRewardCount].PartsList[0].SetColor(new Color(0.5f, 0.5f, 0.5f, 1f));
                        used = 0;
                    }
                    // Reward decide id is 52010 + round; for example, a reward on round 15 gets
                    // 52025.
                    AddTaskSetOpenCenterDecideButton(mapReward[mapRewardCount], 52010 + i, 1, used);

                    mapRewardCount++;
                }
            }

            // ラウンドアイコン
            buttonRound = new List<TextureMapPartsGroup>();
            buttonRoundNumber = new List<FigureSet2>();
            int buttonRoundCount = 0;
            for (int i = this.roundStart; i <= this.roundEnd; i++)
            {
                string name = "stage_icon_" + i;
                this.buttonRound.Add(MakePartsGroup(name, name));
                int star = Preferences.InfoPlayer.Get_RoundGetStar(i);
                int firstPlay = 0;
                int bossRace = 0;
                // Every 15th round (15, 30, …, 150), the last of each area, is a boss round.
                if (i % 15 == 0)
                {
                    bossRace = 1;
                }
                buttonRound[buttonRoundCount].RestrictPosition = RestrictPosition;
                buttonRound[buttonRoundCount].RestrictHit = RestrictHit;
                buttonRound[buttonRoundCount].Position += new Vector2(0, 0.075f);
                buttonRound[buttonRoundCount].ScaleRatio = 0.9f;
                buttonRound[buttonRoundCount].Hit *= 0.9f;
                // Sprite frame = star + firstPlay * 4 + bossRace * 8. firstPlay is always 0 here,
                // so round 30 with 2 stars uses frame 10.
                ChangePartsSprite(name, 0, "TextureParts/stageicon", star + firstPlay * 4 + bossRace * 8);
                buttonRound[buttonRoundCount].LinkSwipeScroll(Scroll);

                // 数字
                int setpos = 22;

                used = 1;
                // A round counts as locked while the round before it is uncleared. For round 1
                // this asks about round 0. A locked round is greyed, its number uses style 23
                // instead of 22, and its button is registered as not usable.
                if (Preferences.InfoPlayer.Get_RoundCleared(i - 1) == 0)    // 上のラウンドをクリアしていない
                {
                    buttonRound[buttonRoundCount].PartsList[0].SetColor(new Color(0.5f, 0.5f, 0.5f, 1.0f));
                    setpos = 23;
                    used = 0;
                }
                // ラウンド数
                buttonRoundNumber.Add(AddFigureSet2(buttonRound[buttonRoundCount], i, 9999, 9999, setpos, "{0:#,0}", true, buttonRound[buttonRoundCount].Position + new Vector2(0f, 0.08f), buttonRound[buttonRoundCount].PartsList[0].SortingOrder + 1, 0));

                // Round decide id is 50010 + round, so round 1 gets 50011.
                AddTaskSetOpenCenterDecideButton(buttonRound[buttonRoundCount], 50010 + i, 1, used);

                buttonRoundCount++;
            }

            // ユーザーアイコンを設定する
            SetUserIcon();

            // 雲
            cloud = MakePartsGroup("cloud", "cloud");
            cloud.SetScale(new Vector2(9f / 8f, 9f / 8f));
            cloud.LinkSwipeScroll(Scroll);

            // ワープ(GO)  
            warpGo = MakePartsGroup("warp_go", "warp_go");
            warpGo.SetScale(new Vector2(9f / 8f, 9f / 8f));
            warpGo.LinkSwipeScroll(Scroll);

            // ワープ(BACK)  
            warpBack = MakePartsGroup("warp_back", "warp_back");
            warpBack.SetScale(new Vector2(9f / 8f, 9f / 8f));
            warpBack.LinkSwipeScroll(Scroll);

            // レベルパネル
            levelPanel = MakePartsGroup("mp_lvbg", "mp_lvbg", "mp_lvtext");   // レベル(BG)
            RemovePartsGroup(levelPanel, "mp_eventtag", 3);             // 「イベント」タグ非表示
            RemovePartsGroup(levelPanel, "maskon_mp_expbar_bg");
            RemovePartsGroup(levelPanel, "mp_expbar");
            RemovePartsGroup(levelPanel, "maskoff_mp_expbar_outline");
            // EXP
            levelExp = MakePartsGroup("expbar03_bg", "expbar03_bg", "expbar03_outline");  // 背景, Expバーの背景
            levelExp.Position += new Vector2(0.02f, -0.16f);
            // ratio is the exp fill fraction, applied as the horizontal scale of the bar part.
            float ratio = Preferences.InfoPlayer.GetPlayerExpScale();
            levelExp.PartsList[1].SetScale(new Vector2(ratio, 1));
            // Shifts the scaled bar by half of the width it lost, taking 1.01 as the full width,
            // so its left edge stays put. For example, ratio 0.5 moves it by 1.01 * (-0.5) / 2 =
            // -0.2525.
            levelExp.PartsList[1].Position += new Vector2(1.01f * (ratio - 1) / 2, 0f);
            // LV
            levelCount = AddFigureSet2(levelPanel, Preferences.InfoPlayer.Get_Level(), ConfigPlayer.LevelMax, ConfigPlayer.LevelMax, 21, "{0:#,0}", false, GetPosition("mp_lvbg") + new Vector2(0.43f, 0.02f), UserInterfaceSortingOrderParts);

            // EPパネル
            epPanel = MakePartsGroup("mp_epbg", "mp_epbg", "mp_eventtag", 7);   // 背景, イベントアイコン

            RemovePartsGroup(epPanel, "mp_eventtag", 7);                 // イベントアイコン非表示
            // EP
            epCount = AddFigureSet2(epPanel, Preferences.InfoPlayer.Get_EnergyPoint(), 990, 990, 21, "{0:#,0}", false, GetPosition("mp_epbg") + new Vector2(0.53f, 0.02f), UserInterfaceSortingOrderParts);

            // Bボタン
            buttonMessage = MakePartsGroup("btn_mpmassage", "btn_mpmassage");
            buttonFriend = MakePartsGroup("btn_mpfriend", "btn_mpfriend");
            buttonOption = MakePartsGroup("btn_mpset", "btn_mpset");
            buttonUpgrade = MakePartsGroup("btn_mp_upgrade", "btn_mp_upgrade");
            buttonRanking = MakePartsGroup("btn_rankingmode", "btn_rankingmode");
            buttonPaddle = MakePartsGroup("btn_mpcharacter_base", "btn_mpcharacter_base");
            // Must come after buttonPaddle is created, because it swaps that part's sprite by
            // name.
            ChangeButtonCharacter();

            int onoff;

            // These four buttons always get fixed ids and are always usable.
            AddTaskSetOpenCenterDecideButton(buttonMessage, 56020, 1, 1);
            AddTaskSetOpenCenterDecideButton(buttonFriend, 56030, 1, 1);
            AddTaskSetOpenCenterDecideButton(buttonOption, 56040, 1, 1);
            AddTaskSetOpenCenterDecideButton(buttonUpgrade, 56050, 1, 1);

            onoff = 1;
            // The ranking button is locked, and shown with its off sprite, unless the development
            // flag is set or the ranking stage is open.
            if (!CommonController.DebugDevelopment && Preferences.InfoPlayer.Get_RankingStageOpened() == 0)
            {
                onoff = 0;
                buttonRanking.PartsList[0].ChangeSprite("TextureMap/btn_rankingmode_off");
            }
            AddTaskSetOpenCenterDecideButton(buttonRanking, 56060, 1, onoff);
            onoff = 1;
            // The character button stays greyed and unusable until the cleared round reaches 3.
            if (Preferences.InfoPlayer.GetClearedRound() < 3)   // 3 ラウンド目から解放
            {
                onoff = 0;
                buttonPaddle.PartsList[0].SetColor(new Color(0.5f, 0.5f, 0.5f, 1f));
            }
            AddTaskSetOpenCenterDecideButton(buttonPaddle, 56070, 1, onoff);

            focusIcon = MakePartsGroup("focus_icon", "focus_icon");
            focusIcon.AddTask(new float[] { 32, 0, 60.00f, 0.08f });
            // Lowers the focus marker's sorting order by 200 so it draws below parts at their
            // default order.
            focusIcon.PartsList[0].AddSortingOrder(-200);
            focusIcon.LinkSwipeScroll(Scroll);
        }
        CleanUp();
    }

    /// <summary>
    /// マップにユーザーアイコンを配置します
    /// </summary>
    private void SetUserIcon()
    {
        // Reads buttonRound positions and sorting orders, so it must run after the round icons are
        // built. Each call rebuilds FriendOnRound and both friend-icon collections from scratch.
        FriendOnRound = new List<List<InfoUser>>();

        // キャラクター情報をクリア
        for (int i = roundStart; i <= roundEnd; i++)
            FriendOnRound.Add(new List<InfoUser>());

        // キャラクター情報を再格納
        for (int i = 0; i < ServerAPIController.SACGameFriend.Count; i++)
        {
            // The cleared round is computed on each friend before it is read on the next line.
            InfoUser current = ServerAPIController.SACGameFriend[i];
            // キャラクターのクリアラウンドを情報から計算する
            current.CalculateClearedRound();

            int targetRound = current.GetClearedRound();
            // Friends whose cleared round falls outside roundStart..roundEnd are left off the map.
            if (targetRound >= roundStart && targetRound <= roundEnd)
                FriendOnRound[targetRound - roundStart].Add(current);
        }

        buttonFriendIcon = new List<TextureMapPartsGroup>();
        buttonFriendByRound = new Dictionary<int, TextureMapPartsGroup>();

        int buttonFriendCount = 0;
        for (int i = roundStart; i <= roundEnd; i++)
        {
            // The player's own round always gets the player icon, so no friend icon is drawn there
            // even if friends are on that round.
            if (i == Preferences.InfoPlayer.GetClearedRound())
            {
                // The icon sits 0.48 above its round icon, the same offset Update reapplies each
                // frame.
                buttonPlayerIcon = MakePartsGroup(buttonRound[i - roundStart].Position + new Vector2(0f, 0.48f));
                buttonPlayerIcon.RestrictPosition = RestrictPosition;
                buttonPlayerIcon.RestrictHit = RestrictHit;
                buttonPlayerIcon.Hit = new Vector2(0.22f, 0.22f);

                var part = TextureMapParts.Request();
                buttonPlayerIcon.Add(part);
                part.Position = new Vector2(0f, 0f);
                // The icon is given the round icon's sorting order, so it is drawn at that icon's
                // level.
                AddUserIcon(buttonPlayerIcon, Preferences.InfoPlayer, buttonPlayerIcon.Position, new Vector2(1f, 1f), buttonRound[i - roundStart].PartsList[0].SortingOrder);

                // The player icon has the fixed decide id 56010.
                AddTaskSetOpenCenterDecideButton(buttonPlayerIcon, 56010, 1, 1);

                buttonPlayerIcon.LinkSwipeScroll(Scroll);
            }
            else
            {
                var rnd = FriendOnRound[i - roundStart].Count;
                if (rnd > 0)
                {
                    // Picks one friend at random per round. The integer Range excludes its upper
                    // bound, so the index runs from 0 to rnd - 1.
                    InfoUser ruser = FriendOnRound[i - roundStart][UnityEngine.Random.Range(0, rnd)];
                    buttonFriendIcon.Add(MakePartsGroup(buttonRound[i - roundStart].Position + new Vector2(0f, 0.48f)));
                    buttonFriendIcon[buttonFriendCount].RestrictPosition = RestrictPosition;
                    buttonFriendIcon[buttonFriendCount].RestrictHit = RestrictHit;
                    buttonFriendIcon[buttonFriendCount].Hit = new Vector2(0.22f, 0.22f);

                    var part = TextureMapParts.Request();
                    buttonFriendIcon[buttonFriendCount].Add(part);
                    // Keyed by round number so that Update can find the icon.
                    buttonFriendByRound.Add(i, buttonFriendIcon[buttonFriendCount]);
                    part.Position = new Vector2(0f, 0f);
                    AddUserIcon(buttonFriendIcon[buttonFriendCount], ruser, buttonFriendIcon[buttonFriendCount].Position, new Vector2(1f, 1f), buttonRound[i - roundStart].PartsList[0].SortingOrder);

                    // Friend decide ids use the list index (round - roundStart), not the round.
                    // With roundStart 1, the friend on round 5 gets 54014.
                    AddTaskSetOpenCenterDecideButton(buttonFriendIcon[buttonFriendCount], 54010 + i - roundStart, 1, 1);

                    buttonFriendIcon[buttonFriendCount].LinkSwipeScroll(Scroll);

                    buttonFriendCount++;
                }
            }
        }
    }

    private void Start()
    {

    }

    private void Update()
    {
        if (Type == TypeNormal)
        {
            // レベル(BG)
            levelCount.Set(Preferences.InfoPlayer.Get_Level());
            // EP
            epCount.Set(Preferences.InfoPlayer.Get_EnergyPoint());

            // ラウンド用アイコンの上下移動
            for (int i = 0; i < buttonRound.Count; i++)
            {
                // Bob offset with a period of 120 GeneralTimer units, an amplitude of 0.05, and a
                // phase shift of 77 units per icon so neighbours don't move in step. For example,
                // icon 0 at timer 30 gets sin(π/2) * 0.05 = 0.05.
                Vector2 offset = new Vector2(0f, Mathf.Sin((GeneralTimer + 77 * i) / 120f * 3.1415927f * 2f) * 0.05f);
                this.buttonRound[i].SetPosition2(offset);
                if (i + roundStart == Preferences.InfoPlayer.GetClearedRound())
                {
                    // The user icons copy their round icon's base position plus 0.48 and the same
                    // offset, so they bob together with it.
                    buttonPlayerIcon.Position = this.buttonRound[i].Position + new Vector2(0f, 0.48f);
                    buttonPlayerIcon.SetPosition2(offset);
                }
                if (buttonFriendByRound.ContainsKey(i + roundStart))
                {
                    buttonFriendByRound[i + roundStart].Position = this.buttonRound[i].Position + new Vector2(0f, 0.48f);
                    buttonFriendByRound[i + roundStart].SetPosition2(offset);
                }
            }
            // Keeps the focus marker 0.25 below the cleared round's icon, found at list index
            // clearedRound - roundStart.
            focusIcon.Position = this.buttonRound[Preferences.InfoPlayer.GetClearedRound() - roundStart].Position + new Vector2(0f, -0.25f);
        }

        // When the pre-process step returns true, the mode switch and post-process are skipped for
        // this frame.
        if (ModePreProcess())
            return;

        switch (Mode)
        {
            case 0:
                // On the first frame of mode 0, pushed state is cleared before input is turned
                // back on, so an earlier press is not taken as a new one.
                if (ModeTimer == 0)
                {
                    ResetPushed();
                    SetEnabled(true);
                }
                break;
        }

        ModePostProcess();
    }

    /// <summary>
    /// ボタンのキャラクターを更新する
    /// </summary>
    public void ChangeButtonCharacter()
    {
        // PaddleDefine is indexed by the equipped id. Its Image number forms both sprite names
        // with three digits; for example, Image 7 gives character007 and charactericonC007.
        var currentPaddle = CommonController.PaddleDefine[Preferences.InfoPlayer.Get_PaddleEquipped()];
        ChangePartsSprite("btn_mpcharacter_base", 0, CommonController.LoadSprite(string.Format("character{0:000}", currentPaddle.Image), string.Format("charactericonC{0:000}", currentPaddle.Image)));
    }

    /// <summary>
    /// 操作可能かどうかを切り替えます
    /// </summary>
    /// <param name="enabled"></param>
    public void SetEnabled(bool enabled)
    {
        for (int i = 0; i < this.areaBg.Count; i++)
            this.areaBg[i].Enabled = enabled;

        // 0 equals TypeNormal. In any other mode the parts below were never created, so only the
        // backgrounds are switched.
        if (Type == 0)
        {
            for (int i = 0; i < this.mapReward.Count; i++)
                this.mapReward[i].Enabled = enabled;

            for (int i = 0; i < this.buttonRound.Count; i++)
                this.buttonRound[i].Enabled = enabled;

            for (int i = 0; i < this.buttonRoundNumber.Count; i++)
                this.buttonRoundNumber[i].EnabledFigure = enabled;

            buttonPlayerIcon.Enabled = enabled;
            for (int i = 0; i < this.buttonFriendIcon.Count; i++)
                this.buttonFriendIcon[i].Enabled = enabled;

            cloud.Enabled = enabled;
            levelCount.EnabledFigure = enabled;
            levelPanel.Enabled = enabled;
            levelExp.Enabled = enabled;
            epCount.EnabledFigure = enabled;
            epPanel.Enabled = enabled;
            focusIcon.Enabled = enabled;
            buttonMessage.Enabled = enabled;
            buttonFriend.Enabled = enabled;
            buttonOption.Enabled = enabled;
            buttonUpgrade.Enabled = enabled;
            buttonRanking.Enabled = enabled;
            buttonPaddle.Enabled = enabled;
        }
    }

    /// <summary>
    /// パーツグループの表示を切り替えます
    /// </summary>
    /// <param name="active">すべての要素をこの値で置き換えます</param>
    public void SetActive(bool active)
    {
        // Unlike SetEnabled, which flips each group's Enabled flag, this activates or deactivates
        // the parts' GameObjects.
        for (int i = 0; i < this.areaBg.Count; i++)
            this.areaBg[i].gameObject.SetActive(active);

        // In any mode other than normal, only the backgrounds exist, so the method stops after
        // them.
        if (Type != TypeNormal)
            return;

        for (int i = 0; i < this.mapReward.Count; i++)
            this.mapReward[i].gameObject.SetActive(active);

        for (int i = 0; i < this.buttonRound.Count; i++)
            this.buttonRound[i].gameObject.SetActive(active);

        for (int i = 0; i < this.buttonRoundNumber.Count; i++)
            this.buttonRoundNumber[i].gameObject.SetActive(active);

        buttonPlayerIcon.gameObject.SetActive(active);
        for (int i = 0; i < this.buttonFriendIcon.Count; i++)
            this.buttonFriendIcon[i].gameObject.SetActive(active);

        cloud.gameObject.SetActive(active);
        levelCount.gameObject.SetActive(active);
        levelPanel.gameObject.SetActive(active);
        levelExp.gameObject.SetActive(active);
        epCount.gameObject.SetActive(active);
        epPanel.gameObject.SetActive(active);
        focusIcon.gameObject.SetActive(active);
        buttonMessage.gameObject.SetActive(active);
        buttonFriend.gameObject.SetActive(active);
        buttonOption.gameObject.SetActive(active);
        buttonUpgrade.gameObject.SetActive(active);
        buttonRanking.gameObject.SetActive(active);
        buttonPaddle.gameObject.SetActive(active);
    }
}
