/*
 * Sets the endless and final-cut detail texts to "Owned" when Stats says the matching expansion is
 * owned, on Awake and on every enable. Texts for items that aren't owned are left unchanged.
 */
using UnityEngine;

public class ExpansionScreen : MonoBehaviour
{
    #region Public Members
    public SpriteText endlessDetailText;
    public SpriteText finalCutDetailText;
    #endregion

    #region Public Methods
    public void Awake()
    {
        UpdateText();
    }

    public void OnEnable()
    {
        UpdateText();
    }

    public void UpdateText()
    {
        if (Stats.bOwnsEndlessExpansion == true)
        {
            endlessDetailText.Text = "Owned";
        }
        
        if (Stats.bOwnsFinalCut == true)
        {
            finalCutDetailText.Text = "Owned";
        }
    }
    #endregion
}
