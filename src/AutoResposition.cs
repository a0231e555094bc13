/*
 * On Start, moves the object sideways to suit the current screen width, but only while
 * GameManager.AutoReposition is on. The object's width comes from a SpriteRoot scaled by
 * localScale.x, or from the span of a SpriteText's vertices. Objects anchored to an edge scale the
 * position of one edge and keep their own width. Other objects have their x multiplied by
 * GameManager.WidthScale.
 */
using UnityEngine;

public class AutoResposition : MonoBehaviour
{
    public bool onEdge;
    public bool flipEdge;
    public bool bDisableIfNotConsole=false;

	void Start ()
	{
        // When this flag is set, the object is deactivated and no repositioning happens at all.
        if (bDisableIfNotConsole)
        {
            gameObject.SetActive(false);
            return;
        }
        if (GameManager.AutoReposition)
        {
            float width = 0f;
            if (GetComponent<SpriteRoot>() != null)
            {
                width = GetComponent<SpriteRoot>().width * transform.localScale.x;
            }
            else if (GetComponent<SpriteText>() != null)
            {
                // min and max both start at zero, so the measured span always includes the local
                // origin.
                float min = 0f;
                float max = 0f;
                foreach (var v in GetComponent<SpriteText>().GetVertices())
                {
                    if(v.x < min)
                    {
                        min = v.x;
                    }
                    if(v.x > max)
                    {
                        max = v.x;
                    }
                }
                width = max - min;
            }

            float x = transform.position.x;
            float worldWidth = GameManager.ScreenWorldSize.x;

            if (onEdge == true)
            { 
                // An object right of centre scales its right edge and one left of centre scales
                // its left edge; flipEdge swaps the choice. Example: x 300, width 100 and world
                // width 1280 give 350 / 512 × 640 − 50 = 387.5.
                if ((x >= 0 && flipEdge == false) || (x < 0 && flipEdge == true))
                {
                    transform.position = new Vector3((x + width / 2f) / 512f * (worldWidth / 2f) - width / 2f, transform.position.y, transform.position.z);
                }
                else
                {
                    transform.position = new Vector3((x - width / 2f) / 512f * (worldWidth / 2f) + width / 2f, transform.position.y, transform.position.z);
                }
            }
            else
            {
                transform.position = new Vector3((x * GameManager.WidthScale), transform.position.y, transform.position.z);
            }
        }
	}
}
