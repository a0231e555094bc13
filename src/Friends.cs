/*
 * Refreshes the attached sprites from saved state on Start and on each re-enable; unassigned
 * sprite fields are skipped, and the corgi shows only where local multiplayer is supported.
 */
using UnityEngine;

public class Friends : MonoBehaviour {

	public PackedSprite player;
	public PackedSprite car;
	public PackedSprite corgi;
	public PackedSprite friends;

	// Use this for initialization
	void Start () {
		UpdateDisplay();
	}
	
	void OnEnable(){
		UpdateDisplay();
	}
	
	private void UpdateDisplay(){
		if(player){
			player.DoAnim((int) Stats.SkinType);
		}
		
		if(car){
			car.DoAnim((int) Stats.CarType);
		}
		
		if(corgi){
			corgi.gameObject.SetActive(Platform.SupportsLocalMultiplayer());	
		}
			
		if(friends){
			if(Platform.OverlyCautiousAboutCopywrite ()){
				friends.DoAnim(0);
			} else {
				// Integer Random.Range excludes its maximum, so this picks animation 0 or 1 at
				// random.
				friends.DoAnim(Random.Range(0, 2));
			}
		}
	}
}
