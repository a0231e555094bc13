/*
 * Shows the offered upgrade in GameManager.tempCarUpgrade beside the part already equipped in the
 * same slot, and applies the player's choice. Awake fills in names and descriptions and spawns an
 * icon for each from the sprite sheet prefab. NewPart gives the offered part and then, like
 * OldPart, clears the offer and moves to the Road scene.
 */
using UnityEngine;

public class CarUpgradeChoice : MonoBehaviour
{
    public GameObject carUpSpriteSheet;
    public SpriteText newName;
    public SpriteText newDesc;
    PackedSprite newIcon;
    public Vector3 newIconPos;
    public SpriteText oldName;
    public SpriteText oldDesc;
    PackedSprite oldIcon;
    public Vector3 oldIconPos;


    void OnDestroy()
    {
            carUpSpriteSheet = null;
            newName = null;
            newDesc = null;
            newIcon = null;
            oldName = null;
            oldDesc = null;
            oldIcon = null;
       
    }
    // Use this for initialization
    public void Awake()
    {

        // GameManager.tempCarUpgrade must be set before this object wakes.
        CarUp cu = GameManager.tempCarUpgrade;
        newName.Text = cu.name;
        newDesc.Text = cu.description;

        GameObject temp = (GameObject)Instantiate(carUpSpriteSheet, newIconPos, Quaternion.identity);
        temp.transform.parent = transform;
        newIcon = temp.GetComponent<PackedSprite>();
        newIcon.PlayAnim(0);
        newIcon.SetCurFrame(cu.frame);

        cu = Stats.GetEquippedCarUpgrade(GameManager.tempCarUpgrade.slot);

        oldName.Text = cu.name;
        oldDesc.Text = cu.description;

        temp = (GameObject)Instantiate(carUpSpriteSheet, oldIconPos, Quaternion.identity);
        temp.transform.parent = transform;
        oldIcon = temp.GetComponent<PackedSprite>();
        oldIcon.PlayAnim(0);
        oldIcon.SetCurFrame(cu.frame);
    }
    public void Start()
    {
        // The same frames are set again in Start, after every Awake call has run.
        newIcon.PlayAnim(0);
        newIcon.SetCurFrame(GameManager.tempCarUpgrade.frame);

        oldIcon.PlayAnim(0);
        oldIcon.SetCurFrame(Stats.GetEquippedCarUpgrade(GameManager.tempCarUpgrade.slot).frame);
    }
   

    /// <summary>
    /// The upgrade must be given before OldPart clears tempCarUpgrade; in the other order a null
    /// would be passed.
    /// </summary>
    public void NewPart()
    {
        Stats.GiveCarUpgrade(GameManager.tempCarUpgrade);
        OldPart();
    }

    public void OldPart()
    {
        GameManager.tempCarUpgrade = null;
        GameManager.Transition("Road");
    }
}
