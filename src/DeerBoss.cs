/*
 * Slides a herd of deer in from past the right edge of the screen toward a spot 250 units inside
 * it. Each deer's first animation starts at a randomly sped-up rate. Once the herd is within 5
 * units of the goal, movement stops and every deer is set to 10 frames per second.
 */
using UnityEngine;

public class DeerBoss : MonoBehaviour
{
	public GameObject herd;
	private Vector3 herdGoal;
	public GameObject playerPos;
	private float slideSpeed = 0.25f;
	private bool inPosition = false;

	private void OnDestroy()
	{
		herd = null;
		playerPos = null;
	}

	void Awake()
	{
		herd.transform.position = new Vector3(LevelManager.GetScreenWidth() + 750, 0, 0);
		herdGoal = new Vector3(LevelManager.GetScreenWidth() - 250, 0, 0);
	}
	
	// Use this for initialization
	void Start()
	{
		PackedSprite[] allDeer = herd.GetComponentsInChildren<PackedSprite>();
		foreach (PackedSprite deer in allDeer)
		{
			// Each deer gets between 1 and 1.5 times its own rate, so the herd does not animate in
			// step.
			deer.animations[0].framerate = deer.animations[0].framerate * Random.Range(1.0f, 1.5f);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!inPosition)
		{
			// Lerping by a fixed fraction each frame slows the herd as it nears the goal, so the
			// 5-unit check ends the slide.
			herd.transform.position = Vector3.Lerp(herd.transform.position, herdGoal, Time.deltaTime * slideSpeed);

			PackedSprite[] allDeer = herd.GetComponentsInChildren<PackedSprite>();
			
			if (Vector3.Distance(herd.transform.position, herdGoal) < 5)
			{
				inPosition = true;
				foreach(PackedSprite deer in allDeer)
				{
					deer.animations[0].framerate = 10;
				}
			}
		}
	}
}
