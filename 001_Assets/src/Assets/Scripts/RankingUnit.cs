/*
 * Builds and keeps one row of a scrolling ranking list up to date. Callers set the shared layout
 * offsets once through DefineOffset, then call Initialize for each row. Initialize creates a base
 * plate, icons, a rank display, a name and a score inside the given parts group and links each to
 * the SwipeScroll. On every unpaused frame, Display copies PositionOffset onto each created part
 * and adds the scroll offset to the plate. Finish releases each part that was created and destroys
 * the row's GameObject.
 */
using UnityEngine;

public class RankingUnit : MonoBehaviour
{
	/// <summary>
	/// These are static, so every row shares one layout; if DefineOffset has not run before
	/// Initialize, they are still Vector2.zero.
	/// </summary>
	public static Vector2 OffsetUserIcon ;
	public static Vector2 OffsetRankIcon ;
	public static Vector2 OffsetGradeIcon ;
	public static Vector2 OffsetName ;
	public static Vector2 OffsetCharacterIcon ;
	public static Vector2 OffsetScore ;

	TextureMapPartsGroup parent ;
	TextureMapParts plate ;
	UserIcon userIcon ;
	RankIcon rankIcon ;
	FigureSet2 figureSet2Rank ;
	GradeIcon gradeIcon ;
	FontLetterSet fontLetterSetName ;
	CharacterIcon characterIcon ;
	FigureSet2 figureSet2Score ;
	SwipeScroll swipeScroll ;
	public bool Enabled ;
	/// <summary>
	/// Row-level shift that Display applies to every part; this class never sets it.
	/// </summary>
	public Vector2 PositionOffset ;

	void Awake
	()
	{
	}

	void Start ()
	{
	}

	void Update ()
	{
		if( CommonController.SystemPause ) return ;

		Display() ;
	}

	void Display
	()
	{
		// Only the plate gets the scroll offset added here; the other parts were linked to
		// swipeScroll with LinkSwipeScroll in Initialize.
		this.plate.PositionOffset = this.swipeScroll.GetScrollOffset() + this.PositionOffset ;
		// userIcon, rankIcon and figureSet2Rank exist only on some branches of Initialize, so they
		// are null-checked.
		if( this.userIcon != null )
		{
			this.userIcon.PositionOffset = this.PositionOffset ;
		}
		if( this.characterIcon != null )
		{
			this.characterIcon.PositionOffset = this.PositionOffset ;
		}
		if( this.rankIcon != null )
		{
			this.rankIcon.PositionOffset = this.PositionOffset ;
		}
		if( this.figureSet2Rank != null )
		{
			this.figureSet2Rank.PositionOffset = this.PositionOffset ;
		}
		// These parts are created on every path of Initialize; Display assumes Initialize has
		// already run.
		this.gradeIcon.PositionOffset = this.PositionOffset ;
		this.fontLetterSetName.PositionOffset = this.PositionOffset ;
		this.figureSet2Score.PositionOffset = this.PositionOffset ;
	}

	public static void DefineOffset
	( Vector2 offsetUserIcon, Vector2 offsetRankIcon, Vector2 offsetGradeIcon,
	  Vector2 offsetName, Vector2 offsetCharacterIcon, Vector2 offsetScore )
	{
		RankingUnit.OffsetUserIcon = offsetUserIcon ;
		RankingUnit.OffsetRankIcon = offsetRankIcon ;
		RankingUnit.OffsetGradeIcon = offsetGradeIcon ;
		RankingUnit.OffsetName = offsetName ;
		RankingUnit.OffsetCharacterIcon = offsetCharacterIcon ;
		RankingUnit.OffsetScore = offsetScore ;
	}

