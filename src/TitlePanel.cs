/*
 * Title screen controller. Awake stores the static instance, hides the buttons and flash, and
 * decides from expansion ownership whether the complete art set is used; OnEnable shows that set
 * and picks a middle-image animation a frame later; Start records each image's resting position
 * and moves it off screen. Update slides the images back, and when the tested rear image is within
 * 5 units it snaps them all, shows the buttons and flashes, turning the flash off after flashTime.
 * The remaining public methods are button handlers for play, store, options, quit and purchases.
 */
using System.Collections;
using UnityEngine;
using WelmeRa;

public class TitlePanel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake without a check, so Instance returns the most recently woken TitlePanel.
    /// </summary>
    private static TitlePanel instance;
    /// <summary>
    /// True only when both expansions are owned; selects the complete art set and its button group.
    /// </summary>
    private bool bComplete = false;

    public BetterPanelManager panelManager;
    public GameObject nextPanel;
    public GameObject expansionPanel;

    public UIButton PlayButton;
    public UIButton ExpansionButton;
    public UIButton OptionsButton;
    public UIButton ExtrasButton;
    public GameObject title;
    public GameObject titleComplete;
    public GameObject swarmPopup;
    public GameObject storePopup;
    public GameObject buttonsComplete;
    public GameObject buttons;
    public GameObject quitButton;
    public GameObject frontImage;
    public GameObject middleImage;
    public GameObject backImage;
    public GameObject frontCompleteImage;
    public GameObject middleCompleteImage;
    public GameObject backCompleteImage;
    public GameObject backerCompleteImage;
    public GameObject backestCompleteImage;
    public GameObject completeQuitButton;

    private Vector3 frontEndPos;
    private Vector3 middleEndPos;
    private Vector3 backEndPos;

    private Vector3 frontCompleteEndPos;
    private Vector3 middleCompleteEndPos;
    private Vector3 backCompleteEndPos;
    private Vector3 backerCompleteEndPos;
    private Vector3 backestCompleteEndPos;

    public GameObject flash;
    /// <summary>
    /// Once true, Update does nothing more, so the slide-in and flash run once until Awake resets
    /// it.
    /// </summary>
    public bool hasFlashed = false;
    public float flashTime = 0.1f;
    /// <summary>
    /// Lerp rate per second, set to 6 in Awake.
    /// </summary>
    float slideSpeed;
    public float flashStart = 0.1f;

    public static TitlePanel Instance
    {
        get
        {
            return instance;
        }
    }

    public void Awake()
    {
        instance = this;

        hasFlashed = false;
        buttonsComplete.SetActive(false);
        buttons.SetActive(false);
        flash.SetActive(false);

        UpdateEndlessInfo();
        slideSpeed = 6f;

        IAPManager.Init();
    }

    /// <summary>
    /// Only updates the flag; the visible art set changes on the next OnEnable.
    /// </summary>
    public void UpdateEndlessInfo()
    {
        if (Stats.bOwnsEndlessExpansion && Stats.bOwnsFinalCut)
        {
            bComplete = true;
        }
        else
        {
            bComplete = false;
        }
    }

    public void OnEnable()
    {
        title.SetActive(!bComplete);
        frontImage.SetActive(!bComplete);
        middleImage.SetActive(!bComplete);
        backImage.SetActive(!bComplete);

        titleComplete.SetActive(bComplete);
        frontCompleteImage.SetActive(bComplete);
        middleCompleteImage.SetActive(bComplete);
        backCompleteImage.SetActive(bComplete);
        backerCompleteImage.SetActive(bComplete);
        backestCompleteImage.SetActive(bComplete);

        TestExpansionButtonDisplay();

        // The coroutine waits one frame before hiding the flash and choosing the middle image's
        // animation.
        StartCoroutine(DelayedOnEnable());

        if (SteamPlatform.Instance() != null)
        {
            SteamPlatform.Instance().UpdateAchievementsFromSteamData();
        }
    }

    private IEnumerator DelayedOnEnable()
    {
        yield return null;

        flash.SetActive(false);

        if (bComplete == true)
        {
            yield break;
        }

        // The complete art exits earlier; otherwise Halloween sets both front and middle, else the
        // middle image gets Male or Female with even odds.
        if (Stats.Halloween == true)
        {
            frontImage.GetComponent<PackedSprite>().PlayAnim("Halloween");
            middleImage.GetComponent<PackedSprite>().PlayAnim("Halloween");
        }
        else if (Random.value > 0.5f)
        {
            middleImage.GetComponent<PackedSprite>().PlayAnim("Male");
        }
        else
        {
            middleImage.GetComponent<PackedSprite>().PlayAnim("Female");
        }
    }

    private void Start()
    {     
        frontEndPos = frontImage.transform.position;
        middleEndPos = middleImage.transform.position;
        backEndPos = backImage.transform.position;

        // Rear layers start further below their resting place, 300, 600 and 900 units, so they
        // travel further during the slide.
        frontImage.transform.position = frontEndPos - new Vector3(0f, 300f, 0f);
        middleImage.transform.position = middleEndPos - new Vector3(0f, 600f, 0f);
        backImage.transform.position = backEndPos - new Vector3(0f, 900f, 0f);

        frontCompleteEndPos = frontCompleteImage.transform.position;
        middleCompleteEndPos = middleCompleteImage.transform.position;
        backCompleteEndPos = backCompleteImage.transform.position;
        backerCompleteEndPos = backerCompleteImage.transform.position;
        backestCompleteEndPos = backestCompleteImage.transform.position;

        // Subtracting a negative x starts the front complete image 300 right and 300 down; the
        // middle one starts 300 left and 600 down.
        frontCompleteImage.transform.position = frontCompleteEndPos - new Vector3(-300f, 300f, 0f);
        middleCompleteImage.transform.position = middleCompleteEndPos - new Vector3(300f, 600f, 0f);
        backCompleteImage.transform.position = backCompleteEndPos - new Vector3(0f, 900f, 0f);
        backerCompleteImage.transform.position = backerCompleteEndPos - new Vector3(0f, 900f, 0f);
        backestCompleteImage.transform.position = backestCompleteEndPos - new Vector3(0f, 1200f, 0f);
    }

    private void TestExpansionButtonDisplay()
    {
        if (Stats.bOwnsEndlessExpansion && Stats.bOwnsFinalCut)
        {
            // With both expansions owned, the expansion button is hidden and Options and Extras
            // move to x = -123.76 and 123.76.
            OptionsButton.transform.position = new Vector3(-123.76f, OptionsButton.transform.position.y, OptionsButton.transform.position.z);
            ExtrasButton.transform.position = new Vector3(123.76f, ExtrasButton.transform.position.y, ExtrasButton.transform.position.z);
            ExpansionButton.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (!hasFlashed)
        {
            // Sliding runs until the matching button group is active; after that this method only
            // times the flash.
            if (!buttons.activeInHierarchy && !buttonsComplete.activeInHierarchy)
            {
                if (bComplete)
                {
                    // Lerp with factor deltaTime * 6 closes a fixed share of the remaining gap
                    // each frame, about 10% at 60 fps, so the images ease in without ever quite
                    // arriving; the 5-unit check below ends the slide.
                    frontCompleteImage.transform.position = Vector3.Lerp(frontCompleteImage.transform.position, frontCompleteEndPos, Time.deltaTime * slideSpeed);
                    middleCompleteImage.transform.position = Vector3.Lerp(middleCompleteImage.transform.position, middleCompleteEndPos, Time.deltaTime * slideSpeed);
                    backCompleteImage.transform.position = Vector3.Lerp(backCompleteImage.transform.position, backCompleteEndPos, Time.deltaTime * slideSpeed);
                    backerCompleteImage.transform.position = Vector3.Lerp(backerCompleteImage.transform.position, backerCompleteEndPos, Time.deltaTime * slideSpeed);
                    backestCompleteImage.transform.position = Vector3.Lerp(backestCompleteImage.transform.position, backestCompleteEndPos, Time.deltaTime * slideSpeed);

                    // Arrival is judged by the backer image alone; all five images are then
                    // snapped to their end positions.
                    if (Vector3.Distance(backerCompleteImage.transform.position, backerCompleteEndPos) < 5f)
                    {
                        flash.SetActive(true);
                        flashStart = GameManager.GameTime;
                        buttonsComplete.SetActive(true);
                        frontCompleteImage.transform.position = frontCompleteEndPos;
                        middleCompleteImage.transform.position = middleCompleteEndPos;
                        backCompleteImage.transform.position = backCompleteEndPos;
                        backerCompleteImage.transform.position = backerCompleteEndPos;
                        backestCompleteImage.transform.position = backestCompleteEndPos;
                    }
                }
                else
                {
                    frontImage.transform.position = Vector3.Lerp(frontImage.transform.position, frontEndPos, Time.deltaTime * slideSpeed);
                    middleImage.transform.position = Vector3.Lerp(middleImage.transform.position, middleEndPos, Time.deltaTime * slideSpeed);
                    backImage.transform.position = Vector3.Lerp(backImage.transform.position, backEndPos, Time.deltaTime * slideSpeed);

                    // The back image starts furthest away, so once it is within 5 units the whole
                    // set is snapped into place.
                    if (Vector3.Distance(backImage.transform.position, backEndPos) < 5f)
                    {
                        flash.SetActive(true);
                        flashStart = GameManager.GameTime;
                        buttons.SetActive(true);
                        // Repeated here once the button group is active.
                        TestExpansionButtonDisplay();
                        frontImage.transform.position = frontEndPos;
                        middleImage.transform.position = middleEndPos;
                        backImage.transform.position = backEndPos;
                    }
                }
            }
            else
            {
                // flashStart was stamped when the buttons appeared, so the flash lasts flashTime
                // of GameManager.GameTime, 0.1 by default.
                if (flashStart + flashTime < GameManager.GameTime)
                {
                    flash.SetActive(false);
                    hasFlashed = true;
                }
            }
        }
    }

    public void DebugButton()
    {
        GameManager.OpenDebug();
    }

    public void Play()
    {
        panelManager.BringIn(nextPanel);
    }

    public void Expansions()
    {
        Platform.OpenStore();
    }

    public void Options()
    {
        GameManager.options.SetActive(true);
        GlobalGamepadHandler.Instance.SetCurrentButtonStateNormal();
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void BuyExpansion()
    {
        // The waiting popup is shown before the purchase request is made.
        storePopup.SetActive(true);
        IAPManager.BuyProduct(IAPManager.EProductNames.IAP_Endless);
    }

    public void BuyExpansionFinalCut()
    {
        storePopup.SetActive(true);
        IAPManager.BuyProduct(IAPManager.EProductNames.IAP_FinalCut);
    }
}
