/*
 * Runs the heal version of a close encounter and switches itself off for any other combat type.
 * While idle, the player sprite loops an animation chosen by skin type. The first stab freezes
 * that animation on its current frame. The frozen frame then picks where the party member is hit,
 * the status message and the heal amount, which is added to health and subtracted from radiation.
 * A second controller can press any button to bring in a dog that barks on later presses. The done
 * button saves and returns to the road.
 */
using UnityEngine;
using System.Collections;

public class CloseEncounterHeal : MonoBehaviour
{
    public PackedSprite playerSprite;
    public PackedSprite partyMemberSprite;
    public PackedSprite pants;
    public AudioClip stabSound;
    public SpriteText statusText;
    public GameObject doneButton;

    public PackedSprite dogSprite;
    public PackedSprite barkSprite;
    public AudioClip barkSound;

    public GameObject infoBar;

    /// <summary>
    /// Set by the first stab; it stops the idle animation from updating and blocks any further
    /// stab.
    /// </summary>
    public bool bHasClicked;

    public void Awake()
    {
        if (Stats.CurrentCombatTemplate.CombatType != LevelManager.CombatTypeOverride.Combat_Heal)
        {
            gameObject.SetActive(false);
        }
        else
        {
            infoBar.SetActive(false);
        }
    }

    void Update()
    {
        if (!bHasClicked)
        {
            // Each skin uses two animations: the idle loop at skin*2 and the stab pose at
            // skin*2+1, which DoStab uses.
            playerSprite.DoAnim((int)Stats.SkinType*2);
            pants.DoAnim((int)Stats.SkinType);
        }

        CheckP2Join();
        if (ControllerProfiles.getInstance().GetButtonDown(0, GamepadUtil.GamepadButton.FaceButtonBottom))
        {
            Stab();
        }
        // The bark is ignored while the previous one is still animating, so repeated presses do
        // not restart it.
        if (dogSprite.gameObject.activeSelf && !dogSprite.IsAnimating() && ControllerProfiles.getInstance().GetAnyButtonDown(1))
        {
            dogSprite.PlayAnim("Bark Right");
            barkSprite.PlayAnim("Side Short");
            AudioManager.Instance.PlaySoundEffect(barkSound);
        }
    }

    public void Stab()
    {
        if (!bHasClicked)
        {
            bHasClicked = true;
            StartCoroutine(DoStab());
        }
    }

    public void CheckP2Join()
    {
        if (!dogSprite.gameObject.activeSelf && ControllerProfiles.getInstance().GetAnyButtonDown(1))
        {
            dogSprite.gameObject.SetActive(true);
        }
    }

    public IEnumerator DoStab()
    {
        // The idle frame at the moment of the stab is the player's timing; everything after this
        // depends on it.
        int frame = playerSprite.GetCurAnim().GetCurPosition();
        playerSprite.DoAnim((int)Stats.SkinType*2 + 1);
        playerSprite.SetCurFrame(frame);
        playerSprite.PauseAnim();

        yield return new WaitForSeconds(0.5f);

        AudioManager.Instance.PlaySoundEffect(stabSound);
        // The sprite drops 27 units to show the stab landing, and the pose is paused again on the
        // same frame.
        playerSprite.transform.Translate(Vector3.down * 27);
        playerSprite.DoAnim((int)Stats.SkinType*2 + 1);
        playerSprite.SetCurFrame(frame);
        playerSprite.PauseAnim();

        // Frames 0–2 and 15–17 hit the top, frames 6–11 hit the bottom, and any other frame hits
        // the middle.
        if (frame >= 0 && frame <= 2 || frame >= 15 && frame <= 17)
        {
            partyMemberSprite.DoAnim("Top");
        }
        else if (frame >= 6 && frame <= 11)
        {
            partyMemberSprite.DoAnim("Bottom");
        }
        else
        {
            partyMemberSprite.DoAnim("Middle");
        }

        yield return new WaitForSeconds(1f);

        partyMemberSprite.DoAnim("Prone");

        // The heal amount repeats every 9 frames. Frame 5 or 14 gives 34 - 2*0 = 34. Frame 0 gives
        // 34 - 2*|0-5| = 24. Frame 8 or 17 gives (9%9)-1-5 = -6, so 34 - 12 = 22.
        int healAmount = 34 - 2 * Mathf.Abs((((frame + 1) % 9) - 1) - 5);
        GameManager.TargetPlayer.ChangeHealth(healAmount);
        GameManager.TargetPlayer.ChangeRadiation(-healAmount);

        if (frame >= 0 && frame <= 2 || frame >= 15 && frame <= 17)
        {
            statusText.Text = "Close enough. " + GameManager.TargetPlayer.playerName + " recovered " + healAmount + " health.";
        }
        else if (frame >= 6 && frame <= 11)
        {
            statusText.Text = "Ouch! " + GameManager.TargetPlayer.playerName + " recovered " + healAmount + " health.";
        }
        else
        {
            statusText.Text = "Good! " + GameManager.TargetPlayer.playerName + " recovered " + healAmount + " health.";
        }

        doneButton.SetActive(true);

        // The medic achievement counter goes up once per heal, since Stab lets this coroutine
        // start only once.
        CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Medic);
    }

    public void DoneButton()
    {
        Stats.Save(true, true);
        GameManager.Transition("Road");
    }
}
