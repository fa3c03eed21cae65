// Stand-in for the Unity engine: the entry points the Player and the tests run it with (not Unity API).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		static bool nextTouch, nextBack;
		static Vector3 nextPointer;

		// set by Application.Quit
		public static bool QuitRequested { get; internal set; }

		// the first scene: a GameObject holding the given components (their Awake runs now)
		public static GameObject Boot(string sceneName, params Type[] components)
		{
			Application.loadedLevelName = sceneName;
			return Scene.Load(sceneName, components);
		}

		// one frame of 1/60 s
		public static void Frame()
		{
			Input.wasTouch = Input.touch;
			Input.touch = nextTouch;
			Input.pointer = nextPointer;
			Input.wasBack = Input.back;
			Input.back = nextBack;
			Scene.Frame();
			Time.frameCount++;
			Time.time += Time.Step;
			// realtimeSinceStartup moves by the same fixed step as Time.time, unlike Unity, where
			// it follows the wall clock however long a frame takes.
			Time.realtimeSinceStartup += Time.Step;
		}

		// the touch (mouse button 0) from the next frame on, at screen pixel x, y from the top left
		public static void Touch(bool down, float x, float y)
		{
			nextTouch = down;
			nextPointer = new Vector3(x, Screen.height - y, 0);
		}

		// the back key held from the next frame on
		public static void Back(bool down) { nextBack = down; }

		// visible sprites, topmost first: resource name, sorting order, screen pixel from the top left
		public static List<(string name, int order, float x, float y)> VisibleSprites()
		{
			Camera cam = Camera.main;
			return Scene.objects
				.Where(go => !go.destroyed && go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<SpriteRenderer>())
				.Where(r => !r.destroyed && r.enabled && r.sprite != null && r.color.a > 0f)
				.Select(r => new { r, p = cam.WorldToScreenPoint(r.transform.position) })
				.Where(s => s.p.x >= 0 && s.p.x <= Screen.width && s.p.y >= 0 && s.p.y <= Screen.height)
				.OrderByDescending(s => s.r.sortingOrder).ThenBy(s => s.r.transform.position.z).ThenByDescending(s => s.r.gameObject.order)
				.Select(s => (s.r.sprite.name, s.r.sortingOrder, s.p.x, Screen.height - s.p.y))
				.ToList();
		}

		// back to a fresh start: no objects, time 0, no input, prefs read again from their file
		public static void Reset()
		{
			Scene.Clear();
			Resources.Forget();
			PlayerPrefs.Forget();
			Random.Reset();
			Time.frameCount = 0;
			Time.time = Time.realtimeSinceStartup = 0f;
			nextTouch = nextBack = false;
			nextPointer = Vector3.zero;
			Input.touch = Input.wasTouch = Input.back = Input.wasBack = false;
			Input.pointer = Vector3.zero;
			Application.loadedLevelName = null;
			QuitRequested = false;
		}
	}
}
