/*
 * Moves a cursor sprite to the CursorPosition of its TutoArrow on each unpaused frame, and
 * destroys it once the player has a ball. Parent must be assigned before the first Update, which
 * Tutorial does right after creating both objects.
 */
using System;
using UnityEngine;

public class TutoCursor : MonoBehaviour
{
    public TutoArrow Parent;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        if (!CommonController.SystemPause)
        {
            base.transform.position = this.Parent.CursorPosition;
            // Uses the same ball-count test as TutoArrow, so the arrow and the cursor disappear on
            // the same frame.
            if (SceneGameController.CountMyBall() > 0)
            {
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
    }
}
