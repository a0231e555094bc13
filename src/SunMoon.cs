/*
 * Moves sun and moon sprites across the sky to follow Stats.Time. TimePosition places both from
 * the hour: the sun is at x 0 at noon and the moon at x 0 at midnight. While GPS reports movement,
 * UpdateDisplay slides them right and up or down at rates sized so one GPS move duration covers
 * one hour. When movement stops, they snap back to TimePosition every frame.
 */
using UnityEngine;

public class SunMoon : MonoBehaviour 
{
	public GameObject sun;
	public GameObject moon;
	
	private float _speed;
	private float _tickDistance;
	private float _riseDistance;
	private float _riseSpeed;

	public float riseBottom = 280.0f;
	public float riseTop = 480.0f;
	
	void OnDestroy()
	{
		sun = null;
		moon = null;
	}
	
	void Start()
	{	
		// One hour is a twelfth of 1.2 screen widths, so twelve hours cross 1.2 widths.
		_tickDistance = GameManager.ScreenWorldSize.x * 1.2f / 12.0f;
		// Height change per hour, so six hours climb from riseBottom to riseTop: (480-280)/6 ≈
		// 33.3 with the defaults.
		_riseDistance = (riseTop - riseBottom) / 6.0f;
		
		TimePosition();
	}

	void OnEnable()
	{
		UpdateDisplay();
	}

	void Update()
	{
		UpdateDisplay();
	}
	
	public void UpdateDisplay()
	{
		if(GPS.Instance != null)
		{
			if( _speed == 0 )
			{
				_speed = _tickDistance / GPS.Instance.MoveDuration;
				_riseSpeed = _riseDistance / GPS.Instance.MoveDuration;
			}
			if (GPS.Instance != null)
			{
				if( GPS.Instance.Move )
				{
					float sunRise;
					float moonRise;				

					if (Stats.Time >= 12)
					{
						sunRise = -_riseSpeed;
					}
					else
					{
						sunRise = _riseSpeed;
					}
					
					
					if (Stats.Time >= 18)
					{
						moonRise = _riseSpeed;
					}
					else
					{
						moonRise = -_riseSpeed;
					}

					sun.transform.localPosition += new Vector3(_speed * Time.deltaTime, 
						sunRise * Time.deltaTime, 
						0);

					moon.transform.localPosition += new Vector3(_speed * Time.deltaTime, 
						moonRise * Time.deltaTime, 
						0);
				}
				else
				{
					TimePosition();
					
					if (Stats.Time >= 11)
					{
						// From hour 11 on, the snapped moon is moved a further 2.4 screen widths
						// left.
						moon.transform.localPosition -= new Vector3(GameManager.ScreenWorldSize.x * 2.0f * 1.2f, 
						0,
						0);
					}
				}
			}
		}
	}
	
	public void TimePosition()
	{
		float sY;
		float mY;
		
		if (Stats.Time >= 12)
		{
			sY = riseTop - (Stats.Time - 12) * _riseDistance;
		}
		else if (Stats.Time >= 6)
		{
			sY = riseBottom + (Stats.Time - 6) * _riseDistance;
		}
		else
		{
			sY = riseBottom;
		}
		

		sun.transform.localPosition = new Vector3((Stats.Time - 12) * _tickDistance, 
			sY, sun.transform.localPosition.z);

		if (Stats.Time >= 18)
		{
			mY = riseBottom + (Stats.Time - 18) * _riseDistance;
		}
		else if (Stats.Time <= 6)
		{
			mY = riseTop - Stats.Time * _riseDistance;
		}
		else
		{
			mY = riseBottom;
		}
		
		moon.transform.localPosition = new Vector3(Stats.Time * _tickDistance, 
			mY, moon.transform.localPosition.z);
	}
}
