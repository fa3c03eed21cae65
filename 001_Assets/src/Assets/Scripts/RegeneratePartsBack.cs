/*
 * Draws one detached sprite piece for a host Invader. While the invader is present and passes
 * CheckAliveStrict, the piece copies the invader's position and rotation every frame; once the
 * invader fails that check, the piece destroys itself. Initialize must be called first: it binds
 * the invader and sets the sprite, colour, scale and sort order, then attaches a shadow. BlownOff
 * makes the piece drift along an angle with falling speed, spin, and fade as it slows. Regenerate
 * sends it back to following the invader, where its alpha climbs back to 1. Nothing updates while
 * either pause flag is set, and every step is divided by the slow ratio.
 */
using System;
using UnityEngine;

/// <summary>
/// 再生できなくなったインベーダー余剰部分
/// </summary>
public class RegeneratePartsBack : MonoBehaviour
{
    /// <summary>
    /// 消えるときの基準速度
    /// </summary>
    private const float blownOffSpeedDefine = 0.06f;

    /// <summary>
    /// 消えるときに加える加速
    /// </summary>
    private const float blownOffAcceleration = -0.002f;

    /// <summary>
    /// 消えるときの基準回転
    /// </summary>
    private const float blownOffRotationDefine = 18f;

    /// <summary>
    /// スプライトディファインの単位配列
    /// </summary>
    private static Sprite[] sprites;

    /// <summary>
    /// 元となるインベーダー
    /// </summary>
    private Invader invader;

    /// <summary>
    /// モード
    /// </summary>
    private int mode;

    /// <summary>
    /// 吹っ飛んだかどうか
    /// </summary>
    private bool blowningOff;

    /// <summary>
    /// 消えるときのα
    /// </summary>
    private float blownOffAlpha;

    /// <summary>
    /// 消えるときの角度
    /// </summary>
    private float blownOffRadian;

    /// <summary>
    /// 消えるときの速度
    /// </summary>
    private float blownOffSpeed;

    /// <summary>
    /// 消えるときの回転
    /// </summary>
    private float blownOffRotation;

    /// <summary>
    /// 色
    /// </summary>
    private Color color = new Color();



    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // The sprite sheet sits in a static array that every instance reloads in Awake.
        // ChangeSprite indexes into this shared array.
        sprites = Resources.LoadAll<Sprite>("Texture/invader_special2");
    }

    /// <summary>
    /// スタート
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // While paused, the piece neither moves nor refreshes its colour.
        if (CommonController.SystemPause || SceneGameController.GamePause)
        {
            return;
        }

        if (blowningOff)
        {
            //落とした感じになってます
            Vector2 p = transform.position;
            // An angle of 0 moves straight up, because x uses Sin and y uses Cos, so the radian is
            // measured from the +y axis. Dividing by the slow ratio shortens each frame's step
            // when the game is slowed.
            Vector2 v = new Vector2(Mathf.Sin(blownOffRadian) * blownOffSpeed / SceneGameController.GetSlowRatio(), Mathf.Cos(blownOffRadian) * blownOffSpeed / SceneGameController.GetSlowRatio());
            p += v;
            transform.position = p;
            // At slow ratio 1, speed drops by 0.002 per frame from 0.06. It reaches 0 after 30
            // frames and is held there instead of going negative.
            blownOffSpeed += (blownOffAcceleration / SceneGameController.GetSlowRatio());
            if (blownOffSpeed < 0)
            {
                blownOffSpeed = 0;
            }
            // The spin chosen in BlownOff is also divided by the slow ratio, so rotation slows
            // down together with movement.
            transform.Rotate(0, 0, blownOffRotation / SceneGameController.GetSlowRatio());

            // Alpha follows the remaining speed. It is 0.06/0.06 = 1 at launch, 0.03 gives 0.5,
            // and it becomes 0 once the piece stops, so the piece is invisible when it comes to
            // rest.
            blownOffAlpha = blownOffSpeed / blownOffSpeedDefine;
        }
        else
        {
            //インベーダーが生存している間は追従します
            if (invader != null && invader.CheckAliveStrict())
            {
                //繋がりを再現しました
                transform.position = invader.transform.position;
                // Position and rotation are copied rather than parented, so the piece only follows
                // the invader through this per-frame copy.
                transform.eulerAngles = invader.transform.eulerAngles;

                //一定時間でαが戻ります
                if (blownOffAlpha < 1)
                {
                    // The speed constant doubles as the alpha recovery step, 0.06 per frame at
                    // slow ratio 1. Starting from 0, alpha passes 1 on the 17th frame and is
                    // clamped.
                    blownOffAlpha += blownOffSpeedDefine / SceneGameController.GetSlowRatio();
                    if (blownOffAlpha > 1)
                    {
                        blownOffAlpha = 1;
                    }
                }
            }
            else
            {
                //もう役目を終えたのでこいつは消えます
                Destroy(gameObject);
            }
        }

        // The piece's final alpha is the invader's own sprite alpha times the fade factor, so the
        // piece also fades when the invader fades. RGB comes from the colour given to Initialize.
        color.a = invader.SpriteColor.a * blownOffAlpha;
        ChangeColor(color);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="invader">元となるインベーダー</param>
    /// <param name="pattern">スプライトディファイン内の番号</param>
    /// <param name="color">色</param>
    /// <param name="scale">サイズ調整</param>
    /// <param name="sortingOrder">表示優先度</param>
    public void Initialize(Invader invader, int pattern, Color color, Vector2 scale, int sortingOrder)
    {
        // The piece snaps to the invader immediately and starts fully opaque, so the first drawn
        // frame already matches the host.
        this.invader = invader;
        transform.position = invader.transform.position;
        transform.eulerAngles = invader.transform.eulerAngles;
        ChangeSprite(pattern);
        blownOffAlpha = 1;
        this.color = color;
        ChangeColor(color);
        transform.localScale = scale;
        GetComponent<Renderer>().sortingOrder = sortingOrder;

        Shadow.GenerateShadow(gameObject);
    }

    /// <summary>
    /// スプライトの変更
    /// </summary>
    /// <param name="pat">番号</param>
    public void ChangeSprite(int pat)
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        // Pattern numbers are offset by 21 into the shared sheet, so pattern 0 uses the 22nd
        // sprite.
        renderer.sprite = sprites[21 + pat];
    }

    /// <summary>
    /// 色変更
    /// </summary>
    /// <param name="color">色</param>
    public void ChangeColor(Color color)
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        renderer.color = color;
    }

    /// <summary>
    /// 剥離
    /// </summary>
    /// <param name="rad">ラジアン</param>
    public void BlownOff(float rad)
    {
        //吹っ飛んでみました
        blowningOff = true;
        blownOffRadian = rad;
        blownOffSpeed = blownOffSpeedDefine;
        // Spin per frame is randomised between 9 and 18 degrees. Speed restarts at the full 0.06
        // even if an earlier blow-off was still running.
        blownOffRotation = blownOffRotationDefine * UnityEngine.Random.Range(0.5f, 1.0f);
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void Regenerate()
    {
        //吹っ飛びをやめました
        blowningOff = false;
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public void Death()
    {
        //出現の描画優先度に揃えました
        GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder - 2;
    }
}
