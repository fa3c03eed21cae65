/*
 * Runs a demo of tutorial pages that the player clicks through. Page starts at 0 and shows the
 * sprite TextureMap/(Page + 1). Each left click moves one page forward, and a click past page 6
 * finishes the user interface and loads SceneGame, so seven pages are shown in all.
 */
using UnityEngine;

public class TutorialDemo : UserInterface
{
    private const int pageMax = 6;
    public static int Page;
    private TextureMapPartsGroup windowMain;

    void Awake()
    {
        Initialize(true);
        InitializeMap("TUTORIALDEMO");
        // Page is static, so it is reset here for each new demo.
        Page = 0;
        this.windowMain = this.MakePartsGroup("1", "1");
        this.windowMain.ChangePartsSprite(0, "TextureMap/" + (Page + 1));
        CleanUp();
        this.windowMain.Enabled = base.enabled;
    }

    void Start()
    {
    }

    void Update()
    {
        if (ModePreProcess())
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Page++;
            // The limit is hard-coded as 6, equal to pageMax, so the seventh click reaches Page 7
            // and leaves the demo.
            if (Page > 6)
            {
                UserInterfaceController.Finish();
                Application.LoadLevel("SceneGame");
            }
            else
            {
                this.windowMain.ChangePartsSprite(0, "TextureMap/" + (Page + 1));
            }
        }
        ModePostProcess();
    }
}
