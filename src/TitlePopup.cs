/*
 * Confirmation popup for clearing the current save slot, with Yes deleting it and No just closing.
 */
using UnityEngine;

public class TitlePopup : MonoBehaviour
{
    public AudioClip openSound;
    public SaveSlotPanel saveSlotPanel;
    public SpriteText message;

    void OnEnable()
    {
        AudioManager.Instance.PlaySoundEffect(openSound);

        if (message != null)
        {
            // Slots are zero-based internally, so slot 0 is shown as 1.
            message.Text = "Are you sure you want to clear save slot " + (Stats.CurrentSaveSlot+1) + "? Your progress will be deleted.";
        }
    }

    public void Yes()
    {
        // Deletes, refreshes the slot list and closes, then calls Flush on the save system.
        Stats.DeleteSave(Stats.CurrentSaveSlot);
        saveSlotPanel.Refresh();
        gameObject.SetActive(false);
        WelmeRa.SaveSystem.Flush(true);
    }

    public void No()
    {
        gameObject.SetActive(false);
    }
}
