/*
 * Serializable inspector entry that pairs a panel with its button, tab and extra buttons.
 */
using System;

[System.Serializable]
public class QuavivoPanel
{
    public UnityEngine.GameObject panel;
    public UIButton button;
    public UIStateToggleBtn tab;
    public UIButton[] optionalButtons;
}
