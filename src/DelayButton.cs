/*
 * Keeps the attached UIButton disabled for one second of game time after Start, then restores it
 * once, using this component's own enabled flag.
 */
using UnityEngine;

public class DelayButton : MonoBehaviour
{
    #region Private Members
    private float delayTime = 1f;

    private float startTime;
	private bool didIt;
	#endregion

    #region Public Methods
	void Start()
	{
        GetComponent<UIButton>().controlIsEnabled = false;
        startTime = GameManager.GameTime;
	}
	
	void Update()
	{
	    if (!didIt && delayTime + startTime < GameManager.GameTime)
         {
             GetComponent<UIButton>().controlIsEnabled = enabled;
             didIt = true;
         }
	 }
    #endregion
}
