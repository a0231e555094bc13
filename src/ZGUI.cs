/*
 * Scales immediate-mode GUI drawing uniformly around the screen's top-left corner or its centre;
 * the Rect overload uses GameManager.Scale.
 */
using UnityEngine;

public class ZGUI {
    public static void ScaleDraw() {
    }
    public static void ScaleDraw(Rect inRect) {
        ScaleDraw(GameManager.Scale);
    }

    public static void ScaleDraw(float inSize) {

        GUIUtility.ScaleAroundPivot(new Vector2(inSize, inSize), new Vector2(0, 0));
    }

    public static void ScaleDrawCenter(float inSize) {
        GUIUtility.ScaleAroundPivot(new Vector2(inSize, inSize), new Vector2(Screen.width / 2, Screen.height / 2));
    }
}
