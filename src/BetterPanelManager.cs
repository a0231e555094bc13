/*
 * Switches between a set of UI panels so that one is shown at a time, with optional toggle tabs
 * and a shared tab bar. Awake wires each panel's tab, button and extra buttons by name to the
 * numbered wrapper methods. Those wrappers route to BringIn, which hides the other panels, sets
 * the tab states and records activePanel; LateUpdate is what actually turns that panel on.
 * lastPanel keeps the most recent tabbed panel, so a button pressed while the tab bar is hidden
 * can return to it. A static panel name, when set, overrides the choice every frame for every
 * instance.
 */
using UnityEngine;

public class BetterPanelManager : MonoBehaviour
{
    public GameObject InitialPanel;
    public QuavivoPanel[] panels;
    public GameObject tabs;
    public GameObject activePanel;
    public GameObject lastPanel; //for alt panels
    /// <summary>
    /// While this is non-null, Update keeps forcing the panel with this name and OnEnable skips its
    /// own BringIn; Button3 clears it.
    /// </summary>
    public static string hackOtherActivePanelName = null; //messy but this will suffice

    void OnDestroy()
    {
        InitialPanel = null;
        panels = null;
        tabs = null;
        activePanel = null;
        lastPanel = null;
    }

    void Awake()
    {
        // The names built here must match the public wrappers below, which exist only for BringIn0
        // to BringIn26 and Button0 to Button36.
        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i].tab != null)
            {
                panels[i].tab.scriptWithMethodToInvoke = this;
                panels[i].tab.methodToInvoke = "BringIn" + i;
            }
            if (panels[i].button != null)
            {
                panels[i].button.scriptWithMethodToInvoke = this;
                panels[i].button.methodToInvoke = "Button" + i;
            }
            foreach (var button in panels[i].optionalButtons)
            {
                button.scriptWithMethodToInvoke = this;
                button.methodToInvoke = "Button" + i;
            }
        }
        // An activePanel set in the inspector takes priority over InitialPanel.
        if (InitialPanel != null && activePanel == null)
        {
            activePanel = InitialPanel;
        }
        // Every panel starts hidden; Start then selects activePanel, and LateUpdate turns it on.
        DismissAll();
    }
    void Start()
    {
        if (activePanel != null)
        {
            BringIn(activePanel);
        }
    }
    //MUTHASHIT. we need to enable before we bringin otherwise, it doesn't work. I hate spritetext.
    void OnEnable()
    {
        if (activePanel != null && hackOtherActivePanelName == null)
        {
            BringIn(activePanel);
        }
    }
    public void BringIn0()
    {
        BringIn(0);
    }
    public void BringIn1()
    {
        BringIn(1);
    }
    public void BringIn2()
    {
        BringIn(2);
    }
    public void BringIn3()
    {
        BringIn(3);
    }
    public void BringIn4()
    {
        BringIn(4);
    }
    public void BringIn5()
    {
        BringIn(5);
    }
    public void BringIn6()
    {
        BringIn(6);
    }
    public void BringIn7()
    {
        BringIn(7);
    }
    public void BringIn8()
    {
        BringIn(8);
    }
    public void BringIn9()
    {
        BringIn(9);
    }
    public void BringIn10()
    {
        BringIn(10);
    }
    public void BringIn11()
    {
        BringIn(11);
    }
    public void BringIn12()
    {
        BringIn(12);
    }
    public void BringIn13()
    {
        BringIn(13);
    }
    public void BringIn14()
    {
        BringIn(14);
    }
    public void BringIn15()
    {
        BringIn(15);
    }
    public void BringIn16()
    {
        BringIn(16);
    }
    public void BringIn17()
    {
        BringIn(17);
    }
    public void BringIn18()
    {
        BringIn(18);
    }
    public void BringIn19()
    {
        BringIn(19);
    }
    public void BringIn20()
    {
        BringIn(20);
    }
    public void BringIn21()
    {
        BringIn(21);
    }
    public void BringIn22()
    {
        BringIn(22);
    }
    public void BringIn23()
    {
        BringIn(23);
    }
    public void BringIn24()
    {
        BringIn(24);
    }
    public void BringIn25()
    {
        BringIn(25);
    }
    public void BringIn26()
    {
        BringIn(26);
    }

    //Button methods that invoke one's alt method

    public void Button0()
    {
        ButtonCheckDirection(0);
    }
    public void Button1()
    {
        ButtonCheckDirection(1);
    }
    public void Button2()
    {
        ButtonCheckDirection(2);
    }
    public void Button3()
    {
        hackOtherActivePanelName = null;
        ButtonCheckDirection(3);
    }
    public void Button4()
    {
        ButtonCheckDirection(4);
    }
    public void Button5()
    {
        ButtonCheckDirection(5);
    }
    public void Button6()
    {
        ButtonCheckDirection(6);
    }
    public void Button7()
    {
        ButtonCheckDirection(7);
    }
    public void Button8()
    {
        ButtonCheckDirection(8);
    }
    public void Button9()
    {
        ButtonCheckDirection(9);
    }
    public void Button10()
    {
        ButtonCheckDirection(10);
    }
    public void Button11()
    {
        ButtonCheckDirection(11);
    }
    public void Button12()
    {
        ButtonCheckDirection(12);
    }
    public void Button13()
    {
        ButtonCheckDirection(13);
    }
    public void Button14()
    {
        ButtonCheckDirection(14);
    }
    public void Button15()
    {
        ButtonCheckDirection(15);
    }
    public void Button16()
    {
        ButtonCheckDirection(16);
    }
    public void Button17()
    {
        ButtonCheckDirection(17);
    }
    public void Button18()
    {
        ButtonCheckDirection(18);
    }
    public void Button19()
    {
        ButtonCheckDirection(19);
    }
    public void Button20()
    {
        ButtonCheckDirection(20);
    }
    public void Button21()
    {
        ButtonCheckDirection(21);
    }
    public void Button22()
    {
        ButtonCheckDirection(22);
    }
    public void Button23()
    {
        ButtonCheckDirection(23);
    }
    public void Button24()
    {
        ButtonCheckDirection(24);
    }
    public void Button25()
    {
        ButtonCheckDirection(25);
    }
    public void Button26()
    {
        ButtonCheckDirection(26);
    }
    public void Button27()
    {
        ButtonCheckDirection(27);
    }
    public void Button28()
    {
        ButtonCheckDirection(28);
    }
    public void Button29()
    {
        ButtonCheckDirection(29);
    }
    public void Button30()
    {
        ButtonCheckDirection(30);
    }
    public void Button31()
    {
        ButtonCheckDirection(31);
    }
    public void Button32()
    {
        ButtonCheckDirection(32);
    }
    public void Button33()
    {
        ButtonCheckDirection(33);
    }
    public void Button34()
    {
        ButtonCheckDirection(34);
    }
    public void Button35()
    {
        ButtonCheckDirection(35);
    }
    public void Button36()
    {
        ButtonCheckDirection(36);
    }

    /// <summary>
    /// Selects a panel by its position in panels but does not activate it; LateUpdate does that.
    /// The tab bar is shown only when the chosen panel has a tab and no optional buttons. An index
    /// outside the array hides every panel and leaves activePanel unchanged.
    /// </summary>
    public void BringIn(int index)
    {
        SetLastPanel();
        for (int i = 0; i < panels.Length; i++)
        {
            if (i == index)
            {
                if (panels[i].tab != null)
                {
                    panels[i].tab.SetToggleState("True");
                }
                SetTabs(panels[i].tab != null && panels[i].optionalButtons.Length <= 0);
                activePanel = panels[i].panel;
            }
            else
            {
                panels[i].panel.SetActive(false);
                if (panels[i].tab != null)
                {
                    panels[i].tab.SetToggleState("False");
                }
            }
        }
    }
    /// <summary>
    /// Works like the index form but matches by reference. If go is not the panel of any entry, all
    /// panels are hidden and LateUpdate shows the previous activePanel again.
    /// </summary>
    public void BringIn(GameObject go)
    {
        SetLastPanel();
        foreach (QuavivoPanel p in panels)
        {
            if (p.panel == go)
            {
                if (p.tab != null)
                {
                    p.tab.SetToggleState("True");
                }
                SetTabs(p.tab != null && p.optionalButtons.Length <= 0);
                activePanel = p.panel;
            }
            else
            {
                p.panel.SetActive(false);
                if (p.tab != null)
                {
                    p.tab.SetToggleState("False");
                }
            }
        }
    }
    /// <summary>
    /// Matches by GameObject name; when several panels share a name, the last one becomes
    /// activePanel.
    /// </summary>
    public void BringIn(string name)
    {
        SetLastPanel();
        foreach (QuavivoPanel p in panels)
        {
            if (p.panel.name == name)
            {
                if (p.tab != null)
                {
                    p.tab.SetToggleState("True");
                }
                SetTabs(p.tab != null && p.optionalButtons.Length <= 0);
                activePanel = p.panel;
            }
            else
            {
                p.panel.SetActive(false);
                if (p.tab != null)
                {
                    p.tab.SetToggleState("False");
                }
            }
        }
    }

    //this is to enable the activepanel until it is all done.
    void LateUpdate()
    {
        // Runs every frame, so a panel chosen by BringIn appears in the same frame's LateUpdate,
        // and anything that hides activePanel is undone.
        if (!activePanel.activeInHierarchy)
        {
            activePanel.SetActive(true);
        }
    }

    /// <summary>
    /// Called before each selection, so lastPanel holds the panel being left, but only when that
    /// panel has a tab; a panel without a tab never becomes lastPanel.
    /// </summary>
    public void SetLastPanel()
    {
        foreach (QuavivoPanel p in panels)
        {
            if (p.panel == activePanel && p.tab != null)
            {
                lastPanel = activePanel;
                return;
            }
        }
        return;
    }

    public void DismissAll()
    {
        foreach (QuavivoPanel p in panels)
        {
            p.panel.SetActive(false);
            if (p.tab != null)
            {
                p.tab.SetToggleState("False");
            }
        }
    }

    /// <summary>
    /// A visible tab bar means normal navigation, so the requested panel is brought in. A hidden
    /// bar means a panel without it is showing, and the press returns to lastPanel instead of
    /// opening the index. active reads the GameObject's own active flag.
    /// </summary>
    public void ButtonCheckDirection(int index)
    {
        if (tabs != null)
        {
            if (tabs.active == true)
            {
                BringIn(index);
            }
            else if (tabs.active == false)
            {
                ReEnableTabs();
            }
        }
        else
        {
            BringIn(index);
        }
    }


    public void SetTabs(bool bOn)
    {
        if (tabs != null)
        {
            tabs.SetActive(bOn);
        }
    }

    /// <summary>
    /// BringIn has already set the tab bar for lastPanel. The loop then forces the bar on whenever
    /// that panel has a tab, even if its optional buttons would otherwise keep the bar hidden.
    /// </summary>
    public void ReEnableTabs()
    {
        BringIn(lastPanel);
        foreach (QuavivoPanel p in panels)
        {
            if (p.panel.name == activePanel.name && p.tab != null)
            {
                tabs.SetActive(true);
            }
        }
    }

    //ASSUME ALL OTHER MENUS ARE DONE, otherwise we'll destroy whatever menu that isn't this amirite
    public void BackToMainMenu()
    {
        // Relies on a panel whose GameObject is named "3_TitlePanel".
        BringIn("3_TitlePanel");
    }

    void Update() //messy but ok
    {
        if (hackOtherActivePanelName != null)
        {
            if (activePanel.name != hackOtherActivePanelName)
            {
                // Sets the background to black and selects the named panel; this repeats only
                // while activePanel's name differs from it.
                GameManager.MainCamera.backgroundColor = Color.black;
                BringIn(hackOtherActivePanelName);
            }
        }
    }
    
}
