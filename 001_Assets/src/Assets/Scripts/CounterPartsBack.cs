/*
 * Draws the back half of a paired invader part, following a ball if one has been attached and is
 * active, otherwise following its invader. While it follows the invader, it keeps the stored color
 * but takes the invader's alpha. It destroys itself once neither the ball nor the invader is
 * active and alive. Both position and rotation are copied every unpaused frame.
 */
using UnityEngine;

//対になる物の後ろ部分
public class CounterPartsBack : MonoBehaviour
{
    /// <summary>
    /// Shared across instances; only entries from index 7 onward are used.
    /// </summary>
    private static UnityEngine.Sprite[] sprites;

    private Invader invader;
    private Ball ball;

    /// <summary>
    /// Keeps the RGB given in Initialize, so that only the alpha is overwritten from the invader
    /// each frame.
    /// </summary>
    private Color color = new Color();

    private int mode;

    //起動時呼び出し初期化用
    private void Awake()
    {
        sprites = Resources.LoadAll<Sprite>("Texture/invader_special4");
    }

    //初期化
    private void Start()
	{
        
	}

    //更新処理
    private void Update()
    {
        if (CommonController.SystemPause)
        {
            return;
        }
        if (SceneGameController.GamePause)
        {
            return;
        }
        // The ball takes priority; while it is active the invader is not checked, and the color is
        // not updated.
        if(ball != null && ball.gameObject.activeSelf)
        {
            this.transform.position = ball.transform.position;
            this.transform.eulerAngles = ball.transform.eulerAngles;
        }
        else
        {
            if (invader.CheckAliveStrict() && invader.gameObject.activeSelf)
            {
                this.transform.position = invader.transform.position;
                this.transform.eulerAngles = invader.transform.eulerAngles;
                color.a = invader.SpriteColor.a;
                ChangeColor(color);
            }
            else
            {
                // The invader must be both strictly alive and active, or the part is removed.
                Destroy(this.gameObject);
            }
        }
    }

    //初期化
    public void Initialize(Invader invader, int pattern, Color color, Vector2 scale, int sortingOrder)
    {
        this.invader = invader;
        this.ball = null;
        this.transform.position = invader.transform.position;
        this.transform.eulerAngles = invader.transform.eulerAngles;
        ChangeSprite(pattern);
        this.color = color;
        ChangeColor(color);
        this.transform.localScale = scale;
        GetComponent<Renderer>().sortingOrder = sortingOrder;
        Shadow.GenerateShadow(gameObject);
    }

    //親とするボールを設定
    public void SetParentBall(Ball ball)
    {
        this.ball = ball;
    }

    //画像の変更
    public void ChangeSprite(int pat)
    {
        SpriteRenderer spriteRender;
        spriteRender = GetComponent<SpriteRenderer>();
        // Pattern 0 maps to sprite 7, pattern 1 to sprite 8.
        spriteRender.sprite = sprites[7 + pat];
    }

    //画像の色変更
    public void ChangeColor(Color color)
    {
        SpriteRenderer spriteRender;
        spriteRender = GetComponent<SpriteRenderer>();
        spriteRender.color = color;
    }

    //消滅
    public void Death()
    {
        // Drops the part two sorting layers so it draws behind the parts it was above.
        GetComponent<Renderer>().sortingOrder -= 2;
    }
}
