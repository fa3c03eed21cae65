// Stand-in for the Unity player: boots the game, runs its frames and takes touches and keys from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main()
	{
		// the boot scene's scripts, each kept through the game by DontDestroyOnLoad
		Engine.Boot("SceneBoot", typeof(CommonController), typeof(SoundController), typeof(ServerAPIController),
			typeof(ServerAPIController2), typeof(LineAPIController), typeof(IconLoader));
		Run(1);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) continue;
			try
			{
				switch (a[0])
				{
					case "frames": Run(int.Parse(a[1])); break;
					case "tap": Tap(F(a[1]), F(a[2])); break;
					case "press": Press(a[1]); break;
					case "drag": Drag(F(a[1]), F(a[2]), F(a[3]), F(a[4])); break;
					case "touch": Touch(true, F(a[1]), F(a[2])); break;
					case "release": Touch(false, touchX, touchY); break;
					case "back": Engine.Back(true); Run(1); Engine.Back(false); Run(1); break;
					case "screen": Show(); break;
					case "quit": PlayerPrefs.Save(); return 0;
					default: Console.WriteLine("unknown command: " + line); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line);
			}
		}
		PlayerPrefs.Save();
		return 0;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(int frames)
	{
		for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
	}

	static void Tap(float x, float y)
	{
		Touch(true, x, y);
		Touch(false, x, y);
	}

	// the finger put down or moved while down (it stays down over the following frames), or lifted where it is
	static float touchX, touchY;
	static void Touch(bool down, float x, float y)
	{
		touchX = x;
		touchY = y;
		Engine.Touch(down, x, y);
		Run(1);
	}

	static void Press(string name)
	{
		var sprite = Engine.VisibleSprites().FirstOrDefault(s => s.name == name);
		if (sprite.name == null) Console.WriteLine("no visible sprite " + name);
		else Tap(sprite.x, sprite.y);
	}

	// touch, move over ten frames, release
	static void Drag(float x1, float y1, float x2, float y2)
	{
		Touch(true, x1, y1);
		for (int i = 1; i <= 10; i++)
			Touch(true, x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10);
		Touch(false, x2, y2);
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (var s in Engine.VisibleSprites())
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sprite {0} {1} {2:0} {3:0}", s.name, s.order, s.x, s.y));
	}
}
