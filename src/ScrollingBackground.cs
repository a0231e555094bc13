/*
 * Builds a row of copies of spritePrefab that scroll sideways and wrap around to form an endless
 * background. Start measures one sprite, makes just enough copies to span the screen plus one
 * spare, and lines them up leftward from the right edge. Each frame Update moves every copy by
 * Speed() when auto-scroll is on or GPS reports movement. A copy that leaves one side of the
 * screen jumps to the far end of the row. Speed() folds an optional TweenFloat's percent into the
 * base speed, so a tween can ramp the scroll up or down.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollingBackground : MonoBehaviour
{
    public GameObject spritePrefab;
    public List<GameObject> spritePrefabs;
    private int listSize;
    private float width;
    private float offset;

    public float yOffset;
    public float zOffset;
    public bool bAutoScroll;

	// Use this for initialization
	public virtual void Start () 
    {
        // Every copy is assumed to share this one width, which drives both the tile count and the
        // wrap distance.
        width = (spritePrefab.GetComponent<PackedSprite>() as SpriteRoot).width;

        // One extra tile keeps the screen covered while another wraps: screen width 10 and width 4
        // give ceil(2.5)+1 = 4 copies.
        listSize = Mathf.CeilToInt( GameManager.ScreenWorldSize.x / width) + 1;

        Vector3 pos = spritePrefab.transform.localPosition;

        // A fresh list replaces any entries assigned in the inspector.
        spritePrefabs = new List<GameObject>();

        //position them
        for( int k = 0; k < listSize; k++ )
        {
            GameObject temp;

            // Tile k sits k widths left of the rightmost slot, shifted back right by k/gap so
            // neighbours overlap slightly; with screen 10, width 4 and gap 1, tile 0 lands at x 3
            // and tile 1 at 0.
            temp = (GameObject)Instantiate(spritePrefab,
                                            new Vector3( GameManager.ScreenWorldSize.x/2.0f - width/2.0f 
                                                                    - width * k + k / gap, 
                                                               pos.y +yOffset, 
                                                               pos.z + 5f + zOffset), Quaternion.identity);

            temp.transform.parent = transform;
            // Only sprites that have animations play their first one.
            if( temp.GetComponent<PackedSprite>().animations.Length > 0 )
            {
                temp.GetComponent<PackedSprite>().PlayAnim(0);
            }
            
            spritePrefabs.Add(temp);
        }
    }
                             
   
    public virtual void Update () 
    {
        bool move = false;
        // Auto-scroll moves at the raw Speed(), while GPS-driven movement also multiplies by
        // GPS.Instance.GetSpeedModifier().
        if( bAutoScroll )
        {
            move = true;
        }
        else if( GPS.Instance != null && GPS.Instance.Move)
        {
                move = true;
        }
        if( move)
        {
            foreach (GameObject child in spritePrefabs)
            {
                if( bAutoScroll )
                {
                    child.transform.localPosition += new Vector3(Speed() * Time.deltaTime , 0, 0); 
                }
                else
                {
                    child.transform.localPosition += new Vector3(Speed() * GPS.Instance.GetSpeedModifier() * Time.deltaTime , 0, 0); 
                }


                if( Speed() > 0 )
                {
                    // Moving right, a tile wraps once its left edge passes the right screen edge.
                    // It jumps back by the whole row span (listSize widths less the listSize/gap
                    // overlap) and so lands just behind the leftmost tile.
                    if (child.transform.localPosition.x - width / 2.0f > GameManager.ScreenWorldSize.x / 2.0f + offset)
                    {
                        Vector3 pos = child.transform.localPosition;
                        child.transform.localPosition = new Vector3(pos.x - listSize * width + listSize / gap, pos.y, pos.z);
                    }
                }
                else if( Speed() < 0 )
                {
                    // Mirror of the rightward case: a tile wraps when its right edge passes the
                    // left screen edge and jumps forward by the same row span.
                    if (child.transform.localPosition.x + width / 2.0f < -GameManager.ScreenWorldSize.x / 2.0f - offset)
                    {
                        Vector3 pos = child.transform.localPosition;
                        child.transform.localPosition = new Vector3(pos.x + listSize * width - listSize / gap, pos.y, pos.z);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Looked up on every call, so adding or removing a TweenFloat takes effect at once. A speed of
    /// 400 with percent 0.5 scrolls at 200 units per second.
    /// </summary>
    public float Speed()
    {
        if ( GetComponent<TweenFloat>() )
        {
            return GetComponent<TweenFloat>().percent * speed;
        }
        
        return speed;
    }

    public float speed = 400;
    public float gap = 1.0f;
}
