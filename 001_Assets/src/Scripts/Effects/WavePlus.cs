/*
 * Sprite effect that rises while slowing down, fades from frame 24 and destroys itself by frame
 * 40. It freezes while the system or the game is paused.
 */
using UnityEngine;

public class WavePlus : MonoBehaviour
{
	private int type;

	private int timer;

	private Vector3 speed = new Vector3(0f, 0.04f, 0f);

	private Vector3 acceleration = new Vector3(0f, -0.0025f, 0f);

	private Vector2 scale = new Vector2(1f, 1f);

	private Color color = new Color(1f, 1f, 1f, 1f);

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (!CommonController.SystemPause && !SceneGameController.GamePause)
		{
			base.transform.position += speed;
			speed += acceleration;
			// Starting at 0.04 and losing 0.0025 per frame, upward speed reaches 0 after 16 frames
			// and is held there.
			if (speed.y < 0f)
			{
				speed.y = 0f;
			}
			if (timer >= 40)
			{
				Object.Destroy(base.gameObject);
			}
			// Alpha only falls to about 0.2 by frame 39, so the frame-40 destroy ends the fade.
			if (timer >= 24)
			{
				color.a -= 0.05f;
				if (color.a <= 0f)
				{
					color.a = 0f;
					Object.Destroy(base.gameObject);
				}
				ChangeColor(color);
			}
			timer++;
		}
	}

	public void Initialize(Vector2 position)
	{
		base.transform.position = position;
		base.transform.localScale = scale;
		timer = 0;
	}

	public void ChangeColor(Color color)
	{
		SpriteRenderer component = GetComponent<SpriteRenderer>();
		component.color = color;
	}
}
