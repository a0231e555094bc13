/*
 * Character skin selection screen. OnEnable resets the highlight, grants one skin from an
 * achievement and, without Final Cut, hides every button past the first four; Start selects the
 * first character and plays "Locked" on small sprites of skins not yet unlocked. Each CharacterN
 * button calls Character with its button index and base skin, which may step to a variant on
 * repeated taps, then either sets Stats.SkinType and shows the large sprite or shows a locked
 * notice. LoadNext picks the next screen from endless, played-before and first-run state.
 */
using UnityEngine;

public class SkinPanel : MonoBehaviour
{
    public BetterPanelManager PanelManager;
    public GameObject skipTutorialPanel;
    public GameObject nameSkipPanel;
    public GameObject okayButton;
    public PackedSprite characterSprite;
    public UIButton[] selectedButton;
    /// <summary>
    /// The highlighted button, shown by setting its Color to white and hidden again with
    /// Color.clear.
    /// </summary>
    private UIButton currentSelected;
    public PackedSprite[] littleSprite;
    private PackedSprite currentLittleSprite;
    /// <summary>
    /// Counts repeated taps on the already selected button; Character uses it to step to a variant
    /// of the base skin.
    /// </summary>
    private int nudeCount;
    public SpriteText titleText;
    public GameObject lockedObj;
    public SpriteText lockedText;
    private float animStart;
    private float animTime;
    /// <summary>
    /// Keeps the translate from being applied again on later enables, which would push the buttons
    /// further each time.
    /// </summary>
    private bool bShifted;

    public void OnEnable()
    {
        var buttonsToHide = selectedButton;

        foreach (var button in buttonsToHide)
        {
            button.Color = Color.clear;
        }

        currentSelected = selectedButton[0];
        currentLittleSprite = littleSprite[0];

        var theDirectorAchievement = CoreStuff.Instance.GetAchievement(AchievementManager.EAchievementNames.ACH_IKnowAGuy);

        if (!Stats.skinUnlocks[(int)eSkin.TheDirector] && Platform.IsAchievementUnlocked(theDirectorAchievement)) // Make sure it's not already unlocked
        {
            Debug.Log("Unlocking Skin");
            Stats.UnlockSkin(eSkin.TheDirector);
        }

        // Without Final Cut only the first four buttons remain, shifted once by (70, -75) so they
        // sit in the space the hidden ones leave.
        if (!Stats.bOwnsFinalCut && !bShifted)
        {
            bShifted = true;
            for (int i = 0; i < 4; i++)
            {
                selectedButton[i].transform.Translate(new Vector3(70f, -75f, 0f));
            }

            for (int j = 4; j < selectedButton.Length; j++)
            {
                selectedButton[j].gameObject.SetActive(false);
            }
        }
    }

    public void Start()
    {
        Character1();

        if (Stats.bOwnsFinalCut && !GameManager.AllUnlocked)
        {
            // Small sprites 4 to 9 correspond to unlock slots 8, 9, 10, 11, 13 and 16; sprites of
            // unlocked skins keep their normal animation.
            if (!Stats.skinUnlocks[8])
            {
                littleSprite[4].PlayAnim("Locked");
            }

            if (!Stats.skinUnlocks[9])
            {
                littleSprite[5].PlayAnim("Locked");
            }

            if (!Stats.skinUnlocks[10])
            {
                littleSprite[6].PlayAnim("Locked");
            }

            if (!Stats.skinUnlocks[11])
            {
                littleSprite[7].PlayAnim("Locked");
            }

            if (!Stats.skinUnlocks[13])
            {
                littleSprite[8].PlayAnim("Locked");
            }

            if (!Stats.skinUnlocks[16])
            {
                littleSprite[9].PlayAnim("Locked");
            }
        }

        nudeCount = 0;
    }

    public void LateUpdate()
    {
        if (currentLittleSprite.IsAnimating())
        {
            // Mirrors the sprite horizontally while its animation steps backward, using
            // StepDirection times the base scale of 3.
            currentLittleSprite.transform.localScale = new Vector3(currentLittleSprite.GetCurAnim().StepDirection * 3, 3, 3);
        }
    }

    public void LoadNext()
    {
        // Endless mode skips the tutorial outright, returning players get the choice panel, and
        // everyone else starts the tutorial combat directly.
        if (Stats.Endless)
        {
            Stats.TutorialState = 100;
            PanelManager.BringIn(nameSkipPanel);
        }
        else if (Stats.PlayedOnce)
        {
            PanelManager.BringIn(skipTutorialPanel);
        }
        else
        {
            AudioManager.Instance.FadeOutMusic(0.8f, 0);
            Stats.LaunchCombat(Stats.CombatTemplate.TutorialDefendTemplate(0, 0, 0, 0, 0, 0, 0, 0, 1, Stats.LocationType.LOC_NoOverride, "TutorialDefendTemplate"));
        }
    }

