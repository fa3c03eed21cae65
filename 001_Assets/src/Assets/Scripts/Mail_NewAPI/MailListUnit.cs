/*
 * Builds one row of a scrolling mail list and keeps it aligned with a swipe scroll. Initialize
 * adds a base plate, an icon, a message line and a sender/date line to the given parts group,
 * choosing text and icon from the mail's send kind; it must run before the first Update, which
 * reads the plate. While the system is not paused, each Update copies the scroll offset onto the
 * plate and any item icon. Finish releases every part, then destroys the scroll's object and this
 * row's object.
 */
using UnityEngine;
using System;

public class MailListUnit : MonoBehaviour {
    // staticでオフセットを持っておこう
    public static Vector2 OffsetIcon;
    public static Vector2 OffsetMessage;
    public static Vector2 OffsetName;
    // 親
    private TextureMapPartsGroup parent;
    private TextureMapParts plate;
    private TextureMapParts itemIcon;
    private UserIcon userIcon;
    private FontLetterSet fontMessage;
    private FontLetterSet fontName;

    private SwipeScroll swipeScroll;
    public bool Enabled;

    void Awake() {
    }

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
        // While paused, rows keep their last position because the scroll offset is not reapplied.
        if ( CommonController.SystemPause ) {
            return;
        }
        Display();
    }

    // 表示位置調整
    private void Display() {
        // Only the plate and the item icon are moved here; the user icon and both texts were
        // linked to the scroll in Initialize instead.
        plate.PositionOffset = swipeScroll.GetScrollOffset();
        if ( itemIcon != null ) {
            itemIcon.PositionOffset = swipeScroll.GetScrollOffset();
        }
    }

    // パーツの初期化
    public void Initialize(UserInterface userInterface, TextureMapPartsGroup group, SwipeScroll swipeScroll, Mail mail, int unitNumber, Vector2 position, int sortingOrder, int materialType) {
        parent = group;
        this.swipeScroll = swipeScroll;
        // プレートをセットする
        plate = TextureMapParts.Request();
        plate.Initialize(Resources.Load<Sprite>("TextureMap/list01_base"), position, new Vector2 (0f, 0f), sortingOrder, materialType);
        group.Add(plate);
        // アイコン種別によるテキストの違い
        string message = string.Empty;
        string assetName = string.Empty;
        int index = 0;
        float scale = 1.0f;
        // Kinds 1 to 11 only set text and so show the sender's icon; 100 to 110 use sprite 7 of
        // icon_M; 199 depends on GetKind. Any other kind leaves the message empty and shows the
        // user icon.
        switch( mail.SendKind ) {
        // direct EP
        case 1:
            message = "EPが届いています";
            break;
        // request EP
        case 2:
            message = "EPが届いています";
            break;
        // direct Key
        case 3:
            message = "鍵が届いています";
            break;
        // help EP
        case 10:
            message = "EP支援要請が来ています";
            break;
        // help Key
        case 11:
            message = "鍵支援要請が来ています";
            break;
        case 100:
            message = "EPが届いています";
            assetName = "icon_M";
            index = 7;
            break;
        case 101:
            message = "友だち招待報酬";
            assetName = "icon_M";
            index = 7;
            break;
        case 102:
            message = "友だち招待ボーナス";
            assetName = "icon_M";
            index = 7;
            break;
        case 103:
            message = "レビュー投稿ボーナス";
            assetName = "icon_M";
            index = 7;
            break;
        case 104:
            message = "タイムライン投稿ボーナス";
            assetName = "icon_M";
            index = 7;
            break;
        case 105:
            message = "ログインボーナス";
            assetName = "icon_M";
            index = 7;
            break;
        case 106:
            message = "ランクアップボーナス";
            assetName = "icon_M";
            index = 7;
            break;
        case 107:
            message = "全国ランキング入賞報酬";
            assetName = "icon_M";
            index = 7;
            break;
        case 108:
            message = "友だちランキング入賞報酬";
            assetName = "icon_M";
            index = 7;
            break;
        case 109:
            message = "カンバン通過報酬";
            assetName = "icon_M";
            index = 7;
            break;
        case 110:
            message = "レベルアップ報酬";
            assetName = "icon_M";
            index = 7;
            break;
        case 199:
            // With exactly one entry, that kind number is passed with count 1 to GetItemTexture,
            // which fills asset name, index and scale. A value outside 1 to 13 leaves message and
            // asset name empty, so the user icon is shown; zero or several entries take the
            // generic branch.
            if (mail.GetKind.Count == 1) {
                switch(mail.GetKind[0]) {
                // ゲーム内通貨類
                case 1:
                    message = "クリスタルが届いています";
                    CommonController.GetItemTexture( 1, 1, out assetName, out index, out scale );
                    break;
                case 2:
                    message = "メダルが届いています";
                    CommonController.GetItemTexture( 2, 1, out assetName, out index, out scale );
                    break;
                case 3:
                    message = "EPが届いています";
                    CommonController.GetItemTexture( 3, 1, out assetName, out index, out scale );
                    break;
                case 4:
                    message = "エナジーが届いています";
                    CommonController.GetItemTexture( 4, 1, out assetName, out index, out scale );
                    break;
                case 5:
                    message = "ランキングエナジーが届いています";
                    CommonController.GetItemTexture( 5, 1, out assetName, out index, out scale );
                    break;
                case 6:
                    message = "鍵が届いています";
                    CommonController.GetItemTexture( 6, 1, out assetName, out index, out scale );
                    break;
                case 7:
                    message = "キャラが届いています";
                    CommonController.GetItemTexture( 7, 1, out assetName, out index, out scale );
                    break;
                case 8:
                    message = "アイテムが届いています";
                    CommonController.GetItemTexture( 8, 1, out assetName, out index, out scale );
                    break;
                case 9:
                    message = "アイテムが届いています";
                    CommonController.GetItemTexture( 9, 1, out assetName, out index, out scale );
                    break;
                case 10:
                    message = "アイテムが届いています";
                    CommonController.GetItemTexture( 10, 1, out assetName, out index, out scale );
                    break;
                case 11:
                    message = "アイテムが届いています";
                    CommonController.GetItemTexture( 11, 1, out assetName, out index, out scale );
                    break;
                case 12:
                    message = "アイテムが届いています";
                    CommonController.GetItemTexture( 12, 1, out assetName, out index, out scale );
                    break;
                case 13:
                    message = "アイテムが届いています";
                    CommonController.GetItemTexture( 13, 1, out assetName, out index, out scale );
                    break;
                }
            } else {
                message = "アイテムが届いています";
                assetName = "icon_M";
                index = 7;
            }
            break;
        }
        // アイコン
        if ( assetName == string.Empty ) {
            // ユーザーアイコン
            InfoUser infoUser = ServerAPIController.SACGameFriendIndex[mail.SenderId];
            // Drawn one sorting step above the plate at 1.35 scale, and linked to the scroll so it
            // follows the list.
            userIcon = userInterface.AddUserIcon(group, infoUser, position + OffsetIcon, new Vector2(1.35f, 1.35f), sortingOrder + 1, materialType);
            userIcon.LinkSwipeScroll(swipeScroll);
        } else {
            // アイテムアイコン
            itemIcon = TextureMapParts.Request();
            // LoadAll returns every sprite in TextureParts/<assetName> and index picks one, e.g.
            // element 7 of icon_M for the fixed reward kinds; the scale set next is 1 for those
            // kinds or whatever GetItemTexture returned.
            itemIcon.Initialize(Resources.LoadAll<Sprite>("TextureParts/" + assetName)[index], position + OffsetIcon, new Vector2(0.0f, 0.0f), sortingOrder + 1, materialType);
            itemIcon.SetScale(new Vector2(scale, scale));
            group.Add(itemIcon);
        }
        // メッセージ
        fontMessage = userInterface.AddFontLetterSet(group, "\x00076" + message, position + OffsetMessage, new Vector2(0.7f, 0.7f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.0f, false, true, sortingOrder + 1, materialType);
        fontMessage.LinkSwipeScroll(swipeScroll);
        // UnixTimeToDateTime(mail.RegistDate).ToString(), だけだと9時間ずれていた
        DateTime dateTime = CommonController.UnixTimeToDateTime(mail.RegistDate);
        // For example, a converted time of 01/01 00:00 is shown as 01/01 09:00.
        dateTime += new TimeSpan(9, 0, 0);
        // First line is the sender name cut by CutByWidth with the same 0.7 scale as the text,
        // second line the date as month/day hour:minute; the block sits 0.125 below OffsetName.
        fontName = userInterface.AddFontLetterSet(group, FontLetterSet.CutByWidth(mail.SenderName, 0.7f, 2.08f) + "\n" + "\x00075" + dateTime.ToString("MM/dd HH:mm"), position + OffsetName + new Vector2(0.0f, -0.125f), new Vector2(0.7f, 0.7f), new Color(1.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.225f, false, true, sortingOrder + 1, materialType);
        fontName.LinkSwipeScroll(swipeScroll);
        // Applies the current scroll offset at once so the plate and item icon do not sit
        // unscrolled until the next Update.
        Display();
    }

    // パーツの除去
    public void Finish() {
        // パーツ類を除去する
        plate.Finish();
        // Only one of the two icons was created in Initialize, so each is checked for null.
        if (itemIcon != null) {
            itemIcon.Finish();
        }
        if (userIcon != null) {
            userIcon.Finish();
        }
        fontMessage.Finish();
        fontName.Finish();
        // ゲームオブジェクトを消す
        Destroy(swipeScroll.gameObject);
        Destroy(gameObject);
    }
}
