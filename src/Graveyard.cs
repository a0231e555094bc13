/*
 * Picks one layout from levels at random on Awake, activates it, and exposes that layout's player
 * start and exit. playerPositions and exits are indexed in parallel with levels, so each needs at
 * least as many entries.
 */
using UnityEngine;

public class Graveyard : MonoBehaviour {
	public GameObject playerPos;
	public GameObject exit;
	public GameObject[] levels;
	public GameObject[] playerPositions;
	public GameObject[] exits;
	private int currentLevel;
	public void Awake(){
		this.currentLevel = Random.Range(0, this.levels.Length);
		this.levels[this.currentLevel].SetActive(true);
		this.playerPos = this.playerPositions[this.currentLevel];
		this.exit = this.exits[this.currentLevel];
	}
}