    public void Character1()
    {
        Character(0, (int)eSkin.WhiteMale);
    }

    public void Character2()
    {
        Character(1, (int)eSkin.BlackMale);
    }

    public void Character3()
    {
        Character(2, (int)eSkin.WhiteFemale);
    }

    public void Character4()
    {
        Character(3, (int)eSkin.BlackFemale);
    }

    public void Character5()
    {
        Character(4, (int)eSkin.NotClements);
    }

    public void Character6()
    {
        Character(5, (int)eSkin.RoadWarrior);
    }

    public void Character7()
    {
        Character(6, (int)eSkin.TheKing);
    }

    public void Character8()
    {
        Character(7, (int)eSkin.TheDirector);
    }

    public void Character9()
    {
        Character(8, (int)eSkin.TheSurvivor);
    }

    public void Character10()
    {
        Character(9, (int)eSkin.TheStranger);
    }

    public void Character(int buttonIndex, int charIndex)
    {
        // Only taps on the already selected button, and only with Final Cut, advance the counter;
        // any other tap resets it. With base 13: first tap selects 13, second (count 1) gives 14,
        // third (count 2) gives 15, fourth (count 3) resets and shows 13 again; base 0 shows 0, 0,
        // 1, then 0.
        if (currentSelected == selectedButton[buttonIndex] && Stats.bOwnsFinalCut)
        {
            nudeCount++;

            if (nudeCount == 1 && charIndex == 13)
            {
                charIndex++;
            }
            else if (nudeCount == 2 && (charIndex == 0 || charIndex == 2 || charIndex == 4 || charIndex == 6 || charIndex == 11))
            {
                charIndex++;
            }
            else if (nudeCount == 2 && charIndex == 13)
            {
                charIndex += 2;
            }
            else if (nudeCount > 2)
            {
                nudeCount = 0;
            }
        }
        else
        {
            nudeCount = 0;
        }

        // A sprite showing "Locked" keeps that animation when the selection moves away.
        if (currentLittleSprite.GetCurAnim() != null && currentLittleSprite.GetCurAnim().name != "Locked")
        {
            currentLittleSprite.StopAnim();
        }

        // Clears any mirrored scale LateUpdate left before moving to the new sprite.
        currentLittleSprite.transform.localScale = Vector3.one * 3f;
        currentLittleSprite = littleSprite[buttonIndex];

        // Indices below 8 are always selectable; 8 and above need their unlock flag or
        // GameManager.AllUnlocked.
        if ((charIndex >= 8 && (Stats.skinUnlocks[charIndex] || GameManager.AllUnlocked)) || charIndex < 8)
        {
            Stats.SkinType = (eSkin)charIndex;
            okayButton.SetActive(true);
            characterSprite.PlayAnim(charIndex);
            lockedObj.SetActive(false);

            // Small-sprite animation follows the final index: 2 for 15, 1 for the listed variants,
            // 0 otherwise.
            if (charIndex == 15)
            {
                currentLittleSprite.PlayAnim(2);
            }
            else if (charIndex == 1 || charIndex == 3 || charIndex == 5 || charIndex == 7 || charIndex == 12 || charIndex == 14)
            {
                currentLittleSprite.PlayAnim(1);
            }
            else
            {
                currentLittleSprite.PlayAnim(0);
            }
        }
        else
        {
            okayButton.SetActive(false);
            characterSprite.PlayAnim("Locked");
            lockedObj.SetActive(true);

            // The hint depends on charIndex, so variants share their base skin's condition;
            // without Final Cut only the expansion notice shows.
            if (Stats.bOwnsFinalCut)
            {
                switch (charIndex)
                {
                    case 8:
                        lockedText.Text = "Beat Clement's Quest to unlock";
                        break;
                    case 9:
                        lockedText.Text = "Defeat the Bandit King to unlock";
                        break;
                    case 10:
                        lockedText.Text = "Meet a stranger at the cabin to unlock";
                        break;
                    case 11:
                    case 12:
                        lockedText.Text = "Earn the \"I Know a Guy...\" " + Platform.GetProperAchievementWord().ToLowerInvariant() + " to unlock";
                        break;
                    case 13:
                    case 14:
                    case 15:
                        lockedText.Text = "Travel 10000 miles in endless mode to unlock";
                        break;
                    case 16:
                        lockedText.Text = "???";
                        break;
                }
            }
            else
            {
                lockedText.Text = "Available to unlock in Final Cut Expansion";
            }
        }

        // Moves the highlight: clear on the old button, white on the new one.
        currentSelected.Color = Color.clear;
        currentSelected = selectedButton[buttonIndex];
        currentSelected.Color = Color.white;
        titleText.Text = Stats.SkinName((eSkin)charIndex);
    }
}
