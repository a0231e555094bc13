/*
 * Timed panel that, after delay seconds of GameManager.GameTime, spawns a transition prefab and
 * hands it the panel manager and nextPanel. On Start it also brings in one of four tutorial panels
 * when the tutorial is active and its state is 8, 9, 13 or 15. Start and OnEnable both reset the
 * timer, so the countdown restarts whenever the panel is shown.
 */
using UnityEngine;

public class SplashPanel : MonoBehaviour
{
    public float delay = 7;
    public float startTime = 0f;
    public bool trans = false;

    public BetterPanelManager panelManager;
    public GameObject nextPanel;
    public GameObject tutorialPanel1;
    public GameObject tutorialPanel2;
    public GameObject tutorialPanel3;
    public GameObject tutorialPanel4;

    [HideInInspector]
    public Transition transition;

    public GameObject transitionPrefab;

    void OnDestroy()
    {
        panelManager = null;
        nextPanel = null;
        tutorialPanel1 = null;
        tutorialPanel2 = null;
        tutorialPanel3 = null;
        tutorialPanel4 = null;
        transition = null;
        transitionPrefab = null;
    }

    void Start()
    {
        if (Stats.bTutorial)
        {
            if (Stats.TutorialState == 8)
            {
                panelManager.BringIn(tutorialPanel1);
            }
            else if (Stats.TutorialState == 9)
            {
                panelManager.BringIn(tutorialPanel2);
            }
            else if (Stats.TutorialState == 13)
            {
                panelManager.BringIn(tutorialPanel3);
            }
            else if (Stats.TutorialState == 15)
            {
                panelManager.BringIn(tutorialPanel4);
            }
        }

        startTime = GameManager.GameTime;
        trans = false;
    }

    void OnEnable()
    {
        startTime = GameManager.GameTime;
        trans = false;
    }

    void FixedUpdate()
    {
        // The trans flag and the null check each keep a second transition from being spawned once
        // one has started.
        if (startTime + delay < GameManager.GameTime && transition == null && !trans)
        {
            StartTransition();
        }
    }

    void StartTransition()
    {
        GameObject transitionObject = (GameObject)Instantiate(transitionPrefab);
        transition = (Transition)transitionObject.GetComponent<Transition>();
        transition.Init(panelManager, nextPanel);

        // Set only after Init, so the guard in FixedUpdate holds from the next tick on.
        trans = true;
    }
}
