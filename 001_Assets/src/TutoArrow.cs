/*
 * Draws a tutorial arrow that points in a random upward direction, and works out a moving cursor
 * position for TutoCursor to follow. Each unpaused frame, level rises from -1 towards 1. The
 * cursor swings along the arrow's direction and the arrow fades in with level. When level reaches
 * 1, SetDirection puts everything back at (0, -4) and picks a new direction. Once the player has a
 * ball on the field, the arrow destroys itself.
 */
using System;
using UnityEngine;

public class TutoArrow : MonoBehaviour
{
    /// <summary>
    /// Read each frame by TutoCursor; it is recomputed here on every unpaused Update.
    /// </summary>
    public Vector2 CursorPosition = new Vector2();
    private float level;
    private float direction;
    private int timer;

    void Awake()
    {
        this.SetDirection();
    }

    void Start()
    {
    }

    void Update()
    {
        if (CommonController.SystemPause)
        {
            return;
        }
        // Level goes up by 0.04 each unpaused frame, so a sweep from -1 to 1 takes 50 frames
        // before SetDirection restarts it.
        this.level += 0.04f;
        if (this.level >= 1f)
        {
            this.SetDirection();
        }
        this.SetColor();
        // An easing factor: sin(π/2 × level) is -1 at level -1, 0 at 0 and 1 at 1, so the cursor
        // moves from the opposite side, through the arrow, to 1.2 units out along the direction.
        float from = Mathf.Sin(1.5707964f * this.level);
        // The direction is scaled by π to give an angle measured from straight up: x uses sin and
        // y uses cos, so a direction of 0 moves the cursor only vertically. The fixed offsets 0.57
        // and -0.5 are added on top.
        this.CursorPosition.x = (base.transform.position.x + (Mathf.Sin(3.1415927f * this.direction) * 1.2f) * from) + 0.57f;
        this.CursorPosition.y = (base.transform.position.y + (Mathf.Cos(3.1415927f * this.direction) * 1.2f) * from) - 0.5f;
        if (SceneGameController.CountMyBall() > 0)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private void SetDirection()
    {
        base.transform.position = new Vector2(0f, -4f);
        this.level = -1f;
        // The direction is drawn from [-0.3, 0.3), which is at most about 54 degrees either side
        // of vertical once multiplied by π.
        this.direction = UnityEngine.Random.Range(-0.3f, 0.3f);
        base.transform.eulerAngles = new Vector3(0f, 0f, Enemy.DirectionToEuler(this.direction));
        this.SetColor();
    }

    private void SetColor()
    {
        SpriteRenderer component = base.GetComponent<SpriteRenderer>();
        // Alpha is (level + 1) / 2, so the arrow is invisible at level -1 and fully opaque at
        // level 1.
        component.color = new Color(1f, 1f, 1f, (this.level + 1f) * 0.5f);
    }
}
