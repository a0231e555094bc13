/*
 * Plays the sprite's "Halloween" animation at start when Stats.Halloween is set.
 */
using UnityEngine;

public class Halloween : MonoBehaviour
{

	void Start ()
	{
		if (Stats.Halloween)
			GetComponent<PackedSprite>().PlayAnim("Halloween");
	}

}
