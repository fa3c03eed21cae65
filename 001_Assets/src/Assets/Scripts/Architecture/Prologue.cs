/*
 * Plays a scrolling text intro. Awake creates one FontLetterSet per line of messageString, stacked
 * downward from y -4.8, and each Display call raises every line by 0.01 and sets its alpha from
 * its distance to y 0. Update fades the background brightness in (mode 0), waits until the first
 * line passes y 12.5 (mode 1) and fades out (mode 2). It then sets
 * CommonController.ProloguePlayed, destroys the lines and calls Finish. A mouse press drops
 * brightness to 0 and jumps to the fade-out, and an already played prologue starts directly in
 * mode 2.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プロローグ.
/// </summary>
public class Prologue : UserInterface
{
	/// <summary>
	/// 輝度.
	/// </summary>
	private float bright;

	/// <summary>
	/// メッセージ.
	/// </summary>
	private List<FontLetterSet> message;

	/// <summary>
	/// メッセージストリング.
	/// </summary>
	string[] messageString = new string[]
	{
		"やつらは 突如飛来した",
		"",
		"",
		"“スペース・インベーダー”と呼ばれる",
		"未知の生命体は あまたの星々の文明を滅ぼし",
		"宇宙全域を 侵略しつつあった",
		"",
		"この危機に対し 残された人類は英知を結集し",
		"スペースクラフト“バウス”の開発に成功した",
		"圧倒的な機動力と 強固な装甲を持つバウスは",
		"インベーダーの砲火をも跳ね返し",
		"攻撃へと転じさせる 全反射性能を実現した",
		"",
		"人類は 光子力宇宙母艦“アルカノイド”に",
		"バウスを搭載し インベーダーへの反撃のため",
		"何万光年の航海に出る",
		"",
		"",
		"宇宙の命運を賭けた対決が",
		"いまここにはじまる ――",
	};

	/// <summary>
	/// 作成時に呼び出される.
	/// </summary>
	void Awake()
	{
		Initialize(false);

		#region メッセージ
		message = new List<FontLetterSet>();

		Vector2 position = new Vector2(-2.75f, -4.8f);
		// Lines are 0.45 apart, so the twentieth line starts at y -4.8 - 19 × 0.45 = -13.35.
		Vector2 positionMove = new Vector2(0f, -0.45f);

		foreach(string mes in messageString)
		{
			GameObject temp = (GameObject)Instantiate((GameObject)Resources.Load("Prefab/FontLetterSetPrefab"));
			FontLetterSet fontLetterSet = temp.GetComponent<FontLetterSet>();
			fontLetterSet.Initialize(mes, position, new Vector2(1.1f, 1.1f), new Color(1f, 1f, 1f, 0f), new Vector2(0f, 0f), 0f, false, false, 100);
			message.Add(fontLetterSet);

			position += positionMove;
		}
		#endregion

		Display();

		// Brightness is still 0 here, so the first handled frame in mode 2 ends the prologue.
		if (CommonController.ProloguePlayed == true) SetMode(2);
	}
	
	/// <summary>
	/// 開始前に呼び出される.
	/// </summary>
	void Start()
	{
		
	}
	
	/// <summary>
	/// 毎フレーム実行される.
	/// </summary>
	void Update()
	{
		if (ModePreProcess() == true) return;

		switch (Mode)
		{
			case 0:
				if (Input.GetMouseButton(0) == true)
				{
					bright = 0f;
					Mode = 2;
				}

				// Adding 1/80 per frame reaches full brightness after 80 handled frames.
				bright += 1 / 80f;
				if (bright >= 1f)
				{
					bright = 1f;

					Mode++;
				}
				break;

			case 1:
				if (Input.GetMouseButton(0) == true)
				{
					bright = 0f;
					Mode = 2;
				}

				// At 0.01 per Display call, the first line needs about (12.5 + 4.8) / 0.01 = 1730
				// frames to get past 12.5.
				if (message[0].Position.y > 12.5f)
				{
					Mode++;
				}
				break;

			case 2:
				if (Input.GetMouseButton(0) == true)
				{
					bright = 0f;
				}

				bright -= 1 / 80f;
				if (bright <= 0f)
				{
					bright = 0f;

					CommonController.ProloguePlayed = true;

					foreach(FontLetterSet fontLetterSet in message) Destroy(fontLetterSet.gameObject);

					Finish();
					// Returning here skips Display, which would otherwise touch the FontLetterSets
					// destroyed just above.
					return;
				}
				break;
		}

		ModePostProcess();

		Display();
	}

	/// <summary>
	/// 表示.
	/// </summary>
	private void Display()
	{
		this.GetComponent<SpriteRenderer>().color = new Color(bright, bright, bright, 1);

		foreach(FontLetterSet fontLetterSet in message)
		{
			fontLetterSet.Position.y += 0.01f * 1;
			
			// Alpha is 1 within 3 units of y 0, falls linearly to 0 at 4 units, and goes below
			// zero farther out; for example, y 3.5 gives 0.5 and y -4.8 gives -0.8.
			float temp = 4 - Mathf.Abs(fontLetterSet.Position.y);
			if (temp > 1.0f) temp = 1.0f;
			fontLetterSet.UnitColor.a = temp;
		}
	}
}
