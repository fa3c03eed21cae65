/*
 * Draws one ranked row made of a plate, user icon, rank icon or rank number, character icon, name,
 * score and an up or down arrow. All parts are added to the caller's parts group at the row
 * position plus static offsets shared by every row, so DefineOffset must run before Initialize.
 * Every frame, Display copies the public PositionOffset onto each part, which lets the owner slide
 * the whole row by setting one field. Finish releases each part and destroys this object.
 */
using UnityEngine;

// スコアのユニット
public class RoundRankUpUnit : MonoBehaviour
{
	// オフセット値
	public static Vector2 OffsetUserIcon;
	/// <summary>
	/// These offsets are static, so every row uses the values last passed to DefineOffset.
	/// </summary>
	public static Vector2 OffsetRankIcon;
	public static Vector2 OffsetGradeIcon;
	public static Vector2 OffsetName;
	public static Vector2 OffsetCharacterIcon;
	public static Vector2 OffsetScore;
	public static Vector2 OffsetArrow;

	// パーツ
	private TextureMapPartsGroup parent;
	private TextureMapParts plate;
	private UserIcon userIcon;
	private RankIcon rankIcon;
	private FigureSet2 figureSet2Rank;
	private FontLetterSet fontLetterSetName;
	private CharacterIcon characterIcon;
	private FigureSet2 figureSet2Score;
	private TextureMapParts arrow;

	// 表示位置のオフセット値
	public Vector2 PositionOffset;
	public bool Enabled;


	// 起動時
	private void Awake()
	{
	}


	// 更新のための処理　1回目のUpdate直前に動作
	private void Start()
	{
	}

	// 更新　毎フレーム動作
	private void Update()
	{
		// ゲーム中断の非表示
		if (CommonController.SystemPause)
		{
			// While CommonController.SystemPause is set, PositionOffset changes are not copied to
			// the parts.
			return;
		}

		// 表示
		Display();
	}


	//---------------------------------------------------------------


	// 表示
	private void Display()
	{
		// 表示位置のオフセット
		plate.PositionOffset = PositionOffset;
		userIcon.PositionOffset = PositionOffset;
		// Initialize creates only one of rankIcon and figureSet2Rank, so the other stays null and
		// must be skipped.
		if (rankIcon != null)
		{
			rankIcon.PositionOffset = PositionOffset;
		}
		if (figureSet2Rank != null)
		{
			figureSet2Rank.PositionOffset = PositionOffset;
		}
		characterIcon.PositionOffset = PositionOffset;
		fontLetterSetName.PositionOffset = PositionOffset;
		figureSet2Score.PositionOffset = PositionOffset;
		arrow.PositionOffset = PositionOffset;
	}


	// オフセット値を指定
	public static void DefineOffset(Vector2 offsetUserIcon, Vector2 offsetRankIcon, Vector2 offsetGradeIcon, Vector2 offsetName, Vector2 offsetCharacterIcon, Vector2 offsetScore, Vector2 offsetArrow)
	{
		OffsetUserIcon      = offsetUserIcon;
		OffsetRankIcon      = offsetRankIcon;
		OffsetGradeIcon     = offsetGradeIcon;
		OffsetName          = offsetName;
		OffsetCharacterIcon = offsetCharacterIcon;
		OffsetScore         = offsetScore;
		OffsetArrow         = offsetArrow;
	}


	// 初期化
	public void Initialize(UserInterface userInterface, TextureMapPartsGroup group, InfoUser infoUser, int rank, bool up, Vector2 position, int sortingOrder, int materialType)
	{
		// 親
		parent = group;

		// プレート
		plate = TextureMapParts.Request();
		// The plate sits exactly at the row position; every other part is placed relative to it
		// through the static offsets.
		plate.Initialize(Resources.Load<Sprite>("TextureMap/" + "list02_base"), position, new Vector2(0.0f, 0.0f), sortingOrder, materialType);
		group.Add(plate);

		// ユーザーアイコン
		userIcon = userInterface.AddUserIcon(group, infoUser, position + OffsetUserIcon, new Vector2(1.35f, 1.35f), sortingOrder + 1, materialType);

		// 順位アイコン
		if (rank >= 1 && rank <= 3)
		{
			// Ranks 1 to 3 get a rank icon; any other value, including 0 or negative ranks, is
			// shown as a number in the same place.
			rankIcon = userInterface.AddRankIcon(group, rank, position + OffsetRankIcon, new Vector2(1.0f, 1.0f), sortingOrder + 1, materialType);
		}
		else
		{
			figureSet2Rank = userInterface.AddFigureSet2(group, rank, 999, 999, 0, "{0:#,0}", true, position + OffsetRankIcon, sortingOrder + 1, materialType);
		}

		// キャラアイコン
		characterIcon = userInterface.AddCharacterIcon(group, infoUser.Get_PaddleEquipped(), position + OffsetCharacterIcon, new Vector2(0.5f, 0.5f), sortingOrder + 3, materialType);

		// 文字位置と大きさ調整
		fontLetterSetName = userInterface.AddFontLetterSet(group, FontLetterSet.CutByWidth(infoUser.Get_Name(), 0.7f, 2.08f), position + OffsetName, new Vector2(0.7f, 0.7f), new Color(0.0f, 1.0f, 1.0f, 1.0f), new Vector2(0.0f, 0.0f), 0.0f, false, false, sortingOrder + 3, materialType);

		// 数字
		figureSet2Score = userInterface.AddFigureSet2(group, infoUser.ScoreWork, infoUser.ScoreWork, infoUser.ScoreWork, 0, "{0:#,0}", false, position + OffsetScore, sortingOrder + 3, materialType);

		// 矢印
		arrow = TextureMapParts.Request();
		string fileName;
		// up selects the rank-up arrow sprite; otherwise the rank-down sprite is used.
		if (up)
		{
			fileName = "rankup_icon";
		}
		else
		{
			fileName = "rankdown_icon";
		}
		// The arrow is drawn one sorting step above the plate, the same step as the user and rank
		// icons.
		arrow.Initialize(Resources.Load<Sprite>("TextureMap/" + fileName), position + OffsetArrow, new Vector2(0.0f, 0.0f), sortingOrder + 1, materialType);
		group.Add(arrow);

		// 表示
		Display();
	}


	// 終了処分
	public void Finish()
	{
		// パーツ
		plate.Finish();
		// Finish releases the same parts Initialize created and uses the same null checks for the
		// rank parts.
		userIcon.Finish();
		if (rankIcon != null)
		{
			rankIcon.Finish();
		}
		if (figureSet2Rank != null)
		{
			figureSet2Rank.Finish();
		}
		fontLetterSetName.Finish();
		characterIcon.Finish();
		figureSet2Score.Finish();
		arrow.Finish();

		// destroy呼び出し
		Destroy(gameObject);
	}
}
