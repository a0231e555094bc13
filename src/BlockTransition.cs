/*
 * Covers the screen with a grid of tile copies, then removes them one at a time in creation order,
 * so the grid is gone after about totalTime; the transition then destroys itself. Start builds the
 * grid and works out the removal interval, and Update removes tiles as GameTime advances.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockTransition : MonoBehaviour
{
    public GameObject bar;
    List<GameObject> bars;
    public bool BIntro;
    float lastTick;
    public float totalTime;
    float timeDelay;

    float gridX;
    float gridY;
    Vector2 tileSize;
    float gridSize;

    void OnDestroy()
    {
        bar = null;
        bars = null;
    }

    public void Start()
    {
        // A debug build started without GameManager's camera loads scene 0 instead.
        if (Debug.isDebugBuild && GameManager.MainCamera == null)
        {
            Application.LoadLevel(0);
            return;
        }

        if (BIntro && !Stats.bTutorial)
        {
            GameManager.MainCamera.backgroundColor = Color.white;
        }

        // Cell counts are rounded down from 64-unit cells, and the tiles are then stretched to
        // fill the screen exactly. For example, 1280 × 720 gives a 20 × 11 grid of 64 × about
        // 65.45 tiles, 220 in all.
        gridX = Mathf.Floor(GameManager.ScreenWorldSize.x / 64f);
        gridY = Mathf.Floor(GameManager.ScreenWorldSize.y / 64f);

        tileSize = new Vector2(GameManager.ScreenWorldSize.x / gridX, GameManager.ScreenWorldSize.y / gridY);
        gridSize = gridX * gridY;

        float startingX = GameManager.ScreenWorldSize.x / -2;
        float startingY = GameManager.ScreenWorldSize.y / 2;

        bars = new List<GameObject>();

        // Rows go top to bottom and columns left to right, so tiles disappear row by row from the
        // top-left.
        for (int i = 0; i < gridY; i++)
        {
            for (int j = 0; j < gridX; j++)
            {
                GameObject temp = (GameObject)Instantiate(bar, new Vector3(startingX + tileSize.x / 2 + j * tileSize.x, startingY - tileSize.y / 2 - i * tileSize.y, -495f), Quaternion.identity);

                temp.GetComponent<SimpleSprite>().transform.localScale = new Vector3(tileSize.x, tileSize.y);
                temp.transform.parent = gameObject.transform;
                bars.Add(temp);
            }
        }

        lastTick = GameManager.GameTime;
        // With 220 tiles and totalTime 2, one tile is removed every 2 / 220 ≈ 0.0091 of GameTime.
        timeDelay = totalTime / gridSize;
    }

    void Update()
    {
        // The loop catches up on every interval missed since the last frame, so a slow frame can
        // remove several tiles at once.
        while ((timeDelay + lastTick) < GameManager.GameTime)
        {
            if (bars.Count > 0)
            {
                Destroy(bars[0]);
                bars.RemoveAt(0);
            }
            else
            {
                Destroy(gameObject);
                break;
            }
            lastTick += timeDelay;
        }
    }
}
