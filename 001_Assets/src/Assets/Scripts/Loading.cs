/*
 * Keeps one persistent loading overlay built from sprite parts, with an optional tip text and a
 * character card, and animates it once per frame. Awake creates the singleton and its sprites,
 * Prepare later adds the text and character objects, and the static On/Off, Force*, Message* and
 * Character* calls only set flags that Update reads to decide what is visible. Visibility takes
 * ForceOn first, then ForceOff, then the plain display flag. The parts, flags and content are
 * static, so callers use the class without holding the instance. Taps, and each change from shown
 * to hidden, pick a new random tip and character.
 */
using System.Collections.Generic;
using UnityEngine;

public class Loading : MonoBehaviour
{
    /// <summary>
    /// Set by the first Loading to wake; later copies destroy themselves, so Update and CheckOn
    /// work on this one object.
    /// </summary>
    private static Loading instance = null;
    /// <summary>
    /// Sprite resource paths, indexed like partsPosition and partsList: 0 background, 1 pulsing
    /// part, 2–3 alternating frames, 4–19 sixteen fading segments, 20–21 shown with the tip, 22
    /// shown with the character card.
    /// </summary>
    private static string[] partsName = new string[]
    {
        "TextureMap/bg_black",
        "TextureParts/loading",
        "TextureParts/loading_invader01",
        "TextureParts/loading_invader02",
        "TextureParts/loading_line01",
        "TextureParts/loading_line02",
        "TextureParts/loading_line03",
        "TextureParts/loading_line04",
        "TextureParts/loading_line05",
        "TextureParts/loading_line06",
        "TextureParts/loading_line07",
        "TextureParts/loading_line08",
        "TextureParts/loading_line09",
        "TextureParts/loading_line10",
        "TextureParts/loading_line11",
        "TextureParts/loading_line12",
        "TextureParts/loading_line13",
        "TextureParts/loading_line14",
        "TextureParts/loading_line15",
        "TextureParts/loading_line16",
        "TextureMap/window_message",
        "TextureMap/navico_message",
        "TextureParts/loadingchrwin"
    };
    /// <summary>
    /// Each row is x, y, width, height in pixels from the top-left of a 792×1136 canvas, which row
    /// 0 covers. Awake turns the centre into world units: row 1 gives ((271 + 142 − 396) / 100,
    /// (−691 − 25.5 + 568) / 100) = (0.17, −1.485).
    /// </summary>
    private static float[,] partsPosition = new float[,]
    {
        {   0f,   0f, 792f, 1136f},
        { 271f, 691f, 284f,   51f},
        { 288f, 476f, 216f,  184f},
        { 288f, 476f, 216f,  182f},
        { 374f, 436f,  44f,   64f},
        { 407f, 443f,  54f,   65f},
        { 436f, 466f,  62f,   63f},
        { 456f, 503f,  65f,   54f},
        { 464f, 546f,  64f,   44f},
        { 455f, 578f,  67f,   56f},
        { 435f, 606f,  64f,   65f},
        { 406f, 627f,  56f,   67f},
        { 374f, 636f,  44f,   64f},
        { 330f, 627f,  56f,   67f},
        { 293f, 606f,  65f,   65f},
        { 270f, 578f,  67f,   56f},
        { 264f, 546f,  64f,   44f},
        { 270f, 502f,  67f,   56f},
        { 293f, 465f,  65f,   65f},
        { 330f, 442f,  56f,   67f},
        {  95f, 812f, 602f,  249f},
        { 114f, 787f, 179f,  256f},
        { 101f, 691f, 591f,  365f}
    };
    /// <summary>
    /// Tips for the message window; MessageAdvance picks one at random.
    /// </summary>
    private static string[] messageText = new string[] 
    {
        "ステージモードとランキングモー\nドではエナジー(体力)と交換する\nEPの量が違います。ステージは\n20EP、ランキングは10EPです。",
        "EP(エナジーポイント)を貯めると\nエナジー(体力)と交換できます。\nEPは友だちと送り合うことで\n取得することができます。",
        "友だちを招待するとメダルやEPが\nもらえます。たくさん招待すると\n更にクリスタルや限定キャラが\nゲットできます！",
        "ランキングモードはステージ20を\nクリアすると遊べるようになりま\nす。上位にランクインするとステ\nキな報酬がもらえますよ！",
        "ランキングモードはLINE友だちや\n全国のライバルとハイスコアを競\nい合うモードです。スコアは毎週\n日曜24時にリセットされます。",
        "敵弾やボールをバウスで下から打\nち出すように跳ね返すと、真上に\nすばやく飛ぶスマッシュになりま\nす！",
        "敵弾を画面下に落とさず打ち返し\n連続して敵を倒すとコンボ発生！\nコンボが繋がれば繋がるほど高ス\nコアを狙えますよ！",
        "敵弾を跳ね返すか、ATK UPアイテ\nムを取得すると画面左右のゲージ\nにチャージが貯まります。MAXで\nアタックタイムに突入します！",
        "アタックタイム中は制限時間が減\nりません。敵の動きもスロウにな\nるので敵を一網打尽にする大チャ\nンスです！",
        "敵弾やボールは受けたバウスの場\n所により反射する方向が変わりま\nす！ 敵やブロックを狙って上手に\n反射させましょう！",
        "ブロックには攻撃を1回当てると\n破壊できるノーマル、最大3回当\nてると破壊できるシルバー、破壊\n不可能なゴールドが存在します！",
        "インベーダーには攻撃を1回当て\nると破壊できるノーマル、最大\n3回当てると破壊できるシルバー\n破壊不能なゴールドが存在します！",
        "UFOはインベーダーとは違った特\n殊な攻撃をしてきます！ チャージ\nが貯まり易い攻撃が多いので反撃\nのチャンスになります！",
        "アップグレードすると、チャージ\nが早く貯まったり、アタックタイ\nムが延びたり、TIME UPアイテム\nの効果が増加したりします！",
        "メダルが貯まったらアップグレー\nドをしてみてくださいね。難しい\nステージをクリアできたりハイ\nスコアを更新できるかも!?",
        "アタックタイム時の弓はタップし\nた場所に移動させることができま\nす。撃ちたい場所を選んでから、\nボールを発射できますよ！",
        "ゲーム中に落ちてくるアイテムを\nしっかり拾うのがコツです！ 時間\n回復やチャージが貯まるなど、\nいいことがありますよ♪",
        "スタート時に選べるブーストアイ\nテムにはプレイを有利に進められ\nるものがたくさんありますよ！\nぜひ使ってみてくださいね！",
        "キャラは、あなたのプレイを助け\nる特殊なスキルを持っています。\nゲーム中に落ちてくるスキルアイ\nテムを拾うとスキル発動します！",
        "クリアできないステージがあった\nらセットしてるキャラを変えてみ\nるといいかもしれません。簡単に\nクリアできることがあります！",
        "ステージクリア時にもらえる★の\n数はスコアに応じて変わります。\n全ステージ★3つを目指してみて\nくださいね！",
        "◆ボム◆\n反射弾やボールを当てると矢印の\n方向に爆発し、ブロックや敵に\nダメージを与えられます！",
        "◆コア◆\n破壊するとステージクリアとなる\nギミックです！ 複数ある場合は全\nて破壊する必要があります。",
        "◆ゴールド変化スイッチ◆\n破壊するとゴールドブロックが\nノーマルへ変化します！ 複数ある\n場合は全て破壊してください。",
        "◆アクセルエリア◆\nアクセルエリアの上を通過すると\nボールや敵弾、反射弾の軌道が変\n化します。",
        "◆インベーダー変化スイッチ◆\n破壊でゴールドインベーダーが\nノーマルへ変化します。複数ある\n場合は全て破壊してください。",
        "◆タイム延長◆\nセットするとゲームの制限時間が\n20%増えます。時間が足りない\nステージで使ってみてください！",
        "◆ファイナルアタック◆\nセットするとタイムアップ後に\n1度だけアタックタイムで復活し\nて最後の攻撃ができます。",
        "◆ボールパワーアップ◆\nセットするとボールの攻撃力が\n2倍になります。ボスやシルバー\nブロックに効果的です！",
        "◆エクスパンド◆\nセットするとバウスの長さが50%\nアップします。敵弾やボールを拾\nい易く、高コンボを狙えます！"
    };
    /// <summary>
    /// Character ids the card may show; each one indexes CommonController.PaddleDefine.
    /// </summary>
    private static int[] characterTable = new int[]
    {
        18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29
    };

