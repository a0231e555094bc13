/*
 * Draws a pixel-art gun and arm as rows of square sprite pixels laid along two lines on a grid of
 * pixelScale units. Aim moves gunEnd, and FixedUpdate redraws once it sees that gunEnd has moved.
 * UpdateDisplay parks every pixel in a reuse pool, then draws the gun before the arm. Drawing the
 * gun moves armEnd onto the seventh gun pixel, so the arm line follows the gun. Each list supplies
 * one material per pixel from the start of the line, so it also limits how many pixels a line
 * gets.
 */
using UnityEngine;
using System.Collections.Generic;

public class GunLine : MonoBehaviour {
	public GameObject PixelPrefab;
	public Material gunButtMaterial;
	public Material gunMaterial;
	public Material[] armMaterial1;
	public Material[] armMaterial2;
	public Material[] armMaterial3;
	public Material[] armMaterial4;
	public Material[] armMaterial5;
	public Material[] armMaterial6;
	public GameObject gunStart;
	public GameObject gunEnd;
	public GameObject armStart;
	public GameObject armEnd;
	public float gunLength = 99f;
	public int pixelScale = 9;
	public bool bP2;
	private List<Material> arm;
	private List<Material> gun;
	private List<GameObject> pixels;
	private List<GameObject> unusedPixels;
	private Vector3 lastPos;
	private void Start(){
		Vector3 position = this.gunStart.transform.position;
		// The four anchors are snapped once so both lines start on the pixel grid.
		this.gunStart.transform.position = new Vector3(this.PixelSnap(position.x), this.PixelSnap(position.y), this.PixelSnap(position.z));
		position = this.gunEnd.transform.position;
		this.gunEnd.transform.position = new Vector3(this.PixelSnap(position.x), this.PixelSnap(position.y), this.PixelSnap(position.z));
		position = this.armStart.transform.position;
		this.armStart.transform.position = new Vector3(this.PixelSnap(position.x), this.PixelSnap(position.y), this.PixelSnap(position.z));
		position = this.armEnd.transform.position;
		this.armEnd.transform.position = new Vector3(this.PixelSnap(position.x), this.PixelSnap(position.y), this.PixelSnap(position.z));
		this.arm = new List<Material>();
		// Player two always uses index 0; otherwise the arm colours are chosen by Stats.SkinType.
		this.arm.Add(this.armMaterial1[this.bP2 ? 0 : (int)Stats.SkinType]);
		this.arm.Add(this.armMaterial2[this.bP2 ? 0 : (int)Stats.SkinType]);
		this.arm.Add(this.armMaterial3[this.bP2 ? 0 : (int)Stats.SkinType]);
		this.arm.Add(this.armMaterial4[this.bP2 ? 0 : (int)Stats.SkinType]);
		this.arm.Add(this.armMaterial5[this.bP2 ? 0 : (int)Stats.SkinType]);
		this.arm.Add(this.armMaterial6[this.bP2 ? 0 : (int)Stats.SkinType]);
		this.gun = new List<Material>();
		// Two butt pixels come first, then gun pixels while the index stays below gunLength /
		// pixelScale. With 99 and 9 that is 11, giving 11 materials in all.
		for(int i = 0; i < 2; i++){
			this.gun.Add(this.gunButtMaterial);
		}
		for(int j = 2; j < (this.gunLength / (float)this.pixelScale); j++){
			this.gun.Add(this.gunMaterial);
		}
		this.pixels = new List<GameObject>();
		this.unusedPixels = new List<GameObject>();
		this.UpdateDisplay();
	}
	private void FixedUpdate(){
		// The display is rebuilt only in steps where gunEnd has moved.
		if(this.lastPos != this.gunEnd.transform.position){
			this.lastPos = this.gunEnd.transform.position;
			this.UpdateDisplay();
		}
	}
	public void UpdateDisplay(){
		// Every drawn pixel is deactivated and moved to the reuse pool before redrawing.
		while(this.pixels.Count > 0){
			this.unusedPixels.Add(this.pixels[0]);
			this.pixels[0].SetActive(false);
			this.pixels.RemoveAt(0);
		}
		this.pixels.Clear();
		this.DrawLine(this.gun, this.gunStart, this.gunEnd, 0f, true);
		this.DrawLine(this.arm, this.armStart, this.armEnd, 1f, false);
	}
	public Vector3 Aim( float angle ){
		// The angle is in degrees and is turned around 180 degrees before conversion to radians.
		// Aim(Vector2) then subtracts the direction, so gunEnd lies along the angle itself. For
		// example, angle 0 gives direction (-1, 0) and puts gunEnd 99 units toward +x.
		return this.Aim(new Vector2(Mathf.Cos((180f + angle) * 0.0174532924f), Mathf.Sin((180f + angle) * 0.0174532924f)));
	}
	public Vector3 Aim( Vector2 direction ){
		direction.Normalize();
		Vector3 position = this.gunStart.transform.position;
		// gunEnd is placed gunLength from gunStart against the direction, snapped to the grid, and
		// keeps gunStart's z.
		this.gunEnd.transform.position = new Vector3(this.PixelSnap(position.x - direction.x * this.gunLength), this.PixelSnap(position.y - direction.y * this.gunLength), position.z);
		return this.gunEnd.transform.position;
	}
	public void DrawLine( List<Material> mats, GameObject start, GameObject finish, float z, bool bGunLine ){
		List<Vector2> points = new List<Vector2>();
		// The z argument is an offset, so the arm is drawn 1 unit lower in z than the gun.
		z = start.transform.position.z - z;
		Vector3 startPos = new Vector3(this.PixelSnap(start.transform.position.x), this.PixelSnap(start.transform.position.y), z);
		Vector3 endPos = new Vector3(this.PixelSnap(finish.transform.position.x), this.PixelSnap(finish.transform.position.y), z);
		bool bSteep;
		float length;
		// The axis with the larger extent becomes the stepping axis, and its extent is the line
		// length.
		if(Mathf.Abs(startPos.x - endPos.x) > Mathf.Abs(startPos.y - endPos.y)){
			bSteep = false;
			length = (float)Mathf.Abs(startPos.x - endPos.x);
		}else{
			bSteep = true;
			length = (float)Mathf.Abs(startPos.y - endPos.y);
		}
		float stepX;
		if(startPos.x < endPos.x){
			stepX = 1f;
		}else{
			stepX = -1f;
		}
		float stepY;
		if(startPos.y < endPos.y){
			stepY = 1f;
		}else{
			stepY = -1f;
		}
		// The angle is taken between the line and the stepping axis using positive extents, so its
		// tangent is the minor extent over the major. Direction signs come from stepX and stepY.
		float angle;
		if(startPos.x < endPos.x){
			if(startPos.y < endPos.y){
				if(!bSteep){
					angle = Mathf.Atan2(endPos.y - startPos.y, endPos.x - startPos.x);
				}else{
					angle = Mathf.Atan2(endPos.x - startPos.x, endPos.y - startPos.y);
				}
			}else if(!bSteep){
				angle = Mathf.Atan2(startPos.y - endPos.y, endPos.x - startPos.x);
			}else{
				angle = Mathf.Atan2(endPos.x - startPos.x, startPos.y - endPos.y);
			}
		}else if(startPos.y < endPos.y){
			if(!bSteep){
				angle = Mathf.Atan2(endPos.y - startPos.y, startPos.x - endPos.x);
			}else{
				angle = Mathf.Atan2(startPos.x - endPos.x, endPos.y - startPos.y);
			}
		}else if(!bSteep){
			angle = Mathf.Atan2(startPos.y - endPos.y, startPos.x - endPos.x);
		}else{
			angle = Mathf.Atan2(startPos.x - endPos.x, startPos.y - endPos.y);
		}
		int i = 0;
		// Points run from 0 to the length inclusive in steps of pixelScale. For example, from
		// (0,0) to (90,27) the tangent is 0.3, giving 11 points; at i = 30 the y offset snaps 9 to
		// 9.
		while((float)i <= Mathf.Abs(length)){
			if(bSteep){
				points.Add(new Vector2((float)startPos.x + PixelSnap(Mathf.Tan(angle) * ((float)i * stepX)), (float)startPos.y + (float)i * stepY));
			}else{
				points.Add(new Vector2((float)startPos.x + (float)i * stepX, (float)startPos.y + PixelSnap(Mathf.Tan(angle) * ((float)i * stepY))));
			}
			i += this.pixelScale;
		}
		// Pixels are drawn only while both a point and a material remain. Pooled pixels are reused
		// before new ones are instantiated.
		for(int j = 0; j < points.Count && j < mats.Count; j++){
			GameObject pixel;
			if(this.unusedPixels.Count > 0){
				pixel = this.unusedPixels[0];
				pixel.SetActive(true);
				this.unusedPixels.RemoveAt(0);
			}else{
				pixel = (GameObject)UnityEngine.Object.Instantiate(this.PixelPrefab);
			}
			pixel.transform.position = new Vector3(points[j].x, points[j].y, z);
			pixel.transform.localScale = Vector3.one * (float)this.pixelScale;
			pixel.transform.parent = base.transform;
			pixel.GetComponent<SimpleSprite>().SetMaterial(mats[j]);
			pixel.name = mats[j].name;
			this.pixels.Add(pixel);
			// The seventh gun pixel becomes armEnd. This works only because UpdateDisplay draws
			// the gun before the arm.
			if(j == 6 && bGunLine){
				this.armEnd.transform.position = pixel.transform.position;
			}
		}
	}
	public float PixelSnap( float pos ){
		// Rounds to the nearest multiple of pixelScale. With 9, 13 becomes 9 and 14 becomes 18.
		return Mathf.Round(pos / (float)this.pixelScale) * (float)this.pixelScale;
	}
}
