/*
 * Plays a screen wipe made of horizontal bars and, once it finishes, switches scene or panel.
 * Start builds the bars, and an Init overload sets the target and the start time. Update grows the
 * bars with elapsed GameTime and, after timeLast has passed, loads the level or brings in the
 * panel, then destroys this object. When leaving the Road scene, the road stays loaded but hidden
 * while another level is loaded additively; going back to it destroys the object named SceneRoot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Transition : MonoBehaviour
{
    public GameObject bar;

    /// <summary>
    /// Set by the Init overloads; the bars are only redrawn while it is not -1.
    /// </summary>
    float timeStart = -1;
    /// <summary>
    /// Length of the wipe in GameTime units.
    /// </summary>
    float timeLast = 1;
    int divisions = 16;

    List<SimpleSprite> bars;

    string levelToLoad;
    BetterPanelManager panelManager;
    GameObject nextPanel;

    void Start()
    {
        float width = GameManager.ScreenWorldSize.x;
        // Screen height is split into equal strips, e.g. 16 strips of 40 units each for a height
        // of 640.
        float height = (float)GameManager.ScreenWorldSize.y / (float)divisions;

        float topy = ((float)GameManager.ScreenWorldSize.y / 2.0f);

        bars = new List<SimpleSprite>();
        for (int i = 0; i < divisions; i++)
        {
            // Bar i is centered half a strip below its top edge, e.g. with strip height 40, bar 0
            // sits at y = 300 under a top of 320.
            GameObject newBar = (GameObject)Instantiate(bar, new Vector3(0, topy - i * height - height / 2, transform.position.z), Quaternion.identity);

            newBar.GetComponent<SimpleSprite>().transform.localScale = new Vector3(width, height);
            newBar.GetComponent<SimpleSprite>().TruncateBottom(0.0f);
            newBar.transform.parent = this.gameObject.transform;
            bars.Add(newBar.GetComponent<SimpleSprite>());
        }
    }

    public void Init(string inLevel)
    {
        Init(inLevel, false);
    }

    public void Init(string inLevel, bool bImmediate)
    {
        levelToLoad = inLevel;

        if (bImmediate)
        {
            // Backdating the start by 999 makes the elapsed-time test pass on the next Update, so
            // the switch happens at once.
            timeStart = GameManager.GameTime - 999;
        }
        else
        {
            timeStart = GameManager.GameTime;
        }
    }

    public void Init(BetterPanelManager InPanelManager, GameObject inPanel)
    {
        panelManager = InPanelManager;
        nextPanel = inPanel;

        timeStart = GameManager.GameTime;
    }

    bool bDestroy = false;
    void Update()
    {
        if (timeStart + timeLast < GameManager.GameTime)
        {
            if (panelManager != null && nextPanel != null)
            {
                panelManager.BringIn(nextPanel);
            }
            else if (levelToLoad != string.Empty)
            {
                // A full load replaces the scene when not on the road, during the tutorial, or
                // when going to Title or GameOver.
                if (Application.loadedLevelName != "Road" || Stats.bTutorial || levelToLoad == "Title" || levelToLoad == "GameOver")
                {
                    Application.LoadLevel(levelToLoad);
                }
                else if (levelToLoad == "Road")
                {
                    // Going back to the road: the object named SceneRoot is removed and the hidden
                    // road root is shown again instead of the road being reloaded.
                    DestroyImmediate(GameObject.Find("SceneRoot"));
                    if (GameManager.RoadRoot != null)
                    {
                        GameManager.RoadRoot.SetActive(true);
                    }
                    else
                    {
                        Debug.LogError("NO ROAD ROOT!");
                    }

                    bDestroy = true;
                }
                else
                {
                    GameObject trash = GameObject.Find("SceneRoot");
                    if (trash != null)
                    {
                        DestroyImmediate(GameObject.Find("SceneRoot"));
                    }

                    // Any other level reached from the road is loaded on top of it while the road
                    // root is hidden; if GameManager has no cached root, it is looked up by name
                    // and cached.
                    Application.LoadLevelAdditive(levelToLoad);
                    if (GameManager.RoadRoot != null)
                    {
                        GameManager.RoadRoot.SetActive(false);
                    }
                    else
                    {
                        GameObject test = GameObject.Find("RoadRoot");
                        if (test != null)
                        {
                            GameManager.RoadRoot = test;
                            GameManager.RoadRoot.SetActive(false);
                        }
                    }


                    bDestroy = true;
                }

                Resources.UnloadUnusedAssets();
            }

            if (GameManager.MainCamera != null)
            {
                GameManager.MainCamera.backgroundColor = Color.black;
            }

            // With no level name, as in the panel case, destruction waits one frame through the
            // coroutine.
            if (string.IsNullOrEmpty(levelToLoad))
            {
                StartCoroutine(DestoryCoroutine());
            }
        }

        if (bDestroy)
        {
            Destroy(this.gameObject);
        }
        else if (timeStart != -1)
        {
            for (int i = 0; i < divisions; i++)
            {
                // Bars fill over 90% of timeLast, e.g. 0.45 units into a 1 unit wipe, the value
                // passed is 0.5.
                bars[i].TruncateBottom((GameManager.GameTime - timeStart) / (timeLast * 0.90f));
            }
        }
    }

    IEnumerator DestoryCoroutine()
    {
        yield return null;
        bDestroy = true;
    }
}