    /// <summary>
    /// Sprite objects in partsName order, filled once in Awake.
    /// </summary>
    private static List<GameObject> partsList = new List<GameObject>();
    /// <summary>
    /// Alphas for parts 4–19; index k starts at 0.25 + 0.05k.
    /// </summary>
    private static List<float> partsAlpha = new List<float>();
    /// <summary>
    /// display is set by On/Off; the two force flags are set by ForceOn/ForceOff and cleared
    /// together only by ForceReset.
    /// </summary>
    private static bool display, displayForceOn, displayForceOff;
    /// <summary>
    /// Frame counter for the animations, raised by one in each Update.
    /// </summary>
    private static float timer;
    /// <summary>
    /// enable is this frame's visibility and enableOld last frame's, so Update can detect the
    /// overlay going from shown to hidden.
    /// </summary>
    private static bool enableOld, enable;
    /// <summary>
    /// True once Prepare has run; stops a second Prepare and keeps Update off the text and
    /// character objects before they exist.
    /// </summary>
    private static bool prepared;

    private static bool messageDisplay;
    /// <summary>
    /// Index into messageText of the shown tip; -1 before the first pick.
    /// </summary>
    private static int messageNumber;
    private static FontLetterSet message;

    private static bool characterDisplay;
    /// <summary>
    /// Character id from characterTable now shown; -1 before the first pick.
    /// </summary>
    private static int characterNumber;
    private static Character character;
    private static PaddleRankIcon paddleRankIcon;
    private static FontLetterSet characterName;
    private static FontLetterSet characterGameName;
    private static FontLetterSet[] characterSkillName = new FontLetterSet[2];

