/*
 * Sets up a shootout scene by spawning bandits into random free slots and pointing each one at a
 * player. Init resets the bandit list before AddBandits fills it, so Init must run first.
 * AdjustAim later retargets every bandit that still exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shootout : MonoBehaviour
{
	public PackedSprite buildingSprite;
	
	public GameObject playerPos;
	public GameObject playerPos2;
	public GameObject banditObject;
	public GameObject[] banditPos;
	
	public List<GameObject> bandits;

	void OnDestroy()
	{
		playerPos = null;
		banditObject = null;
		banditPos = null;
		bandits = null;
	}
	
    public void Init(int numBandits, PlayerObject player)
    {
        if (Stats.bOwnsFinalCut)
        {
            buildingSprite.PlayAnim(Random.Range(0, 5));
        }
        bandits = new List<GameObject>();
        AddBandits(numBandits, player);
    }	
	
	public void AddBandits(int numBandits, PlayerObject target)
	{
		for (int i = 0; i < numBandits; i++)
		{
			// At most ten bandits are tracked; any further requests in the loop are dropped.
			if (bandits.Count >= 10)
			{
				return;
			}
			bool bGotSpot = false;
			int animHolder = 0;
			while (!bGotSpot)
			{
				animHolder = Random.Range(0, banditPos.Length);
				// A slot counts as free when no ShootoutBandit sits beneath it, and random picks
				// repeat until one is found.
				if (banditPos[animHolder].GetComponentInChildren<ShootoutBandit>() == null)
				{
					bGotSpot = true;
				}
			}

			GameObject banditHolder = (GameObject)Instantiate(banditObject, banditPos[animHolder].transform.position, Quaternion.identity);
			banditHolder.transform.parent = banditPos[animHolder].transform;
			banditHolder.GetComponent<ShootoutBandit>().player = target;
			bandits.Add(banditHolder);
		}
	}
	
	public void AdjustAim(PlayerObject target)
	{
		foreach (GameObject bandit in bandits)
		{
			// Destroyed bandits compare equal to null under Unity's object rules and are skipped.
			if (bandit == null)
			{
				continue;
			}
			bandit.GetComponent<ShootoutBandit>().player = target;
		}
	}
}
