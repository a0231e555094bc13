/*
 * Shows a grave found on the road and runs what happens when the player clicks it. Start picks the
 * inscription: the player's own saved grave in normal mode, the saved endless-mode grave in
 * endless mode, or else a random epitaph whose index is kept in epitaphIndex. Click moves state
 * from 0 to 1. The first click clears any saved grave and either gives a reward or raises a
 * zombie, and the second click starts combat or returns to the Road scene. The choice made in
 * Start is kept in bMyGrave and epitaphIndex, which Click reads later.
 */
using UnityEngine;

public class Tombstone : MonoBehaviour
{
    public SpriteText tombstoneText;
    public PackedSprite hand;
    public PackedSprite zomb1;
    public PackedSprite zomb2;
    public PackedSprite zomb3;
    public PackedSprite zomb4;
    public AudioClip findGrave;
    public AudioClip[] _clips;

    public GameObject popup;
    public SpriteText popupText;

    /// <summary>
    /// Set when a zombie or hand appears; on a grave that is not the player's own, it decides
    /// whether the second click fights or leaves.
    /// </summary>
    bool bZombie = false;
    bool bMyGrave = false;
    /// <summary>
    /// 0 before the first click and 1 after it; Click branches on this value.
    /// </summary>
    public int state = 0;
    /// <summary>
    /// Stays -1 unless a random epitaph was chosen, so saved graves fall to the default hand case
    /// in Click rather than the epitaph cases 0 to 3.
    /// </summary>
    int epitaphIndex = -1;
    /// <summary>
    /// Drops the references held by the inspector fields when the object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        tombstoneText = null;
        hand = null;
        zomb1 = null;
        zomb2 = null;
        zomb3 = null;
        zomb4 = null;
        findGrave = null;
        _clips = null;
        popup = null;
        popupText = null;
    }

    void Start()
    {
        // A zero distance means no grave is saved; otherwise the grave shows once the run's
        // distance has reached it, e.g. a grave saved at 500 shows at distance 500 or more.
        bMyGrave = !Stats.Endless && Stats.MyGraveDistance <= Stats.Distance && Stats.MyGraveDistance != 0;
        if (bMyGrave)
        {
            // Saved text stores line breaks as the marker &n&, which is turned back into newlines
            // for display.
            tombstoneText.Text = Stats.MyGrave.Replace("&n&", "\n");
        }
        else if (Stats.Endless && Stats.EndlessGraveDistance <= Stats.Distance && Stats.EndlessGraveDistance != 0)
        {
            tombstoneText.Text = Stats.EndlessGrave.Replace("&n&", "\n");
        }
        else
        {
            epitaphIndex = Epitaphs.Instance.GetRandom();

            tombstoneText.Text = Epitaphs.Instance.GetEpitaph(epitaphIndex);
        }

        AudioManager.Instance.music.clip = null;
        AudioManager.Instance.PlaySoundEffect(findGrave);
    }

    void Update()
    {
        // Browsing in development builds only: hold left Control and press M or N to step one
        // epitaph forward or back within the list bounds, or L to jump to a fixed index.
        if (Debug.isDebugBuild && Input.GetKey(KeyCode.LeftControl))
        {
            if (Input.GetKeyDown(KeyCode.M) && epitaphIndex + 1 <= Epitaphs.Instance.Epitaph.Count - 1)
            {
                ++epitaphIndex;
                tombstoneText.Text = Epitaphs.Instance.GetEpitaph(epitaphIndex);
            }
            else if (Input.GetKeyDown(KeyCode.N) && epitaphIndex - 1 >= 0)
            {
                --epitaphIndex;
                tombstoneText.Text = Epitaphs.Instance.GetEpitaph(epitaphIndex);
            }
            else if (Input.GetKeyDown(KeyCode.L))
            {
                epitaphIndex = 370;
                tombstoneText.Text = Epitaphs.Instance.GetEpitaph(epitaphIndex);
            }
        }
    }

    public void Click()
    {
        // Follows the branch that Start chose the text by, even after the first click clears the grave.
        if (bMyGrave)
        {
            if (state == 0)
            {
                state = state + 1;
                // The upgrade popup only appears when a car upgrade name was stored with the
                // grave.
                if (!string.IsNullOrEmpty(Stats.MyCarup))
                {
                    popup.SetActive(true);

                    Stats.AttemptGiveCarUpgrade(Stats.GetCarUpgrade(Stats.MyCarup));

                    popupText.Text = "You find a car upgrade near the grave.";
                }

                // Name, distance and upgrade are cleared and then saved, so the grave cannot show
                // again, because Start needs a nonzero distance.
                CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_DejaVu);
                Stats.MyGrave = string.Empty;
                Stats.MyGraveDistance = 0;
                Stats.MyCarup = string.Empty;
                Stats.SaveGrave(true);
            }
            else if (state == 1)
            {
                // The second click on the own grave raises the hand and starts a close encounter
                // fight.
                hand.gameObject.SetActive(true);
                AudioManager.Instance.PlaySoundEffect(_clips[Random.Range(0, _clips.Length)]);

                bZombie = true;
                Stats.LaunchCombat(Stats.CombatTemplate.CloseEncounterTemplate());
            }
        }
        else
        {
            // Clears a reached endless grave on the first click that sees it; with its distance
            // reset to 0, this test fails on later clicks.
            if (Stats.Endless && Stats.EndlessGraveDistance <= Stats.Distance && Stats.EndlessGraveDistance != 0)
            {
                CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_DejaVu);
                Stats.EndlessGrave = string.Empty;
                Stats.EndlessGraveDistance = 0;
                Stats.SaveGrave(true);
            }

            // The first four epitaphs always raise their own zombie sprite instead of risking a
            // resource reward.
            bool shitbomb = false;
            if(epitaphIndex == 0 || epitaphIndex == 1 || epitaphIndex == 2 || epitaphIndex == 3)
            {
                shitbomb = true;
            }

            if (state == 0)
            {
                state = state + 1;

                // Random.Range with int bounds excludes the top value, so this is a coin flip
                // between 0 and 1.
                if (Random.Range(0, 2) == 0 && !shitbomb)
                {
                    popup.SetActive(true);
                    eResource res = Stats.GetRandomResource();
                    int amt = Stats.GetResourceAmount(res, 1);
                    // The reward is given and saved at once, before the message is built.
                    Stats.GiveResource(res, amt, true);
                    Stats.Save(true, true);
                    popupText.Text = "You discover " + amt + " " + Stats.GetResourceString(res, amt) + " near the grave.";
                }
                else
                {
                    // Index 0 to 3 picks the matching zombie sprite; any other index, including -1
                    // for saved graves, shows the hand.
                    switch (epitaphIndex)
                    {
                        case 0:
                            zomb1.gameObject.SetActive(true);
                            break;
                        case 1:
                            zomb2.gameObject.SetActive(true);
                            break;
                        case 2:
                            zomb3.gameObject.SetActive(true);
                            break;
                        case 3:
                            zomb4.gameObject.SetActive(true);
                            break;
                        default:
                            hand.gameObject.SetActive(true);
                            break;
                    }
                    AudioManager.Instance.PlaySoundEffect(_clips[Random.Range(0, _clips.Length)]);
                    bZombie = true;
                }
            }
            else if (state == 1)
            {
                // Second click: fight if something rose from the grave, otherwise return to the
                // road.
                if (bZombie)
                {
                    Stats.LaunchCombat(Stats.CombatTemplate.CloseEncounterTemplate());
                }
                else
                {
                    GameManager.Transition("Road");
                }
            }
        }
    }
}
