/*
 * Builds and drives one row of the invite list: a plate, the user's icon, a width-trimmed name,
 * and medal and EP icons showing the per-invite amounts from CommonController. Initialize creates
 * the parts, adds them to the given group and runs Display once. Afterwards Update repeats Display
 * every frame unless the system is paused, which hides the row while SwipeScroll reports it out of
 * view and moves the image parts by the scroll offset. Finish releases every part and destroys the
 * row's GameObject.
 */
using UnityEngine;

public class FriendInviteUnit : MonoBehaviour
{
    // アイコン指定時のオフセット位置
    public static Vector2 OffsetUserIcon;
    /// <summary>
    /// All offsets are relative to the row position and shared by every row, so the owning window
    /// must assign them before any row is initialised.
    /// </summary>
    public static Vector2 OffsetName;
    public static Vector2 OffsetMedal;
    public static Vector2 OffsetMedalCount;
    public static Vector2 OffsetEp;
    public static Vector2 OffsetEpCount;

    // パーツグループ
    private TextureMapPartsGroup parent;

    // スクロール中の座標
    public Vector2 position;
    // スクロール用クラス
    private SwipeScroll swipeScroll;
    // プレート
    private TextureMapParts plate;
    // ユーザーアイコン
    private UserIcon userIcon;
    // 名前テキスト
    private FontLetterSet fontName;

    private TextureMapParts medal;
    private FontLetterSet medalCount;
    private TextureMapParts ep;
    private FontLetterSet epCount;

    // 有効フラグ
    public bool Enabled = false;

    public FriendInviteUnit()
    {
    }

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (CommonController.SystemPause)
        {
            return;
        }

        Display();
    }

    private void Display()
    {
        // Visibility is judged from the row's unscrolled position. The icon and text parts were
        // linked to the scroll in Initialize, so only the plate, medal and EP images receive the
        // scroll offset here.
        SetActive(swipeScroll.CheckUnitActive(position));
        plate.PositionOffset = swipeScroll.GetScrollOffset();
        medal.PositionOffset = swipeScroll.GetScrollOffset();
        ep.PositionOffset = swipeScroll.GetScrollOffset();
    }

    public void Initialize(UserInterface userInterface, TextureMapPartsGroup group, SwipeScroll swipeScroll, InfoUser infoUser, int unitNumber, Vector2 position, int sortingOrder, int materialType)
    {
        parent = group;
        this.position = position;
        this.swipeScroll = swipeScroll;
        plate = TextureMapParts.Request();
        plate.Initialize(Resources.Load<Sprite>("TextureMap/list01_base"), position, new Vector2(), sortingOrder, materialType);
        group.Add(plate);
        userIcon = userInterface.AddUserIcon(group, infoUser, position + OffsetUserIcon, new Vector2(1.35f, 1.35f), sortingOrder + 1, materialType);
        userIcon.LinkSwipeScroll(swipeScroll);
        // The name is trimmed with CutByWidth before being drawn, using the same 0.7 as the text
        // scale.
        fontName = userInterface.AddFontLetterSet(group, "\u00076" + FontLetterSet.CutByWidth(infoUser.Get_Name(), 0.7f, 1.9f), position + OffsetName, new Vector2(0.7f, 0.7f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0, false, true, sortingOrder + 1, materialType);
        fontName.LinkSwipeScroll(swipeScroll);

        medal = TextureMapParts.Request();
        // The medal and EP icons are the first and fifth sprites of the icon_S sheet. Their
        // amounts are the same CommonController values on every row, not values taken per user.
        medal.Initialize(Resources.LoadAll<Sprite>("TextureParts/icon_S")[0], position + OffsetMedal, new Vector2(), sortingOrder + 1, materialType);
        group.Add(medal);
        medalCount = userInterface.AddFontLetterSet(group, "" + CommonController.MedalByInvite, position + OffsetMedalCount, new Vector2(1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0, false, true, sortingOrder + 1, materialType);
        medalCount.LinkSwipeScroll(swipeScroll);

        ep = TextureMapParts.Request();
        ep.Initialize(Resources.LoadAll<Sprite>("TextureParts/icon_S")[4], position + OffsetEp, new Vector2(), sortingOrder + 1, materialType);
        group.Add(ep);
        epCount = userInterface.AddFontLetterSet(group, "" + CommonController.EnergyPointByInvite, position + OffsetEpCount, new Vector2(1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0, false, true, sortingOrder + 1, materialType);
        epCount.LinkSwipeScroll(swipeScroll);

        // Display runs once here so the row's visibility and offsets are set before its first
        // Update.
        Display();
    }

    // アクティブ状態変更
    public void SetActive(bool active)
    {
        plate.gameObject.SetActive(active);
        userIcon.gameObject.SetActive(active);
        fontName.gameObject.SetActive(active);

        medal.gameObject.SetActive(active);
        medalCount.gameObject.SetActive(active);
        ep.gameObject.SetActive(active);
        epCount.gameObject.SetActive(active);
    }

    // 終了処理
    public void Finish()
    {
        plate.Finish();
        userIcon.Finish();
        fontName.Finish();

        medal.Finish();
        medalCount.Finish();
        ep.Finish();
        epCount.Finish();
        // Every part is finished before the row's own GameObject is destroyed.
        Destroy(gameObject);
    }
}
