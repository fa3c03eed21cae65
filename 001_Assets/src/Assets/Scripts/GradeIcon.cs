/*
 * Sprite for a user's ranking grade, drawn through DisplayUnit and redrawn every frame unless the
 * system is paused. Grades below 6 take sprite 10 minus the grade from the icon_S sheet (grade 0
 * gives index 10, grade 5 gives index 5); any other grade shows no sprite. Each Initialize call
 * creates a new material from the shader named in CommonController.MaterialName.
 */
using UnityEngine;

public class GradeIcon : DisplayUnit
{
	void Awake()
	{
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		//	ゲームポーズ中
		if (CommonController.SystemPause)
		{
			return;
		}

		Display();
	}

	private void Display()
	{
		//	描画
		DisplayUnitDisplay();
	}

	public void Initialize(InfoUser infoUser, Vector2 position, Vector2 scale, int sortingOrder, int materialType)
	{
		Position			=	position;
		Scale				=	scale;
		
		renderer.sortingOrder	=	sortingOrder;

		SpriteRenderer	r	=	gameObject.GetComponent<SpriteRenderer>();
		r.material				=	new Material(Shader.Find(CommonController.MaterialName[materialType]));
		if (infoUser.Get_RankingGrade() < 6)
		{
			Sprite[]		s	=	Resources.LoadAll<Sprite>("TextureParts/icon_S");
			r.sprite				=	s[10 - infoUser.Get_RankingGrade()];
		}
		else
		{
			r.sprite				=	null;
		}

		Display();
	}


	public override void SetRendererEnabled()
	{
		renderer.enabled	=	Enabled;
	}

	public override void Finish()
	{
		Destroy(gameObject);
	}
}
