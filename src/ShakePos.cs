/*
 * Each frame puts the object at a random point inside a sphere around its captured local position,
 * shrinking the radius by the decay every frame, then snaps it back. Intensity 1 with decay 0.25
 * gives four shaking frames.
 */
using UnityEngine;

public class ShakePos : MonoBehaviour
{
	Vector3 originlocalPosition;
	
	private float shake_decay;
	private float shake_intensity;
	
	public bool bShaking = false;
	
	
	// Update is called once per frame
	void Update () 
	{
		if ( shake_intensity > 0 )
		{
			transform.localPosition = originlocalPosition + Random.insideUnitSphere * shake_intensity;
            shake_intensity -= shake_decay;
		}
		else if ( bShaking )
		{
			bShaking = false;
			transform.localPosition = originlocalPosition;
		}
	}
	
	public void Do( float inIntensity, float inDecay )
	{
		// Restoring first stops a restart from capturing a shaken offset as the new rest point.
		if ( bShaking )
			transform.localPosition = originlocalPosition;
		
		bShaking = true;
		originlocalPosition = transform.localPosition;
		shake_intensity = inIntensity;
		shake_decay = inDecay;
	}
}
