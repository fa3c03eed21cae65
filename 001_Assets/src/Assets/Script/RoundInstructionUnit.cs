/*
 * Shows one ranked player entry in a swipe-scrolled list: a user icon, a rank badge for ranks 1 to
 * 3 only, the player's name and their high score for the current round. Initialize creates each
 * part from its prefab, places it at the unit position plus a fixed offset, adds it to the given
 * TextureMapPartsGroup and links it to the same SwipeScroll. Initialize must run before the first
 * Update, because Display reads the parts and scroll it stores. After that, Update shows or hides
 * the parts each frame based on the scroll and passes Enabled down to them. Finish tears down the
 * parts, the scroll and this object.
 */
using UnityEngine;
using System;

public class RoundInstructionUnit : MonoBehaviour
{
    /// ユーザーアイコンのオブジェクトが格納されています
    public GameObject UserIconPrefab;
    /// ユーザーアイコンランクのオブジェクトが格納されています
    public GameObject UserIconRankPrefab;
    /// アルファベットのオブジェクトが格納されています
    public GameObject FontLetterSetPrefab;
    /// 数字のオブジェクトが格納されています
    public GameObject FigureSetPrefab;

    /// このオブジェクトのテクスチャマップパーツのグループへのポインター
    private TextureMapPartsGroup parent;
    /// 位置情報
    private Vector2 position;
    /// TextureMapPartsGroup割り当て時につなげられるスワイプスクロールリスト
    private SwipeScroll swipeScroll;

    /// ユーザーアイコンのポインター
    private UserIcon userIcon;
    /// ユーザーアイコンランクのポインター
    private UserIconRank userIconRank;
    /// ユーザーの名前
    private FontLetterSet fontLetterSetName;
    /// スコア
    private FontLetterSet fontLetterSetScore;

    /// 操作可能かどうか
    public bool Enabled;

    /// 1ユニットあたりのオフセットです
    public static Vector2 Step = new Vector2(2.24f, 0.00f);
    /// ユーザーアイコンのオフセットです
    public static Vector2 OffsetUserIcon = new Vector2(-0.56f, 0.00f);
    /// ユーザーアイコンランクのオフセットです
    public static Vector2 OffsetUserIconRank = OffsetUserIcon + new Vector2(-0.21f, 0.23f);
    /// ボタンのオフセットです
    public static Vector2 OffsetButton = new Vector2(0.50f, +0.22f);
    /// ユーザー名のオフセットです
    public static Vector2 OffsetName = new Vector2(0.50f, -0.14f);
    /// スコアのオフセットです
    public static Vector2 OffsetScore = new Vector2(0.50f, -0.36f);

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        // While the system is paused, Display is skipped, so visibility and Enabled keep their
        // last values.
        if (CommonController.SystemPause)
            return;

