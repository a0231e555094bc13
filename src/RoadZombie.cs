/*
 * Drives a road zombie that walks in one of eight random directions while also sliding right, and
 * that dies when it is hit. Start picks a facing and its animation. Update adds that walk on top
 * of a steady rightward slide at moveSpeed. KillZombie disables the collider, which is the flag
 * Update reads to stop the walk, so a dead zombie only slides until it goes out of view at
 * positive x and is deactivated. Every frame the z coordinate is recomputed from y, so depth
 * follows height.
 */
using UnityEngine;

public class RoadZombie : MovingCollidableObject
{
    public PackedSprite sprite;
    public bool bIsDead = false;

    public float walkingSpeed = 80.0f;
    public float deadSpeed = 200.0f;
    /// <summary>
    /// Rightward slide speed applied every frame to non-fording zombies. It is set to deadSpeed
    /// from Start onward, so it is not tied to walkingSpeed.
    /// </summary>
    private float moveSpeed;

    public AudioClip hitSound;

    /// <summary>
    /// When true, the zombie gets no rightward slide and its death does not count toward the
    /// hit-and-run kill tally.
    /// </summary>
    public bool bFordingZombie = false;

	// Use this for initialization
	public override void Start ()
	{
        RandomFacing();
        moveSpeed = deadSpeed;
        // Depth comes from height: with y at 150 on a 600-pixel-high screen, z = (150 + 30) / 300
        // = 0.6, so a higher y gives a larger z.
        transform.position = new Vector3(transform.position.x, transform.position.y, (transform.position.y + 30) / (Screen.height / 2.0f));
	}
	
	// Update is called once per frame
	public override void Update ()
	{
        if (!bFordingZombie)
        {
            transform.Translate(Vector3.right * moveSpeed * Time.deltaTime);
        }
        // In this class only KillZombie disables the collider, so this is the alive check that
        // stops the directional walk after death.
        if (GetComponent<Collider>().enabled)
        {
            DirectionWalking();
        }
        transform.position = new Vector3(transform.position.x, transform.position.y, (transform.position.y + 30) / (Screen.height / 2.0f));
	}
	
	public override void FixedUpdate()
	{
		
	}

    void OnBecameInvisible()
    {
        // Zombies that go out of view at x of zero or less stay active; only those on the positive
        // side are switched off.
        if(transform.position.x > 0)
            gameObject.SetActive(false);
    }

    public void KillZombie()
    {
        sprite.PlayAnim("Dead");
        bIsDead = true;
        moveSpeed = deadSpeed;
        // Disabling the collider also ends DirectionWalking in Update, so the body only slides
        // right at deadSpeed.
        GetComponent<Collider>().enabled = false;
        AudioManager.Instance.PlaySoundEffect(hitSound);

        if (!bFordingZombie)
        {
            LevelManager.HitAndRunKill();
        }
    }

    private void RandomFacing()
    {
        // The integer overload excludes the upper bound, giving 0 to 7, one value per direction.
        int OrderInChart = Random.Range(0, 8);

        switch (OrderInChart)
        {
            case 0:
                {
                    CurrentDirection = FacingDirection.DIR_Up;
                    sprite.PlayAnim("Up");
                    break;
                }
            case 1:
                {
                    CurrentDirection = FacingDirection.DIR_UpRight;
                    sprite.PlayAnim("UpRight");
                    break;
                }
            case 2:
                {
                    CurrentDirection = FacingDirection.DIR_Right;
                    sprite.PlayAnim("Right");
                    break;
                }
            case 3:
                {
                    CurrentDirection = FacingDirection.DIR_DownRight;
                    sprite.PlayAnim("DownRight");
                    break;
                }
            case 4:
                {
                    CurrentDirection = FacingDirection.DIR_Down;
                    sprite.PlayAnim("Down");
                    break;
                }
            case 5:
                {
                    CurrentDirection = FacingDirection.DIR_DownLeft;
                    // Left-facing directions reuse the matching right-facing animation and mirror
                    // the sprite with a negative x scale.
                    sprite.PlayAnim("DownRight");
                    transform.localScale = new Vector3(-1, 1, 1);
                    break;
                }
            case 6:
                {
                    CurrentDirection = FacingDirection.DIR_Left;
                    sprite.PlayAnim("Right");
                    transform.localScale = new Vector3(-1, 1, 1);
                    break;
                }
            case 7:
                {
                    CurrentDirection = FacingDirection.DIR_UpLeft;
                    sprite.PlayAnim("UpRight");
                    transform.localScale = new Vector3(-1, 1, 1);
                    break;
                }
        }
    }

    private void DirectionWalking()
    {
        switch (CurrentDirection)
        {
            case FacingDirection.DIR_Up:
                // Movement depends on CurrentDirection alone, not on the scale flip. Diagonals use
                // half a unit per axis, so at walkingSpeed 80 they cover 40 units per second on
                // each axis, about 57 overall.
                this.transform.Translate(new Vector3(0, 1, 0) * walkingSpeed * Time.deltaTime);
                break;
            case FacingDirection.DIR_UpRight:
                this.transform.Translate(new Vector3(.5f, .5f, 0) * walkingSpeed * Time.deltaTime);
                break;
            case FacingDirection.DIR_Right:
                this.transform.Translate(new Vector3(1, 0, 0) * walkingSpeed * Time.deltaTime);
                break;
            case FacingDirection.DIR_DownRight:
                this.transform.Translate(new Vector3(.5f, -.5f, 0) * walkingSpeed * Time.deltaTime);
                break;
            case FacingDirection.DIR_Down:
                this.transform.Translate(new Vector3(0, -1, 0) * walkingSpeed * Time.deltaTime);
                break;
            case FacingDirection.DIR_DownLeft:
                this.transform.Translate(new Vector3(-.5f, -.5f, 0) * walkingSpeed * Time.deltaTime);
                break;
            case FacingDirection.DIR_Left:
                this.transform.Translate(new Vector3(-1, 0, 0) * walkingSpeed * Time.deltaTime);
                break;
            case FacingDirection.DIR_UpLeft:
                this.transform.Translate(new Vector3(-.5f, .5f, 0) * walkingSpeed * Time.deltaTime);
                break;
        }
    }
}