    private void Awake()
    {
        // A duplicate destroys its own GameObject and returns, leaving the first instance and its
        // parts in charge.
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
            instance = this;
        enable = enableOld = false;
        prepared = false;
        GameObject spritePrefab = Resources.Load("Prefab/SpritePrefab") as GameObject;
        for(int i = 0; i < partsName.Length; i++)
        {
            GameObject parts = Instantiate(spritePrefab) as GameObject;
            parts.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(partsName[i]);
            // Centre of the pixel rectangle, shifted so the canvas centre is the origin and
            // divided by 100; y is negated because pixel rows grow downward.
            parts.transform.position = new Vector2((partsPosition[i, 0] + partsPosition[i, 2] / 2f - 396f) / 100f, (-partsPosition[i, 1] - partsPosition[i, 3] / 2f + 568f) / 100f);
            // Sorting orders 30000–30022 place the overlay parts in index order; the objects from
            // Prepare use 30100 and above, so they draw over the parts.
            parts.renderer.sortingOrder = i + 30000;
            // Only parts 1–19 follow this object's transform, which Update lifts while the
            // character card shows; the background and the windows keep their place.
            if(1 <= i && i <= 19)
                parts.transform.parent = transform;
            DontDestroyOnLoad(parts);
            partsList.Add(parts);
        }
        // The tip and character windows start hidden; Update only switches them after Prepare.
        for(int i = 20; i < partsName.Length; i++)
            partsList[i].renderer.enabled = false;
        // Builds 0.25, 0.30 … 1.0 for the sixteen segments, so the last segment is brightest and
        // the others fade behind it.
        for(int i = 15; i >= 0; i--)
            partsAlpha.Add(1f - i * 0.05f);
        // Leaves the tip and card flags off and sets ForceOff, so the overlay stays hidden until
        // ForceOn, or ForceReset followed by On.
        MessageOff();
        CharacterOff();
        Off();
        ForceOff();
        DontDestroyOnLoad(gameObject);
    }
    /// <summary>
    /// Creates the tip text, character, rank icon, name and two skill texts, keeps each across
    /// scene loads, and places them by offsets from window part 20 or 22. It then fills them with a
    /// first random tip and character. Later calls return at once.
    /// </summary>
    public static void Prepare()
    {
        if(prepared)
            return;
        prepared = true;
        GameObject fontLetterSetPrefab = Instantiate(Resources.Load("Prefab/FontLetterSetPrefab")) as GameObject;
        message = fontLetterSetPrefab.GetComponent<FontLetterSet>();
        // Offsets are in world units from the window's centre; the tip text starts up and to the
        // left of it.
        Vector2 messagePosition = partsList[20].transform.position;
        messagePosition += new Vector2(-1.12f, 0.64f);
        message.Initialize(
            string.Empty, 
            messagePosition, 
            new Vector2(1f, 1f), 
            new Color(1f, 1f, 1f, 1f), 
            new Vector2(0f, 0f), 
            0.32f, 
            false, 
            false, 
            30100, 
            0);
        DontDestroyOnLoad(message);
        // -1 matches no index, so the first MessageAdvance keeps whatever it rolls.
        messageNumber = -1;
        MessageAdvance();
        GameObject characterPrefab = Instantiate(Resources.Load("Prefab/CharacterPrefab")) as GameObject;
        character = characterPrefab.GetComponent<Character>();
        Vector2 characterPosition = partsList[22].transform.position;
        characterPosition += new Vector2(-1.6f, 0f);
        character.Initialize(0, 0, characterPosition, Character.ScaleLoading, 30110, 0);
        DontDestroyOnLoad(character);
        GameObject paddleRankIconPrefab = Instantiate(Resources.Load("Prefab/PaddleRankIconPrefab")) as GameObject;
        paddleRankIcon = paddleRankIconPrefab.GetComponent<PaddleRankIcon>();
        Vector2 paddleRankIconPosition = partsList[22].transform.position;
        paddleRankIconPosition += new Vector2(-2.21f, 1.08f);
        paddleRankIcon.Initialize(0, paddleRankIconPosition, new Vector2(1f, 1f), 30120, 0);
        DontDestroyOnLoad(paddleRankIcon);
        GameObject fontLetterSetPrefab2 = Instantiate(Resources.Load("Prefab/FontLetterSetPrefab")) as GameObject;
        characterName = fontLetterSetPrefab2.GetComponent<FontLetterSet>();
        Vector2 characterNamePosition = partsList[22].transform.position;
        characterNamePosition += new Vector2(1.08f, 1.16f);
        characterName.Initialize(
            string.Empty,
            characterNamePosition,
            new Vector2(1f, 1f),
            new Color(1f, 1f, 1f, 1f),
            new Vector2(0f, 0f),
            0.32f,
            true,
            true,
            30130,
            0);
        DontDestroyOnLoad(characterName);
        GameObject fontLetterSetPrefab3 = Instantiate(Resources.Load("Prefab/FontLetterSetPrefab")) as GameObject;
        characterGameName = fontLetterSetPrefab3.GetComponent<FontLetterSet>();
        Vector2 characterGameNamePosition = partsList[22].transform.position;
        characterGameNamePosition += new Vector2(1.18f, 0.38f);
        characterGameName.Initialize(
            string.Empty,
            characterGameNamePosition,
            new Vector2(0.9f, 0.9f),
            new Color(1f, 1f, 1f, 1f),
            new Vector2(0f, 0f),
            0.32f,
            true,
            true,
            30130,
            0);
        DontDestroyOnLoad(characterGameName);
        for(int i = 0; i < 2; i++)
        {
            GameObject fontLetterSetPrefab4 = Instantiate(Resources.Load("Prefab/FontLetterSetPrefab")) as GameObject;
            characterSkillName[i] = fontLetterSetPrefab4.GetComponent<FontLetterSet>();
            Vector2 characterSkillNamePosition = partsList[22].transform.position;
            // The two skill lines sit 0.4 units apart, at y offsets -0.57 and -0.97.
            characterSkillNamePosition += new Vector2(1.18f, -0.57f - 0.4f * i);
            characterSkillName[i].Initialize(
                string.Empty,
                characterSkillNamePosition,
                new Vector2(0.9f, 0.9f),
                new Color(1f, 1f, 1f, 1f),
                new Vector2(0f, 0f),
                0.32f,
                true,
                true,
                30130,
                0);
            DontDestroyOnLoad(characterSkillName[i]);
        }
        // The texts start hidden; Update sets their Enabled state on every frame from the display
        // flags.
        message.Enabled = characterName.Enabled = characterGameName.Enabled = (characterSkillName[0].Enabled = characterSkillName[1].Enabled = false);
        characterNumber = -1;
        CharacterAdvance();
    }
    private void Start()
    {
    }
    private void Update()
    {
        enableOld = enable;
        enable = false;
        // ForceOn beats ForceOff, which beats display; ForceOff has no effect while ForceOn is
        // still set, until ForceReset clears both.
        if(displayForceOn)
            enable = true;
        else if(displayForceOff)
            enable = false;
        else
            enable = display;
        // The instance's own renderer mirrors the result, which is what CheckOn reports.
        instance.renderer.enabled = enable;
        for(int i = 0; i < 20; i++)
            partsList[i].renderer.enabled = enable;
        if(instance.renderer.enabled)
        {
            // Casting before dividing makes the two frames swap every 10 frames: timer 0–9 shows
            // part 2, 10–19 part 3.
            if(((int)timer / 10) % 2 == 0)
            {
                partsList[2].renderer.enabled = true;
                partsList[3].renderer.enabled = false;
            }
            else
            {
                partsList[2].renderer.enabled = false;
                partsList[3].renderer.enabled = true;
            }
        }
        Color color = new Color(1f ,1f, 1f, 1f);
        // Every fourth frame each segment dims by 0.05 and resets to 1 once at or below 0.2, so
        // the brightest spot steps one segment along the ring; the segment starting at 0.25 resets
        // on its first or second step.
        if(timer % 4 == 0)
        {
            for(int i = 15; i >= 0; i--)
            {
                partsAlpha[i] -= 0.05f;
                if(partsAlpha[i] <= 0.2f)
                    partsAlpha[i] = 1f;
                color.a = partsAlpha[i];
                partsList[i + 4].GetComponent<SpriteRenderer>().color = color;
            }
        }
        // |sin| repeats every 40 frames, so part 1 pulses between alpha 0.5 (timer 0, 40, …) and 1
        // (timer 20, 60, …).
        color.a = Mathf.Abs(Mathf.Sin(timer / 40f * Mathf.PI)) * 0.5f + 0.5f;
        partsList[1].GetComponent<SpriteRenderer>().color = color;
        // Default position; set to (0, 1.5) below while the character card shows, lifting parts
        // 1–19 with it.
        transform.position = new Vector2(0f, 0f);
        if(prepared)
        {
            partsList[20].renderer.enabled = (enable && messageDisplay);
            partsList[21].renderer.enabled = (enable && messageDisplay);
            message.Enabled = (enable && messageDisplay);
            partsList[22].renderer.enabled = (enable && characterDisplay);
            character.Enabled = (enable && characterDisplay);
            paddleRankIcon.Enabled = (enable && characterDisplay);
            characterName.Enabled = (enable && characterDisplay);
            characterGameName.Enabled = (enable && characterDisplay);
            for(int i = 0; i < 2; i++)
                characterSkillName[i].Enabled = (enable && characterDisplay);
            if(messageDisplay)
            {
                // A tap, read on mouse-button release, shows the next tip while the overlay is
                // visible and no exit-confirm dialogue is open.
                if(enable && Input.GetMouseButtonUp(0) && UserInterfaceController.exitConfirm == null)
                    MessageAdvance();
                transform.position = new Vector2(0f, 0f);
            }
            if(characterDisplay)
            {
                if(enable && Input.GetMouseButtonUp(0) && UserInterfaceController.exitConfirm == null)
                    CharacterAdvance();
                transform.position = new Vector2(0f, 1.5f);
            }
            // On the frame the overlay goes from shown to hidden, both tip and character change so
            // the next showing differs.
            if(enableOld && !enable)
            {
                MessageAdvance();
                CharacterAdvance();
            }
        }
        // Counts only the frames this Update runs, with no reset, so the animation phases continue
        // across showings.
        timer++;
    }
    /// <summary>
    /// Sets only the plain flag, which decides visibility only while neither force flag is set.
    /// </summary>
    public static void On()
    {
        display = true;
    }
    public static void Off()
    {
        display = false;
    }
    /// <summary>
    /// Clears both force flags, returning visibility to On/Off.
    /// </summary>
    public static void ForceReset()
    {
        displayForceOn = displayForceOff = false;
    }
    public static void ForceOn()
    {
        displayForceOn = true;
    }
    public static void ForceOff()
    {
        displayForceOff = true;
    }
    /// <summary>
    /// Reports the visibility applied in the last Update, so a flag changed since then is not seen
    /// until the next frame.
    /// </summary>
    public static bool CheckOn()
    {
        return instance.renderer.enabled;
    }

