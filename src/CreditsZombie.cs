/*
 * Drives one walking credits entry. Init sizes its text and collider, StartMoving starts it
 * walking right, and a trigger hit switches it to its dead look and reports a kill to the shared
 * Credits object. Each frame's movement is scaled by Credits.FF.
 */
using UnityEngine;

public class CreditsZombie : MonoBehaviour
{
    #region Public Members
    public SpriteText spriteText;

    public PackedSprite sprite;

    public BoxCollider textCollider;

    public bool bLastZombie;
    #endregion

    #region Private Members
    private float walkingSpeed = 80.0f;
    private float deadSpeed = 200.0f;

    private float moveSpeed;

    private Credits credits;

    private float killX;

    private bool bMoving;
    #endregion

    #region Public Methods

    void OnDestroy()
    {
        spriteText = null;
        sprite = null;
        textCollider = null;
        credits = null;
    }

    /// <summary>
    /// The collider width is character size times text length, so size 10 with 12 characters gives
    /// a 120-wide box.
    /// </summary>
    public BoxCollider Init(string inText)
    {
        spriteText.Text = inText;

        float fontSize = spriteText.characterSize; // get character size
        textCollider = spriteText.GetComponent<BoxCollider>(); // autoset the collider
        textCollider.size = new Vector3(fontSize * inText.Length, fontSize, 1); // autoset the collider

        return textCollider; // dumb return just to we don't have to call GetComponent when we need it
    }

    public void StartMoving(Credits inCredits)
    {
        credits = inCredits;
        // One exact credit text plays animation 2 instead of the walking animation 0.
        if (spriteText.Text == "Dale Pryor")
        {
            sprite.PlayAnim(2);
        }
        else
        {
            sprite.PlayAnim(0);
        }
        moveSpeed = walkingSpeed;
        // Mirrors the starting x. A zombie starting at -500 is handed to AddToList once its
        // previous x reaches 500, and on every frame after that.
        killX = -transform.position.x;
        bMoving = true;
    }

    public void LastZombie()
    {
        bLastZombie = true;
    }

    void Update()
    {
        if (bMoving)
        {
            Vector3 oldPos = transform.position;
            transform.position = new Vector3(oldPos.x + moveSpeed * Time.deltaTime * credits.FF, oldPos.y, oldPos.z);

            if (oldPos.x >= killX)
            {
                credits.AddToList(this);
            }

            if (bLastZombie)
            {
                // The last zombie calls MoveCredits on every frame once it has crossed x = 0.
                if (oldPos.x > 0)
                {
                    credits.MoveCredits();
                }
            }
        }
    }

    void OnTriggerEnter()
    {
        sprite.PlayAnim(1);
        // Dead zombies keep moving right, faster than walkers.
        moveSpeed = deadSpeed;
        spriteText.Color = new Color(126f/255f, 57f/255f, 82f/255f);
        GetComponent<AudioSource>().Play();
        credits.AddKill();
    }
    #endregion
}
