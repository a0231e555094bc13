/*
 * Shows the combo count as text, placed each frame midway between firstY and lastY, so 2 and 4
 * give 3.
 */
using UnityEngine;

public class ComboText : MonoBehaviour
{
    public SpriteText text;
    public float firstY;
    public float lastY;

    public int combo;

    public ComboText()
    {
    }
    public void Update() // update the text
    {
        transform.position = new Vector3(transform.position.x, (firstY + lastY) / 2f, transform.position.z);

        text.Text = combo + " combo";
    }
}
