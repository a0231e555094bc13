/*
 * On Awake, disables the UIButton on this object and greys its label.
 */
using UnityEngine;

public class DisableButtonDEBUG : MonoBehaviour
{
	void Awake()
	{
		gameObject.GetComponent< UIButton >().controlIsEnabled = false;
		gameObject.GetComponent< UIButton >().spriteText.Color = Color.gray;
	}
}
