/*
 * Pushes a zombie's rigidbody toward the car while it is within 80 units and plays its animation.
 * It hands the zombie to FuckSpawner.ZombieDead once it is more than 150 units past the car on the
 * side chosen by the spawner's bReverse. Otherwise it stops the animation. bReverse is re-read
 * from the spawner each time the object is enabled.
 */
using UnityEngine;

public class FuckZombie : MonoBehaviour
{
	public float moveForce;
	public float torque;
	public float maxVelocity;
	public Vector3 velocity;
	private PackedSprite sprite;
	private bool bReverse;

	private void Awake()
	{
		this.sprite = base.GetComponent<PackedSprite>();
	}

	private void OnEnable()
	{
		this.bReverse = FuckSpawner.Instance.bReverse;
	}

	public void FixedUpdate()
	{
		if (Vector3.Distance(CarControls.Instance.transform.position, base.transform.position) < 80f)
		{
			this.sprite.DoAnim(0);
			if (CarControls.Instance.transform.position.x > base.transform.position.x)
			{
				base.GetComponent<Rigidbody>().AddRelativeForce(Vector3.right * this.moveForce);
				// Scale x of 1 or -1 mirrors the sprite so it faces the direction it is pushed.
				base.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else
			{
				base.GetComponent<Rigidbody>().AddRelativeForce(Vector3.left * this.moveForce);
				base.transform.localScale = new Vector3(-1f, 1f, 1f);
			}
			// The torque is scaled by the rotation quaternion's z component, so it pushes back
			// toward upright harder the more the zombie tilts.
			base.GetComponent<Rigidbody>().AddRelativeTorque(new Vector3(0f, 0f, -this.torque * base.transform.rotation.z));
			// With maxVelocity 10, a velocity of (15, -30, 2) becomes (10, -30, 0): x is clamped
			// both ways, y is only capped upward, and z is zeroed.
			base.GetComponent<Rigidbody>().velocity = new Vector3(Mathf.Clamp(base.GetComponent<Rigidbody>().velocity.x, -this.maxVelocity, this.maxVelocity), Mathf.Min(this.maxVelocity, base.GetComponent<Rigidbody>().velocity.y), 0f);
		}
		else if ((!this.bReverse && CarControls.Instance.transform.position.x < base.transform.position.x && base.transform.position.x - CarControls.Instance.transform.position.x > 150f) || (this.bReverse && CarControls.Instance.transform.position.x > base.transform.position.x && base.transform.position.x - CarControls.Instance.transform.position.x < -150f))
		{
			FuckSpawner.Instance.ZombieDead(this);
		}
		else
		{
			this.sprite.StopAnim();
		}
	}
}
