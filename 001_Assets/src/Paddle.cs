/*
 * Player paddle made of center, left and right sprites plus two masks. It creates and points back
 * from a PaddleFilter and a Smash object. Awake picks the sprite images from the config of the
 * equipped paddle. Update shows or hides the pieces by Active, spreads the side pieces and sets
 * the Hit box from Scale, and places the object through scroll. Hit and Hit and Hit are rectangle
 * half-extents: boxes overlap when the centre gap is smaller than their sum on both axes. The
 * HitOut methods also move the ball position `pos` and write `rat`, its offset relative to the
 * paddle box.
 */
using UnityEngine;

public class Paddle : MonoBehaviour
{
	public GameObject PaddleFilterPrefab;
	public GameObject SmashPrefab;

	/// <summary>
	/// Base half-extent of the collision box; Update multiplies x by Scale and keeps y.
	/// </summary>
	public static Vector2 HitDefine = new Vector2(0.6f, 0.15f);
	
	private static Sprite[] sprites;
	public bool Active;
	public Vector2 Position;
	public Vector2 PositionOld;
	public Vector2 Offset;
	public float Scale;
	public Vector2 Hit;
	public int IllusionDirection;
	public Smash PaddleSmash;
	private PaddleFilter paddleFilter;
	private GameObject paddleCenter;
	private GameObject paddleLeft;
	private GameObject paddleRight;
	private GameObject paddleLeftMask;
	private GameObject paddleRightMask;
	
