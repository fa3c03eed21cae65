/*
 * Sets off a delayed hit on one block-map cell: Initialize stores the cell and a five-update
 * delay. When the delay runs out, the block there, if any, is hit and the object destroys itself.
 */
using UnityEngine;

public class BlockChain : MonoBehaviour
{
    private int x;
    private int y;
    private int wait;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (CommonController.SystemPause || SceneGameController.GamePause)
            return;

        if (wait > 0)
        {
            wait--;
            if (wait == 0)
            {
                if (BlockMapController.BlockIndex[x, y] != null)
                {
                    int score;
                    bool frontBrake;
                    bool brake;
                    // The score and brake outputs are ignored here.
                    BlockMapController.BlockIndex[x, y].HitByBall(null, x, y, 0.0f, 1.0f, true, false, true, false, true, false, out score, out frontBrake, out brake);
                }
            }
        }
        // This also destroys an object whose Initialize was never called, because its wait starts
        // at zero.
        if (wait == 0)
        {
            Destroy(gameObject);
        }
    }

    public void Initialize(int x, int y)
    {
        this.x = x;
        this.y = y;
        wait = 5;
    }
}
