/*
 * Spins the object about its local up axis while bMove is set, at speed scaled by the sibling
 * TweenFloat's percent.
 */
using UnityEngine;

public class SafeHavenRotate : MonoBehaviour 
{
    public bool bMove;


    private TweenFloat tweenFloat;

    void Awake()
    {
        tweenFloat = GetComponent<TweenFloat>();
    }
	// Update is called once per frame
	void Update () 
    {	
        if (bMove)
        {
		    transform.Rotate (Vector3.up * speed * tweenFloat.percent * Time.deltaTime);
        }
	}
    public float speed = 400f;
}
