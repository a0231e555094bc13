/*
 * Draws a map route as a chain of pixel prefabs between two objects. Init computes points on a
 * 3-unit grid from the start to the end position. Update then instantiates one pixel per point,
 * either all at once or one per 0.02 of game time, and can hand off to nextLine so several lines
 * draw in sequence. Full and Dotted restyle the pixels already drawn, and the dotted style shows
 * every third pixel, tracked by count. Disabling the object destroys it along with its pixels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PixelLine : MonoBehaviour
{
    public enum ePixelColor { Black, Grey, Orange, LightBlue};
    public GameObject mapPixelBlack;
    public GameObject mapPixelGrey;
    public GameObject mapPixelOrange;
    public GameObject mapPixelLightBlue;
    public ePixelColor pixelColor;
    public PixelLine nextLine;

    private Vector3 startPoint;
    private Vector3 endPoint;
    /// <summary>
    /// Set to 5 less than the start object's z. Dotted pixels are placed at z + 6.
    /// </summary>
    private float z;
    private float lastTick;
    private int index;
    /// <summary>
    /// Game time that must pass between pixels when drawing is animated.
    /// </summary>
    private float delay = 0.02f;
    /// <summary>
    /// Set by Init when the points are ready, or by the previous line through nextLine. Cleared
    /// when drawing completes.
    /// </summary>
    public bool bDrawing;
    private List<GameObject> children;
    public List<Vector2> line;
    /// <summary>
    /// Fraction of the points to draw. Only a full line (percent 1) starts nextLine.
    /// </summary>
    public float percent = 1;
    /// <summary>
    /// Places all the pixels in one frame instead of one per tick.
    /// </summary>
    public bool bImmediate;
    private bool firstDisable = true;
    /// <summary>
    /// When false, the line is dotted and count decides which pixels stay active.
    /// </summary>
    public bool bFull = true;
    /// <summary>
    /// Cycles 1, 2, 3 through CountPlus. In dotted mode, a pixel is visible only if it was placed
    /// at count 1.
    /// </summary>
    public int count = 1;

    public IEnumerator Init(GameObject start, GameObject end)
    {
        // Waits one frame before reading the two transforms.
        yield return null;
        children = new List<GameObject>();
        index = 0;
        z = start.transform.position.z - 5;
        // Both ends snap to multiples of 3, so every point lands on the 3-unit grid.
        startPoint = new Vector3(Three(start.transform.position.x), Three(start.transform.position.y), z);
        endPoint = new Vector3(Three(end.transform.position.x), Three(end.transform.position.y), z);
        line = new List<Vector2>();

        bool bTaller;
        float longestSide;
        // The line is stepped along its longer axis. On a tie, bTaller is true and y becomes the
        // stepping axis.
        if (Mathf.Abs(startPoint.x - endPoint.x) > Mathf.Abs(startPoint.y - endPoint.y))
        {
            bTaller = false;
            longestSide = Mathf.Abs(startPoint.x - endPoint.x);
        }
        else
        {
            bTaller = true;
            longestSide = Mathf.Abs(startPoint.y - endPoint.y);
        }
        float poleX;
        // Direction signs for each axis. Equal coordinates give -1.
        if (startPoint.x < endPoint.x)
        {
            poleX = 1;
        }
        else
        {
            poleX = -1;
        }
        float poleY;
        if (startPoint.y < endPoint.y)
        {
            poleY = 1;
        }
        else
        {
            poleY = -1;
        }

        float angle;
        // Each branch orders the arguments so that Atan2 gets the absolute minor and major deltas.
        // As a result, tan(angle) is the slope |minor| / |major|, which lies between 0 and 1.
        if (startPoint.x < endPoint.x)
        {
            if (startPoint.y < endPoint.y)
            {
                if (!bTaller)
                {
                    angle = Mathf.Atan2(endPoint.y - startPoint.y, endPoint.x - startPoint.x);
                }
                else
                {
                    angle = Mathf.Atan2(endPoint.x - startPoint.x, endPoint.y - startPoint.y); 
                }
            }
            else
            {
                if (!bTaller)
                {
                    angle = Mathf.Atan2(startPoint.y - endPoint.y, endPoint.x - startPoint.x);
                }
                else
                {
                    angle = Mathf.Atan2(endPoint.x - startPoint.x, startPoint.y - endPoint.y);
                }
            }
        }
        else
        {
            if (startPoint.y < endPoint.y)
            {
                if (!bTaller)
                {
                    angle = Mathf.Atan2(endPoint.y - startPoint.y, startPoint.x - endPoint.x);
                }
                else
                {
                    angle = Mathf.Atan2(startPoint.x - endPoint.x, endPoint.y - startPoint.y); 
                }
            }
            else
            {
                if (!bTaller)
                {
                    angle = Mathf.Atan2(startPoint.y - endPoint.y, startPoint.x - endPoint.x);
                }
                else
                {
                    angle = Mathf.Atan2(startPoint.x - endPoint.x, startPoint.y - endPoint.y);
                }
            }
        }


        // Points are taken every 3 units along the major axis, from 0 to longestSide inclusive,
        // with the minor offset rounded to the grid. Example: start (0,0), end (9,3) gives slope
        // 1/3, and i = 0, 3, 6, 9 give y offsets Three(0), Three(1), Three(2), Three(3) = 0, 0, 3,
        // 3. The points are (0,0), (3,0), (6,3), (9,3). Equal endpoints give a single point.
        for (int i = 0; i <= Mathf.Abs(longestSide); i+=3)
        {
            if (bTaller)
            {
                line.Add(new Vector2(startPoint.x + Three(Mathf.Tan(angle) * (i*poleX)), startPoint.y + (i*poleY)));
            }
            else
            {
                line.Add(new Vector2(startPoint.x + (i*poleX), startPoint.y + Three(Mathf.Tan(angle) * (i*poleY))));
            }
        }
        bDrawing = true;
    }

    void Update()
    {
        if (bDrawing == true)
        {
            // Draws while i < line.Count * percent, all in one frame. With 4 points and percent
            // 0.6, that is i = 0, 1, 2. This path does not start nextLine.
            if (bImmediate)
            {
                for (int i = 0; i < line.Count*percent; i++)
                {
                    GameObject go = (GameObject)Instantiate(GetPixel(), new Vector3(line[i].x, line[i].y, bFull ? z : z + 6), Quaternion.identity);
                    go.transform.parent = this.transform;
                    children.Add(go);
                    // A dotted pixel stays active only at count 1, so one pixel in every three is
                    // shown.
                    if (!bFull)
                    {
                        if (count == 1)
                        {
                            go.SetActive(true);
                        }
                        else
                        {
                            go.SetActive(false);
                        }
                        CountPlus();
                    }

                }
                bDrawing = false;
            }
            else if (GameManager.GameTime > lastTick + delay)
            {
                if (index < line.Count*percent)
                {
                    lastTick = GameManager.GameTime;
                    GameObject go = (GameObject)Instantiate(GetPixel(), new Vector3(line[index].x, line[index].y, bFull ? z : z + 6), Quaternion.identity);
                    go.transform.parent = this.transform;
                    children.Add(go);
                    if (!bFull)
                    {
                        if (count == 1)
                        {
                            go.SetActive(true);
                        }
                        else
                        {
                            go.SetActive(false);
                        }
                        CountPlus();
                    }
                    index++;
                    if (index >= line.Count*percent)
                    {
                        // The chain continues only from a fully drawn line. A partial line ends
                        // the chain here.
                        if (nextLine != null && percent == 1f)
                        {
                            nextLine.bDrawing = true;
                        }
                        bDrawing = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps pixelColor to its prefab, falling back to black.
    /// </summary>
    public GameObject GetPixel()
    {
        switch (pixelColor)
        {
            case ePixelColor.Black:
                return mapPixelBlack;
            case ePixelColor.Grey:
                return mapPixelGrey;
            case ePixelColor.Orange:
                return mapPixelOrange;
            case ePixelColor.LightBlue:
                return mapPixelLightBlue;
        }
        return mapPixelBlack;
    }

    /// <summary>
    /// Rounds to the nearest multiple of 3: for example, 7 gives 6 and 8 gives 9.
    /// </summary>
    public float Three(float pos)
    {
        return Mathf.Round(pos/3)*3;
    }

    /// <summary>
    /// Makes the drawn pixels solid and orange by activating every child and giving it the orange
    /// prefab's material. Pixels placed while dotted keep their z + 6 depth. Pixels drawn later use
    /// the orange prefab.
    /// </summary>
    public void Full()
    {
        bFull = true;
        pixelColor = ePixelColor.Orange;
        count = 1;
        foreach (GameObject child in children)
        {
            child.SetActive(true);
            child.GetComponent<MeshRenderer>().material = mapPixelOrange.GetComponent<MeshRenderer>().sharedMaterial;
        }
        CountPlus();
    }

    /// <summary>
    /// Restyles the line to dotted black. It restarts count at 1, keeps every third child active
    /// and recolours only those, and deactivates the rest. Later pixels continue the same count
    /// cycle.
    /// </summary>
    public void Dotted()
    {
        bFull = false;
        pixelColor = ePixelColor.Black;
        count = 1;
        foreach (GameObject child in children)
        {
            if (count == 1)
            {
                child.SetActive(true);
                child.GetComponent<MeshRenderer>().material = mapPixelBlack.GetComponent<MeshRenderer>().sharedMaterial;
            }
            else
            {
                child.SetActive(false);
            }
            CountPlus();
        }
    }

    public void CountPlus()
    {
        count++;
        if (count == 4)
        {
            count = 1;
        }
    }

    /// <summary>
    /// A line that is disabled, directly or through a disabled parent, is destroyed together with
    /// its pixel children.
    /// </summary>
    private void OnDisable()
    {
        Destroy(gameObject);
    }
}