	/// <summary>
	/// Creates every part of one row at position, layered relative to sortingOrder. The plate sits
	/// at sortingOrder, the user icon, rank, name and score at +1, and the character and grade
	/// icons at +3.
	/// </summary>
	public void Initialize
	( UserInterface userInterface, TextureMapPartsGroup group, SwipeScroll swipeScroll,
      InfoUser infoUser, int rank,
      Vector2 position, int sortingOrder, int materialType )
	{
		this.parent = group ;
		this.swipeScroll = swipeScroll ;
		this.plate = TextureMapParts.Request() ;
		this.plate.Initialize( Resources.Load<Sprite>( "TextureMap/list02_base" ), position, new Vector2(), sortingOrder, materialType ) ;
		group.Add( this.plate ) ;
		// Friends get a user icon at OffsetUserIcon plus a 0.5-scale character icon at
		// OffsetCharacterIcon; others get only a 0.8-scale character icon in the user-icon slot.
		if( infoUser.IsFriend )
		{
			this.userIcon = userInterface.AddUserIcon( group, infoUser,
				position + RankingUnit.OffsetUserIcon,
				new Vector2( 1.35f, 1.35f ), sortingOrder + 1, materialType ) ;
			this.userIcon.LinkSwipeScroll( this.swipeScroll ) ;
			this.characterIcon = userInterface.AddCharacterIcon( group, infoUser.Get_PaddleEquipped(),
			    position + RankingUnit.OffsetCharacterIcon,
				new Vector2( 0.5f, 0.5f ), sortingOrder + 3, materialType ) ;
			this.characterIcon.LinkSwipeScroll( this.swipeScroll ) ;
		}
		else
		{
			this.characterIcon = userInterface.AddCharacterIcon( group, infoUser.Get_PaddleEquipped(),
				position + RankingUnit.OffsetUserIcon,
				new Vector2( 0.8f, 0.8f ), sortingOrder + 3, materialType ) ;
			this.characterIcon.LinkSwipeScroll( this.swipeScroll ) ;
		}
		// && binds tighter than ||, so this reads as (1 to 3) or (101 and above). Ranks 4 to 100,
		// 0 and negatives take the number branch.
		if( rank >= 1 && rank <= 3 || rank >= 101 )
		{
			int _rank = rank ;
			// Every rank above 100 shares the icon for 101; for example, rank 250 shows the same
			// icon as rank 101.
			if( _rank >= 101 ) _rank = 101 ;
			this.rankIcon = userInterface.AddRankIcon( group, _rank,
		    	position + RankingUnit.OffsetRankIcon,
				new Vector2( 1.0f, 1.0f ), sortingOrder + 1, materialType ) ;
			this.rankIcon.LinkSwipeScroll( this.swipeScroll ) ;
		}
		else
		{
			// The rank is drawn as digits with format "{0:#,0}", so 57 shows as "57".
			this.figureSet2Rank = userInterface.AddFigureSet2( group, rank, 999, 999, 0, "{0:#,0}", true,
				position + RankingUnit.OffsetRankIcon,
				sortingOrder + 1, materialType ) ;
			this.figureSet2Rank.LinkSwipeScroll( this.swipeScroll ) ;
		}
		this.gradeIcon = userInterface.AddGradeIcon( group, infoUser,
			position + RankingUnit.OffsetGradeIcon,
			new Vector2( 0.8f, 0.8f ), sortingOrder + 3, materialType ) ;
		this.gradeIcon.LinkSwipeScroll( this.swipeScroll ) ;
		this.fontLetterSetName = userInterface.AddFontLetterSet( group,
			FontLetterSet.CutByWidth( infoUser.Get_Name(), 0.7f, 2.08f ),
			position + RankingUnit.OffsetName,
			new Vector2( 0.7f, 0.7f ), new Color( 0.0f, 1.0f, 1.0f, 1.0f ), new Vector2( 0.0f, 0.0f ), 0.0f, false, false, sortingOrder + 1, materialType ) ;
		this.fontLetterSetName.LinkSwipeScroll( this.swipeScroll ) ;
		// The high score is passed as all three value arguments; the format adds thousands
		// separators, so 1234567 shows as "1,234,567".
		this.figureSet2Score = userInterface.AddFigureSet2( group, infoUser.Get_RankingHighScore(), infoUser.Get_RankingHighScore(),
			infoUser.Get_RankingHighScore(), 0, "{0:#,0}", false,
			position + RankingUnit.OffsetScore,
			sortingOrder + 1, materialType ) ;
		this.figureSet2Score.LinkSwipeScroll( this.swipeScroll ) ;
		// Applies the offsets immediately so the row is placed before its first Update.
		Display() ;
	}

	/// <summary>
	/// Releases every created part, checking the optional ones as Display does, then destroys this
	/// GameObject.
	/// </summary>
	public void Finish
	()
	{
		this.plate.Finish() ;
		if( this.userIcon != null )
		{
			this.userIcon.Finish() ;
		}
		if( this.rankIcon != null )
		{
			this.rankIcon.Finish() ;
		}
		if( this.figureSet2Rank != null )
		{
			this.figureSet2Rank.Finish() ;
		}
		this.gradeIcon.Finish() ;
		this.fontLetterSetName.Finish() ;
		this.characterIcon.Finish() ;
		this.figureSet2Score.Finish() ;
		Destroy( this.gameObject ) ;
	}
}
