/*
 * Resets the car when it sits stalled on the ground. While it touches a floor collider and moves
 * slowly, flipped accumulates time. After 2 seconds the car is set upright 80 units higher,
 * failSound plays and FuckStats records a flip.
 */
using UnityEngine;

public class upsideDown : MonoBehaviour
{
	public bool bOnFloor;
	public float flipped;
	public Rigidbody rb;
	public AudioSource audioSource;
	public AudioClip failSound;

	private void FixedUpdate()
	{
		// A squared speed below 3 means a speed under about 1.73.
		if (this.bOnFloor && this.rb.velocity.sqrMagnitude < 3f)
		{
			this.flipped += Time.deltaTime;
		}
		else
		{
			this.flipped = 0f;
		}
		if (this.flipped >= 2f)
		{
			this.rb.transform.rotation = Quaternion.identity;
			this.rb.transform.position = new Vector3(this.rb.transform.position.x, this.rb.transform.position.y + 80f, this.rb.transform.position.z);
			this.flipped = 0f;
			this.audioSource.PlayOneShot(this.failSound);
			FuckStats.Instance.FlipEvent();
		}
		// Cleared after each check, so OnTriggerStay must set it again before the next
		// FixedUpdate.
		this.bOnFloor = false;
	}

	private void OnTriggerStay(Collider other)
	{
		// Colliders carrying FuckLocation or FuckLoadZone do not count as floor.
		if (!other.GetComponent<FuckLocation>() && !other.GetComponent<FuckLoadZone>())
		{
			this.bOnFloor = true;
		}
	}
}
