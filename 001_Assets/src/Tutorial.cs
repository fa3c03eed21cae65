/*
 * Shows one tutorial panel as a modal overlay. Initialize pauses the game, creates the wipe and
 * window objects from prefabs, loads the panel sprite from Texture/<name>, and records names
 * starting with "tuto" in the static played set. Initialize has to run before the first Update,
 * because Update uses wipe and window. Update then runs three modes: opening (the wipe shrinks in
 * while the panel scales up), waiting for a click, and closing. Closing unpauses the game and
 * destroys all three objects. The played set is static, so it persists across panels until
 * ResetPlayed clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    private GameObject wipeObject;
    public GameObject WindowPrefab;
    public GameObject WipePrefab;
    private Wipe wipe;
    private string tutorialTexture;
    private GameObject windowObject;
    private Window window;
    private float wipeLevel;
    private float windowLevel;
    private int mode;
    private int modeOld;
    private int modeTimer;
    private Vector2 wipePosition = new Vector2();
    private Vector2 wipeSize = new Vector2();
    public GameObject TutoArrowPrefab;
    public GameObject TutoCursorPrefab;
    private const int modeWindowOpen = 0;
    private const int modeWait = 1;
    private const int modeWindowClose = 2;
    /// <summary>
    /// Used as a set of tutorial names already shown; the stored value is always 0.
    /// </summary>
    private static Dictionary<string, int> played = new Dictionary<string, int>();

    void Awake()
    {
    }

    public static void ResetPlayed()
    {
        played.Clear();
    }

    void Start()
    {
    }

    void Update()
    {
        if (!CommonController.SystemPause)
        {
            // The mode at the start of the frame is saved so that the timer at the end can tell
            // whether the mode changed.
            this.modeOld = this.mode;
            switch (this.mode)
            {
                case 0:
                    if (this.modeTimer == 0)
                    {
                        SoundController.Snc.PlayOneShot("WindowOpen");
                    }
                    // The wipe reaches full level in 10 frames, but the window needs 20, so it is
                    // windowLevel that ends the opening mode; setting mode to 0 here only keeps
                    // the current mode.
                    this.wipeLevel += 0.1f;
                    if (this.wipeLevel >= 1f)
                    {
                        this.wipeLevel = 1f;
                        this.mode = 0;
                    }
                    // The wipe size multiplier falls from 4 to 1 as wipeLevel goes from 0 to 1,
                    // and the third value rises to 0.6; at wipeLevel 0.5 they are 2.5 and 0.3.
                    float level = 4f - (this.wipeLevel * 3f);
                    float num2 = this.wipeLevel * 0.6f;
                    this.wipe.Set(this.wipePosition, this.wipeSize * level, num2);
                    this.windowLevel += 0.05f;
                    if (this.windowLevel >= 1f)
                    {
                        this.windowLevel = 1f;
                        this.mode = 1;
                        // Only the tuto04 panel creates the arrow and cursor hint, linking the
                        // cursor to the arrow so that it can follow CursorPosition.
                        if (this.tutorialTexture == "tuto04")
                        {
                            GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.TutoArrowPrefab);
                            TutoArrow component = gameObject.GetComponent<TutoArrow>();
                            gameObject = (GameObject)UnityEngine.Object.Instantiate(this.TutoCursorPrefab);
                            TutoCursor cursor = gameObject.GetComponent<TutoCursor>();
                            cursor.Parent = component;
                        }
                    }
                    CommonController.SetOpenScaleAndColor(base.gameObject, this.windowLevel, 1.2f);
                    CommonController.SetOpenScaleAndColor(this.window.gameObject, this.windowLevel, 1.2f);
                    break;

                case 1:
                    // Any left mouse press while waiting starts the close.
                    if (Input.GetMouseButtonDown(0))
                    {
                        this.mode = 2;
                    }
                    break;

                case 2:
                    if (this.modeTimer == 0)
                    {
                        SoundController.Snc.PlayOneShot("WindowClose");
                    }
                    // The close is faster than the opening: at 0.15 a frame, windowLevel reaches 0
                    // from 1 in 7 frames.
                    this.windowLevel -= 0.15f;
                    if (this.windowLevel <= 0f)
                    {
                        this.windowLevel = 0f;
                        // Destroy takes effect at the end of the frame, so the wipe and scale
                        // calls below still run safely on this last frame.
                        SceneGameController.GamePause = false;
                        UnityEngine.Object.Destroy(this.wipeObject);
                        UnityEngine.Object.Destroy(this.windowObject);
                        UnityEngine.Object.Destroy(base.gameObject);
                    }
                    // During the close the wipe keeps its base size (multiplier 1), and only the
                    // third value fades with windowLevel.
                    this.wipe.Set(this.wipePosition, this.wipeSize, this.windowLevel * 0.6f);
                    CommonController.SetOpenScaleAndColor(base.gameObject, this.windowLevel, 1f);
                    CommonController.SetOpenScaleAndColor(this.window.gameObject, this.windowLevel, 1f);
                    break;
            }
            // The timer restarts when the mode changes, so the modeTimer == 0 checks play each
            // open and close sound once.
            if ((this.mode != this.modeOld))
            {
                this.modeTimer = 0;
            }
            else
            {
                this.modeTimer++;
            }
        }
    }

    public static bool CheckPlayed(string tutorialTexture)
    {
        return played.ContainsKey(tutorialTexture);
    }

    public void Initialize(Vector2 windowPosition, string tutorialTexture)
    {
        // A shorter overload: wipe type 0, positioned at half the display height with zero size.
        this.Initialize(0, new Vector2(0f, MainCamera.DisplayHeight / 2f), new Vector2(0f, 0f), windowPosition, tutorialTexture);
    }

    public void Initialize(int wipeType, Vector2 wipePosition, Vector2 wipeSize, Vector2 windowPosition, string tutorialTexture)
    {
        SceneGameController.GamePause = true;
        this.wipeObject = (GameObject)UnityEngine.Object.Instantiate(this.WipePrefab);
        this.wipe = this.wipeObject.GetComponent<Wipe>();
        this.wipe.Initialize(wipeType);
        this.wipePosition = wipePosition;
        this.wipeSize = wipeSize;
        this.wipeLevel = 0f;
        this.windowObject = (GameObject)UnityEngine.Object.Instantiate(this.WindowPrefab);
        this.window = this.windowObject.GetComponent<Window>();
        this.windowObject.transform.position = windowPosition;
        this.windowObject.renderer.enabled = false;
        this.windowLevel = 0f;
        base.transform.position = windowPosition;
        Sprite sprite = Resources.Load<Sprite>("Texture/" + tutorialTexture);
        SpriteRenderer component = base.GetComponent<SpriteRenderer>();
        component.sprite = sprite;
        base.renderer.enabled = false;
        this.tutorialTexture = tutorialTexture;
        // Substring(0, 4) throws ArgumentOutOfRangeException for a name shorter than 4 characters;
        // only names starting with "tuto" are recorded as played.
        if (tutorialTexture.Substring(0, 4) == "tuto")
        {
            // Dictionary.Add throws ArgumentException if the name is already recorded, whereas
            // SetPlayed checks first.
            played.Add(tutorialTexture, 0);
        }
        this.mode = this.modeOld = 0;
        this.modeTimer = 0;
    }

    public static void SetPlayed(string tutorialTexture)
    {
        if (!CheckPlayed(tutorialTexture))
        {
            played.Add(tutorialTexture, 0);
        }
    }
}
