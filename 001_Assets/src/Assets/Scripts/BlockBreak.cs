/*
 * Runs a pool of short-lived block-break effect objects that are reused rather than created and
 * destroyed each time. InitializePool loads the prefab and builds eight inactive instances that
 * survive scene loads. A caller takes one with Request and then calls Initialize to place and size
 * it. Each unpaused Update steps the sprite frame, grows the scale and spins the object, and after
 * two frames the object returns itself through Release.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockBreak : MonoBehaviour
{
    private const int poolCount = 8;
    private static GameObject prefab;
    /// <summary>
    /// Shared by all instances and reloaded in each Awake; Update reads indexes 0 and 1.
    /// </summary>
    private static Sprite[] sprites;
    private static List<BlockBreak> poolFree = new List<BlockBreak>();
    private static List<BlockBreak> poolBusy = new List<BlockBreak>();
    private Vector2 position;
    private Vector2 scale;
    private Vector2 scaleAdd;
    private int timer;

    private void Awake()
    {
        sprites = Resources.LoadAll<Sprite>("Texture/ig_blockbreak");
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (CommonController.SystemPause || SceneGameController.GamePause)
            return;

        // Each frame shows for six updates: timer 0–5 gives frame 0, 6–11 gives frame 1, and 12
        // gives 2, which releases the effect.
        int i = timer / 6;
        if (i > 1)
        {
            Release(this);
            return;
        }
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        sr.sprite = sprites[i];
        timer++;
        Display();
    }

    private void Display()
    {
        SceneGameController.AdaptScroll(gameObject, position, 0.4f);
        transform.localScale = scale;
        scale += scaleAdd;
        transform.Rotate(0.0f, 0.0f, 1.0f);
    }

    public static void InitializePool()
    {
        poolFree.Clear();
        poolBusy.Clear();
        // InitializePool must run before the first Request, because this is where the prefab is
        // loaded.
        prefab = (GameObject)Resources.Load("Prefab/BlockBreakPrefab");
        for (int i = 0; i < poolCount; i++)
        {
            InitializePoolOne();
        }
    }

    public static void InitializePoolOne()
    {
        GameObject o = (GameObject)Instantiate(prefab);
        BlockBreak b = o.GetComponent<BlockBreak>();
        b.gameObject.SetActive(false);
        poolFree.Add(b);
        DontDestroyOnLoad(o);
    }

    public static BlockBreak Request()
    {
        // An empty free list grows the pool by one, so Request never fails for lack of stock.
        if (poolFree.Count == 0)
        {
            InitializePoolOne();
        }
        BlockBreak b = poolFree[0];
        poolFree.Remove(b);
        b.gameObject.SetActive(true);
        poolBusy.Add(b);
        return b;
    }

    public static void Release(BlockBreak blockBreak)
    {
        poolBusy.Remove(blockBreak);
        blockBreak.gameObject.SetActive(false);
        poolFree.Add(blockBreak);
    }

    public static void ReleaseAll()
    {
        // The count is taken first because each Release shrinks poolBusy, and index 0 always holds
        // the next entry.
        int poolBusyCount = poolBusy.Count;
        for (int i = 0; i < poolBusyCount; i++)
        {
            Release(poolBusy[0]);
        }
    }

    public static int GetPoolFreeCount()
    {
        return poolFree.Count;
    }

    public static int GetPoolBusyCount()
    {
        return poolBusy.Count;
    }

    public void Initialize(Vector2 position, Vector2 scale)
    {
        this.position = position;

        // Example: scale.x 2 gives a starting size of 1.4, and scaleAdd becomes 0.1 per update.
        float baseScale = 1.0f + (scale.x - 1.0f) * 0.4f;
        this.scale = new Vector2(baseScale, baseScale);

        scaleAdd = scale / 20.0f;

        timer = 0;
        Display();
    }
}
