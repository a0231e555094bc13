/*
 * A grave that, once per level, either stays inert or, when the player comes near or a delay
 * passes, either plays a hand grab or rises into a zombie. Start rolls the grave's kind and its
 * thresholds; Update checks the triggers until one fires, after which bTriggered stops further
 * checks.
 */
using UnityEngine;
using System.Collections;

public class Grave : MonoBehaviour {
	public PackedSprite handSprite;
	public bool bInert;
	public bool bHandOnly;
	public bool bProxySpawn;
	public bool bTimeSpawn;
	public bool bTriggered;
	public Vector2 SpawnDistanceRange;
	public float spawnDistance;
	public Vector2 SpawnDelayRange;
	public float spawnDelay;
	public float levelStartTime;
	public void Start(){
		// The distance and delay are rolled once, with x as the minimum and y as the maximum of
		// each range.
		this.spawnDistance = Random.Range(this.SpawnDistanceRange.x, this.SpawnDistanceRange.y);
		this.levelStartTime = GameManager.GameTime;
		this.spawnDelay = Random.Range(this.SpawnDelayRange.x, this.SpawnDelayRange.y);
		// The integer Random.Range excludes its upper bound, so the four kinds 0 to 3 are equally
		// likely. An inert grave sets neither trigger flag, so Update never fires for it.
		int graveKind = Random.Range(0, 4);
		switch(graveKind){
		case 0:
			this.bInert = true;
			break;
		case 1:
			this.bHandOnly = true;
			// Hand-only graves pick the proximity or the time trigger with even odds.
			if(Random.value > 0.5f){
				this.bProxySpawn = true;
			}else{
				this.bTimeSpawn = true;
			}
			break;
		case 2:
			this.bProxySpawn = true;
			break;
		case 3:
			this.bTimeSpawn = true;
			break;
		}
	}
	public void Update(){
		if(!this.bTriggered){
			// The distance is measured in 2D, ignoring z.
			if((this.bProxySpawn && (Vector2.Distance(LevelManager.getInstance()._Player.transform.position, base.transform.position) < this.spawnDistance))){
				this.bTriggered = true;
				if(this.bHandOnly){
					this.PlayHandAnimation();
				}else{
					base.StartCoroutine(this.Rise());
				}
			}else if((this.bTimeSpawn && ((this.levelStartTime + this.spawnDelay) < GameManager.GameTime))){
				this.bTriggered = true;
				if(this.bHandOnly){
					this.PlayHandAnimation();
				}else{
					base.StartCoroutine(this.Rise());
				}
			}
		}
	}
	public void PlayHandAnimation(){
		this.handSprite.PlayAnim("Grab");
	}
	public IEnumerator Rise(){
		this.handSprite.PlayAnim("Rise");
		// After one frame the coroutine waits while the Rise animation plays. Only after it ends
		// does it spawn a zombie at the grave and destroy the grave object.
		yield return null;
		while(this.handSprite.IsAnimating()){
			yield return null;
		}
		LevelManager.getInstance().SpawnZombie(LevelManager.getInstance().ZombieTemplate, base.transform.position);
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
