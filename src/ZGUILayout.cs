/*
 * Centres GUILayout content inside a screen-sized area measured in units divided by
 * GameManager.Scale and inset by buffer on every side. Flexible spaces around nested horizontal
 * and vertical groups push the content to the middle.
 */
using UnityEngine;

public class ZGUILayout {
    public static void BeginFullCenter() {
        BeginFullCenter(0);
    }

    public static void BeginFullCenter(float buffer) {
        float scale = GameManager.Scale;
        float areaWidth = Screen.width / scale - (buffer * 2);
        float areaHeight = Screen.height / scale - (buffer * 2);
        // Position uses the scaled screen size, so the area is centred in scaled units.
        GUILayout.BeginArea(new Rect((Screen.width / scale - areaWidth) / 2, (Screen.height / scale - areaHeight) / 2, areaWidth, areaHeight));
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
    }

    /// <summary>
    /// Has to follow a BeginFullCenter call, and closes its vertical group, horizontal group and
    /// area in reverse order.
    /// </summary>
    public static void EndFullCenter() {
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
}
