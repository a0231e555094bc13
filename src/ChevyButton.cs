/*
 * Opens a popup for the Unlocks entry at chevyID. It copies the entry's name, description and
 * optional author into a new popup, shows the popup's frame when the linked achievement is
 * unlocked, and adds the entry's icon under the popup.
 */
using UnityEngine;

public class ChevyButton : MonoBehaviour
{
    public int chevyID;

    public GameObject frame;
    public GameObject popup;
    public GameObject sprite;

    private void OnDestroy()
    {
        frame = null;
        popup = null;
        sprite = null;
    }

    public void CreatePopup()
    {
        // A new popup is created on each call, and this method keeps no reference to it.
        var a = Instantiate<GameObject>(popup);
        AchievementMenuPopup achievementMenu = a.GetComponent<AchievementMenuPopup>();

        achievementMenu.achievementName.Text = Unlocks.Instance.List[chevyID].achievementName;
        achievementMenu.description.Text = Unlocks.Instance.List[chevyID].description;
        if (!string.IsNullOrEmpty(Unlocks.Instance.List[chevyID].author))
        {
            achievementMenu.author.Text = "Written by " + Unlocks.Instance.List[chevyID].author;
        }

        var achievement = CoreStuff.Instance.GetAchievement(Unlocks.Instance.List[chevyID].AchID);

        // Set frame enabled or disabled
        achievementMenu.frame.SetActive(Platform.IsAchievementUnlocked(achievement));


        // The icon's x and y come from the popup's sprPos, and z is fixed at -301. The icon is
        // then parented to the popup so that it goes with it.
        Vector3 vector = new Vector3(a.GetComponent<AchievementMenuPopup>().sprPos.x, a.GetComponent<AchievementMenuPopup>().sprPos.y, -301f);
        GameObject newSpr = (GameObject)Instantiate(sprite, vector, Quaternion.identity);
        
        newSpr.GetComponent<PackedSprite>().PlayAnim(0);
        newSpr.GetComponent<PackedSprite>().SetCurFrame(Unlocks.Instance.List[chevyID].frame);
        newSpr.transform.parent = a.transform;
    }

    private void Awake()
    {
        // The frame starts hidden; AchievementPanel shows it on each visit when earned.
        frame.SetActive(false);
    }
}