        Display();
    }

    /// <summary>
    /// 表示状態を更新します
    /// </summary>
    private void Display()
    {
        // Visibility is set by whether the scroll reports this unit's stored position as active.
        // Enabled is copied to every part each frame, so a change to the public field takes effect
        // on the next unpaused Update.
        SetActive(swipeScroll.CheckUnitActive(this.position));
        userIcon.Enabled = Enabled;
        // The badge exists only for ranks 1 to 3, so it may be null here.
        if (userIconRank != null)
            userIconRank.Enabled = Enabled;
        fontLetterSetName.Enabled = Enabled;
        fontLetterSetScore.Enabled = Enabled;
    }

    /// <summary>
    /// インスタンスを初期化して、親オブジェクトに割り当てます
    /// </summary>
    /// <param name="group">親オブジェクトのポインター</param>
    /// <param name="swipeScroll">スワイプスクロールのポインター</param>
    /// <param name="infoUser">ユーザー情報のポインター</param>
    /// <param name="rank">ユーザーの順位</param>
    /// <param name="position">位置情報</param>
    public void Initialize(TextureMapPartsGroup group, SwipeScroll swipeScroll, InfoUser infoUser, int rank, Vector2 position, int sortingOrder, int materialType)
    {
        // These are stored first because Display, called at the end of this method and from
        // Update, reads the scroll and position.
        this.parent = group;
        this.position = position;
        this.swipeScroll = swipeScroll;

        // user icon
        GameObject prefab = UnityEngine.Object.Instantiate(this.UserIconPrefab) as GameObject;
        userIcon = prefab.GetComponent<UserIcon>();
        // The icon sits 0.56 left of the unit position at scale 1.35.
        userIcon.Initialize(infoUser, position + OffsetUserIcon, new Vector2(1.35f, 1.35f), sortingOrder, materialType);
        group.Add(userIcon);
        userIcon.LinkSwipeScroll(this.swipeScroll);

        // user icon rank
        if (rank >= 1 && rank <= 3)
        {
            // For any other rank, including 0 or negative values, userIconRank stays null and
            // every later use checks for that.
            prefab = UnityEngine.Object.Instantiate(this.UserIconRankPrefab) as GameObject;
            userIconRank = prefab.GetComponent<UserIconRank>();
            // The badge offset is the icon offset plus (-0.21, 0.23), giving (-0.77, 0.23). It
            // uses a sorting order two above the icon so it draws on top of the icon.
            userIconRank.Initialize(rank, position + OffsetUserIconRank, new Vector2(1.00f, 1.00f), sortingOrder + 2, materialType);
            group.Add(userIconRank);
            userIconRank.LinkSwipeScroll(this.swipeScroll);

        }

        // name
        prefab = UnityEngine.Object.Instantiate(this.FontLetterSetPrefab) as GameObject;
        fontLetterSetName = prefab.GetComponent<FontLetterSet>();
        // The name is passed through CutByWidth with the same 0.70 used for its display scale, and
        // it is drawn in cyan.
        fontLetterSetName.Initialize(FontLetterSet.CutByWidth(infoUser.Get_Name(), 0.70f, 1.04f), position + OffsetName, new Vector2(0.70f, 0.70f),
            new Color(0f / 255f, 255f / 255f, 255f / 255f, 255f / 255f), new Vector2(0.0f, 0.0f), 0.0f, true, true, sortingOrder, materialType);
        group.Add(fontLetterSetName);
        fontLetterSetName.LinkSwipeScroll(this.swipeScroll);

        // score
        prefab = UnityEngine.Object.Instantiate(this.FontLetterSetPrefab) as GameObject;
        fontLetterSetScore = prefab.GetComponent<FontLetterSet>();
        // The score for the player's current round is formatted with group separators, so 1234567
        // becomes "1,234,567" in a culture that uses commas. It is drawn in white.
        fontLetterSetScore.Initialize(string.Format("{0:#,0}", infoUser.Get_RoundHighScore(Preferences.InfoPlayer.Get_Round())), position + OffsetScore, new Vector2(0.70f, 0.70f),
            new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f), new Vector2(0.0f, 0.0f), 0.0f, true, true, sortingOrder, materialType);
        group.Add(fontLetterSetScore);
        fontLetterSetScore.LinkSwipeScroll(this.swipeScroll);

        // 表示
        Display();
    }

    /// <summary>
    /// 表示状態を切り替えます
    /// </summary>
    /// <param name="active"></param>
    public void SetActive(bool active)
    {
        userIcon.gameObject.SetActive(active);
        // The badge is absent for ranks outside 1 to 3.
        if (userIconRank != null)
            userIconRank.gameObject.SetActive(active);
        fontLetterSetName.gameObject.SetActive(active);
        fontLetterSetScore.gameObject.SetActive(active);
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public void Finish()
    {
        userIcon.Finish();
        if (userIconRank != null)
            userIconRank.Finish();
        fontLetterSetName.Finish();
        fontLetterSetScore.Finish();
        // This also destroys the linked SwipeScroll's GameObject, so the scroll does not outlive
        // this unit.
        UnityEngine.Object.Destroy(swipeScroll.gameObject);
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
