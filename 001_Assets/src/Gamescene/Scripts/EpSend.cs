/*
 * Keeps an EP send button in step with its cooldown. Each unpaused frame, Display compares the
 * user's stored next-send unix time with now. With no time left, it shows the first button part
 * and allows pressing; otherwise it shows the second part, disabled, with the remaining hours and
 * minutes. Initialize must run first, because it supplies the button, digits and user.
 */
using UnityEngine;

public class EpSend : MonoBehaviour
{
	TextureMapPartsGroup button;
	FigureSet2 time;
	InfoUser user;




	// Use this for initialization
	void Awake()
	{
	
	}
	
	void Start()
	{
	
	}

	void Update()
	{
		if(CommonController.SystemPause == true) { return; }

		Display();
	}
	
	
	
	void	Display()
	{
		// EPを送るボタンの表示状態を受信時間によって変更する

		int remainTime = 0;

		// With no entry for the user there is no cooldown, so the button stays usable.
		if(ServerAPIController.SACEpSend.ContainsKey(user.Get_UserId()) == true)
		{
			remainTime = (int)(ServerAPIController.SACEpSend[user.Get_UserId()] - CommonController.DateTimeToUnixTime(System.DateTime.Now));

			if(remainTime < 0) { remainTime = 0; }
		}




		if(remainTime == 0)
		{
			button.PartsList[0].SetRendererEnabledParts(true);
			button.PartsList[1].SetRendererEnabledParts(false);

			button.Pushable = TextureMapPartsGroup.PushableEnable;

			// An alpha of 0 hides the timer digits.
			time.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
		}
		else
		{
			button.PartsList[0].SetRendererEnabledParts(false);
			button.PartsList[1].SetRendererEnabledParts(true);

			button.Pushable = TextureMapPartsGroup.PushableDisable;

			time.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));


			// Adding a minute rounds up: 90 s becomes 150, showing 0 h 2 min, and 3599 s becomes
			// 3659, showing 1 h 0 min.
			remainTime += 60;

			int	minute	= remainTime / 60 % 60;
			int	hour	= remainTime / 60 / 60;

			// Beyond 99 hours, both fields are pinned to 99.
			if(hour > 99)
			{
				hour = minute = 99;
			}

			time.SetWithBase(hour, minute);
		}
	}
	
	
	
	

	public void	Initialize(TextureMapPartsGroup button, FigureSet2 time, InfoUser user)
	{
		this.button = button;
		this.time = time;
		this.user = user;

	
		Display();
	}
	

	public void	Finish()
	{
		Destroy(this.gameObject);
	}
}