	// Use this for initialization
	void Awake()
	{
		sprites = Resources.LoadAll<Sprite>("Texture/paddle");
		
		// パドルフィルタ生成
		GameObject go = (GameObject)Instantiate(PaddleFilterPrefab);
		paddleFilter = go.GetComponent<PaddleFilter>();
		paddleFilter.Parent = this;
		
		// パドルスマッシュ生成
		go = (GameObject)Instantiate(SmashPrefab);
		PaddleSmash = go.GetComponent<Smash>();
		PaddleSmash.Parent = this;
		
		// パドルイメージ
		ConfigPaddle configPaddle = CommonController.PaddleDefine[Preferences.InfoPlayer.Get_PaddleEquipped()];
		paddleCenter = transform.FindChild("PaddleCenterPrefab").gameObject;
		paddleCenter.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(string.Format("Character/paddleC{0:000}", configPaddle.Image));
		paddleLeft = transform.FindChild("PaddleLeftPrefab").gameObject;
		paddleLeft.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(string.Format("Character/paddleL{0:000}", configPaddle.Image));
		paddleRight = transform.FindChild("PaddleRightPrefab").gameObject;
		paddleRight.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(string.Format("Character/paddleL{0:000}", configPaddle.Image));
		paddleLeftMask = transform.FindChild("PaddleLeftMaskPrefab").gameObject;
		paddleRightMask = transform.FindChild("PaddleRightMaskPrefab").gameObject;
	}
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		paddleCenter.renderer.enabled = Active;
		paddleLeft.renderer.enabled = Active;
		paddleRight.renderer.enabled = Active;
		paddleLeftMask.renderer.enabled = Active;
		paddleRightMask.renderer.enabled = Active;
		if (Active) {
			
			transform.localScale = new Vector2(PaddleSet.DemoScale, PaddleSet.DemoScale);
			// Side offset from Scale: Scale 1 gives w = 0.26, Scale 2.8125 gives 0.26 - 1.16 =
			// -0.9; the left piece sits at +w and the right at -w.
			float w = 0.26f - 1.16f * (Scale - 1f) / 1.8125f;
			paddleLeft.transform.localPosition = new Vector2(w, 0f);
			paddleRight.transform.localPosition = new Vector2(-w, 0f);
			// e.g. Scale 2 gives a half-width of 1.2 and half-height 0.15.
			Hit.Set(HitDefine.x * Scale, HitDefine.y);
		}
		// Runs even while inactive, so the object keeps following Position.
		SceneGameController.AdaptScroll(gameObject, Position);
	}
	
	public void Finish()
	{
		Destroy(paddleFilter.gameObject);
		Destroy(gameObject);
	}
	
	public void ChangeSprite(int pat)
	{
	}
	
	public void SetColor(Color color)
	{
		paddleCenter.GetComponent<SpriteRenderer>().color = color;
		paddleLeft.GetComponent<SpriteRenderer>().color = color;
		paddleRight.GetComponent<SpriteRenderer>().color = color;
	}
	
	public bool HitWithPaddle(Vector2 pos, Vector2 hit)
	{
		if (!Active) {
			return false;
		}
		return CommonController.HitSquareWithSquare(pos, Position, hit, Hit);
	}
	
	public bool HitOutWithPaddle(ref Vector2 pos, Vector2 spd, Vector2 hit, ref Vector2 rat)
	{
		if (!Active) {
			return false;
		}
		
		// Only balls with spd.y at or below zero can hit; HitOutWithPaddle2 is the same test
		// without this check.
		if (spd.y > 0f) {
			return false;
		}
		return CommonController.HitOutSquareWithSquare(ref pos, Position, spd, hit, Hit, ref rat);
	}
	
	public bool HitOutWithPaddle2(ref Vector2 pos, Vector2 spd, Vector2 hit, ref Vector2 rat)
	{
		if (!Active) {
			return false;
		}
		return CommonController.HitOutSquareWithSquare(ref pos, Position, spd, hit, Hit, ref rat);
	}
	
	public bool HitOutWithPaddle3(ref Vector2 pos, Vector2 spd, Vector2 hit, ref Vector2 rat)
	{
		if (!Active) {
			return false;
		}
		Vector2 po;
		po = new Vector2();
		po = Position - pos;
		Vector2 hh = new Vector2(Mathf.Abs(po.x), Mathf.Abs(po.y));
		hh -= hit + Hit;
		// Example: Position (0,0), Hit (0.6,0.15), hit (0.1,0.1), pos (0.5,-0.1). This gives hh =
		// (0.5,0.1)-(0.7,0.25) = (-0.2,-0.15), so the boxes overlap. Since po.y = 0.1, the second
		// branch adds 0.2+0.3-0.15, and pos.y becomes 0.25, resting on top. A ball above the
		// paddle instead rises by the overlap depth to the same height.
		if (hh.x < 0f && hh.y < 0f) {
			
			// 当たってる
			if (po.y < 0f) {
				
				// ボールが下
				pos.y += Mathf.Abs(hh.y);
			} else {
				
				// パドルが下
				pos.y += hit.y * 2f + Hit.y * 2f - Mathf.Abs(hh.y);
			}
			
			// パドル方向を再計算（仮）
			po = Position - pos;
			// rat is the ball's offset from the paddle centre in units of the half-extent, e.g.
			// pos (0.5,0.25) gives (0.83,1.67).
			rat.Set((pos.x - Position.x) / Hit.x, (pos.y - Position.y) / Hit.y);
			
			return true;
		} else {
			
			// 当たってない
		}
		return false;
	}
	
	public bool HitOutWithPaddleUpper(ref Vector2 pos, Vector2 spd, Vector2 hit, ref Vector2 rat)
	{
		if (!Active) {
			return false;
		}
		Vector2 pr = Position;
		Vector2 hr = Hit;
		// While smashing, the box spans the step from PositionOld to Position. Example: old y 0,
		// new y 0.4, Hit.y 0.15 gives centre 0.2 and half-height 0.35.
		if (PaddleSet.Pds.CheckSmashMove() == true) {
			pr.y = (Position.y + PositionOld.y) / 2f;
			hr.y = Hit.y + (Position.y - PositionOld.y) / 2f;
		}
		Vector2 po;
		po = new Vector2();
		po = pr - pos;
		Vector2 hh = new Vector2(Mathf.Abs(po.x), Mathf.Abs(po.y));
		hh -= hit + hr;
		if (hh.x < 0f && hh.y < 0f) {
			
			// 当たってる
			pos.y = pr.y + Hit.y / 2f + hit.y / 2f;

			// パドル方向を再計算（仮）
			po = Position - pos;
			// Offset is measured from Position, not the stretched centre pr, but divided by the
			// stretched extent hr.
			rat.Set((pos.x - Position.x) / hr.x, (pos.y - Position.y) / hr.y);
			
			return true;
		} else {
			
			// 当たってない
		}
		return false;
	}
}