    public static void MessageOn()
    {
        messageDisplay = true;
    }
    public static void MessageOff()
    {
        messageDisplay = false;
    }
    public static void CharacterOn()
    {
        characterDisplay = true;
    }
    public static void CharacterOff()
    {
        characterDisplay = false;
    }

    /// <summary>
    /// Needs Prepare to have run, since message is created there. The int Random.Range excludes its
    /// upper bound; a roll equal to the current tip steps to the next one, wrapping: with 30 tips,
    /// current 29 and roll 29 give 0. So with more than one tip, none appears twice in a row.
    /// </summary>
    public static void MessageAdvance()
    {
        int newMessageNumber = Random.Range(0, messageText.Length);
        if(newMessageNumber == messageNumber)
            newMessageNumber = (newMessageNumber + 1) % messageText.Length;
        messageNumber = newMessageNumber;
        message.Change(messageText[messageNumber]);
    }
    /// <summary>
    /// Same no-repeat rule on characterTable entries: current 29 and a roll of index 11 (29) move
    /// to index 0, giving 18. The chosen id selects a PaddleDefine entry whose Rank, Name and
    /// Instruction fill the card, and whose Skill[0] and Skill[1] index SkillDefine for the two
    /// skill names.
    /// </summary>
    public static void CharacterAdvance()
    {
        int characterTableNumber = Random.Range(0, characterTable.Length);
        if(characterTable[characterTableNumber] == characterNumber)
            characterTableNumber = (characterTableNumber + 1) % characterTable.Length;
        characterNumber = characterTable[characterTableNumber];
        ConfigPaddle paddleDefine = CommonController.PaddleDefine[characterNumber];
        character.Change2(characterNumber, 0);
        paddleRankIcon.Change(paddleDefine.Rank);
        characterName.Change(paddleDefine.Name);
        characterGameName.Change(paddleDefine.Instruction);
        for(int i = 0; i < 2; i++)
        {
            ConfigSkill paddleSkill = CommonController.SkillDefine[paddleDefine.Skill[i]];
            characterSkillName[i].Change(paddleSkill.Name);
        }
    }
}
