/*
 * Runs a short splash. The sprite brightens from black to white by 0.05 a frame, CommonController
 * pool setup runs once, and then the sprite darkens back before Finish is called. Frames where
 * ModePreProcess returns true are skipped.
 */
using UnityEngine;

public class Dramevio : UserInterface
{
	private Color color;
	private float bright;

	// Use this for initialization
	private void Awake()
	{
		Initialize(false);

		Display();
	}

	// Use this for initialization
	private void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (ModePreProcess())
		{
			return;
		}

		switch (Mode)
		{
		case 0:

			bright += 0.05f;

			if (bright >= 1f)
			{
				bright = 1f;

				Mode++;
			}

			break;
		case 1:

			if (!CommonController.InitializePoolsBlockingCompleted)
			{
				CommonController.InitializePoolsBlocking();
			}

			Mode++;

			break;
		case 2:

			bright -= 0.05f;

			if (bright <= 0f)
			{
				bright = 0f;

				Finish();
			}

			break;
		}

		ModePostProcess();

		Display();
	}

	private void Display()
	{
		GetComponent<SpriteRenderer>().color = new Color(bright, bright, bright, 1f);
	}
}
