/*
 * Draws a sparkle at a fixed game position that shrinks and spins until it disappears. Initialize
 * sets the position, scales the base size by 30, gives a random starting rotation and draws the
 * first frame. Each frame while the game is not paused, Display adjusts for scrolling, sets the
 * scale to 1 - 0.03 × timer (clamped at 0) and rotates the sprite, and timer advances by 1 /
 * GetSlowRatio. At a ratio of 1 the scale reaches 0 after about 34 frames, and the next Update
 * destroys the object.
 */
using System;
using UnityEngine;

public class Twinkle : MonoBehaviour
{
    private Vector2 position;
    private float scaleBase;
    private float scale;
    private float timer;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        if ((CommonController.SystemPause || SceneGameController.GamePause))
        {
            return;
        }
        // The scale checked here comes from the previous Display, so a sparkle shown at zero size
        // is removed on the following update.
        if ((this.scale == 0f))
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
        this.Display();
        // The timer is divided by the slow ratio, so a higher ratio makes the sparkle shrink more
        // slowly.
        this.timer += 1f / SceneGameController.GetSlowRatio();
    }

    public void ChangeColor(Color color)
    {
        SpriteRenderer component = base.GetComponent<SpriteRenderer>();
        component.color = color;
    }

    private void Display()
    {
        SceneGameController.AdaptScroll(base.gameObject, this.position);
        this.scale = 1f - (this.timer * 0.03f);
        if (this.scale < 0f)
        {
            this.scale = 0f;
        }
        base.transform.localScale = new Vector2((this.scaleBase * this.scale), (this.scaleBase * this.scale));
        // The spin is also divided by the slow ratio, so rotation slows down together with the
        // shrinking.
        base.transform.Rotate(0f, 0f, (-4f / SceneGameController.GetSlowRatio()));
    }

    public void Initialize(Vector2 position, float scaleBase)
    {
        this.position = position;
        // The caller's scale is multiplied by 30 to get the sprite's base localScale.
        this.scaleBase = scaleBase * 30f;
        base.transform.Rotate(0f, 0f, UnityEngine.Random.Range(0f, 360f));
        this.timer = 0f;
        // Display is called at once so the sparkle has its position and scale before its first
        // Update.
        this.Display();
    }
}
