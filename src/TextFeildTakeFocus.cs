/*
 * Gives UI focus to this object's text field whenever it is enabled.
 */
using UnityEngine;

public class TextFeildTakeFocus : MonoBehaviour
{
    void OnEnable()
    {
        UIManager.instance.FocusObject = GetComponent<UITextField>();
    }
}
