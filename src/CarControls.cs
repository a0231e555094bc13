/*
 * Drives a physics car from keyboard or on-screen button input and matches its engine sound and
 * sprite animation to its speed. FixedUpdate reads input, then pushes and spins the Rigidbody and
 * caps its velocity. It plays a crash sound when velocity changes sharply and eases engine volume
 * and pitch toward speed-based targets. The grounded flag is copied from a FloorDetect in
 * LateUpdate. Button presses arrive through PressLeft and PressRight as one-shot flags that the
 * next physics step consumes.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class CarControls : MonoBehaviour
{
    private static CarControls instance;
    public static CarControls Instance { get { return instance; } }

    public Camera fuckCamera;

	public float moveForce;
	public float torque;
	public float maxVelocity;
	public Vector3 velocity;

	public AudioClip driveSound;
	public AudioClip crashSound;
	public AudioSource audioSource;
	public AudioSource soundSource;

	public FloorDetect floorDetect;
	public bool bOnFloor;

	private Rigidbody body;

	private float speedRatio;

    private bool leftPressed;
    private bool rightPressed;

	void Awake()
	{
        instance = this;

		audioSource.clip = driveSound;
		audioSource.Play();
		audioSource.volume = 0.2f;

		body = GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
        // Only x follows the car; the camera keeps its own height and depth.
        fuckCamera.transform.position = new Vector3(transform.position.x, fuckCamera.transform.position.y, fuckCamera.transform.position.z);

		// Left wins when both directions are held, because right is only checked in the else
		// branch.
		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || leftPressed)
		{

            // A button press counts for one physics step only.
            leftPressed = false;

			if (bOnFloor) {
                body.AddRelativeForce(Vector3.left * moveForce);
            }

			// On the ground the spin goes with the push; in the air it is four times stronger and
			// opposite in sign.
			if (bOnFloor) {
                body.AddRelativeTorque(new Vector3(0, 0, -torque * 10));
            }
			else {
                body.AddRelativeTorque(new Vector3(0, 0, torque * 40));
            }


		}

		else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow) || rightPressed)
		{
            rightPressed = false;

            if (bOnFloor) {
                body.AddRelativeForce(Vector3.right * moveForce);
            }

            if (bOnFloor) {
                body.AddRelativeTorque(new Vector3(0, 0, torque * 10));
            }
			else {
                body.AddRelativeTorque(new Vector3(0, 0, -torque * 40));
            }


		}

		// Horizontal speed is clamped both ways, while upward speed is only capped, so falling
		// speed is unlimited. Z is zeroed to keep the car in the plane.
		body.velocity = new Vector3(Mathf.Clamp(body.velocity.x, -maxVelocity, maxVelocity), Mathf.Min(maxVelocity, body.velocity.y), 0);
		
		float velocityDiff = Vector3.Distance(velocity, body.velocity);

		// A change of over 40 between consecutive steps counts as a crash, and louder the larger
		// it is: a change of 60 gives 60/80*0.5 = 0.375.
		if (velocityDiff > 40)
		{
			soundSource.volume = (velocityDiff / 80) * 0.5f;
			soundSource.pitch = Random.Range(0.9f, 1.1f);
			soundSource.PlayOneShot(crashSound);
		}

		velocity = body.velocity;
		// Lies in -1 to 1 after the clamp, and its size drives the sound and sprite below.
		speedRatio = body.velocity.x / maxVelocity;


		float spoolVol = 0.1f;

		if (bOnFloor)
		{
			// Volume heads toward 0.1–0.5 and pitch toward 0.5–1.5, closing 10% of the gap each
			// step; the sprite frame rate runs 0–10.
			audioSource.volume = Mathf.Lerp(audioSource.volume, (Mathf.Abs(speedRatio) * 0.4f) + 0.1f, spoolVol);
			audioSource.pitch = Mathf.Lerp(audioSource.pitch, (Mathf.Abs(speedRatio) * 1) + 0.5f, spoolVol);
			GetComponent<PackedSprite>().SetFramerate(Mathf.Abs(speedRatio) * 10);
		}

		else
		{
			audioSource.volume = Mathf.Lerp(audioSource.volume, 0.1f, spoolVol);
			audioSource.pitch = Mathf.Lerp(audioSource.pitch, 0.5f, spoolVol);
			GetComponent<PackedSprite>().SetFramerate(0);
		}
	}

	void LateUpdate()
	{
		// Read here, after the frame's physics callbacks, so the next FixedUpdate uses the latest
		// ground contact.
		bOnFloor = floorDetect.bOnFloor;
	}

	void Update()
	{
		if (Debug.isDebugBuild)
		{
			if (Input.GetKeyDown(KeyCode.Alpha0))
			{
				// Debug builds only: key 0 moves the car to x = -19500 and loads zone 19, or, if x
				// is already -19500 or less, moves it back to x = -100 and loads zone 0.
				if (transform.position.x > -19500)
				{
					transform.position = new Vector3(-19500, transform.position.y, transform.position.z);
					FuckStats.Instance.LoadZone(19);
				}
				else
				{
					transform.position = new Vector3(-100, transform.position.y, transform.position.z);
					FuckStats.Instance.LoadZone(0);
				}
			}
		}
	}

    public void PressLeft() {
        leftPressed = true;
    }

    public void PressRight() {
        rightPressed = true;
    }


	
	public void OnTriggerStay(Collider Other)
	{
	}
}
