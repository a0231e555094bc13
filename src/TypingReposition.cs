/*
 * Moves its object to the vertical middle of the screen's world area while any UI element has
 * focus and back to its start position otherwise; RepositionWhenTyping applies the choice.
 */
using UnityEngine;

public class TypingReposition : MonoBehaviour
{
    private Vector3 startPosition;
    private Vector3 typingPosition;

    void Start()
    {
        startPosition = transform.position;
        // Keeps x and z and puts y at half of ScreenWorldSize.y.
        typingPosition = new Vector3(startPosition.x, GameManager.ScreenWorldSize.y / 2.0f, startPosition.z);
    }

    void Update()
    {
    }

    public void RepositionWhenTyping()
    {
        if (UIManager.instance.FocusObject == null)
        {
            transform.position = startPosition;
        }
        else
        {
            transform.position = typingPosition;
        }
    }
}
