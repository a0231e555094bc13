/*
 * Browses all epitaphs as a paged grid of tombstone buttons, 21 per page. Awake builds the grid
 * once and wires each button by method name to one of Button0 to Button20. Each of those passes
 * its slot to OpenMessage, which adds the page offset in index to find the epitaph. A button is
 * clickable only if Stats.Tombstones marks that epitaph as found. NextPage and PrevPage move index
 * by one page and refresh both the grid and the paging buttons, and TombBack closes the message
 * popup, though for the first four epitaphs it first shows a zombie sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class TombstonePanel : MonoBehaviour
{
    public SpriteText discoveredText;

    public UIButton nextButton;
    public UIButton prevButton;

    public GameObject popup;
    public SpriteText popupText;

    public GameObject tombstoneButton;
    /// <summary>
    /// Holds the 21 generated buttons in creation order, row by row, so list position equals the
    /// slot number used by the ButtonN methods.
    /// </summary>
    List<UIButton> tombstoneButtons;

    /// <summary>
    /// Epitaph index of the first slot on the current page; it only ever changes by 21.
    /// </summary>
    int index = 0;
    /// <summary>
    /// Epitaph last opened by OpenMessage, read by TombBack.
    /// </summary>
    int epitaphIndex = 0;

    void Awake()
    {
        tombstoneButtons = new List<UIButton>();

        int newBut = 0;
        // 3 rows of 7: columns sit at x = -360, -240, up to 360, and rows at y = 220, 64 and -92.
        for (int x = 0; x < 3; ++x)
        {
            for (int y = 0; y < 7; ++y)
            {
                GameObject newButton = (GameObject)Instantiate(tombstoneButton, new Vector3(-360 + 120 * y, 220 - 156 * x, -200), Quaternion.identity);
                newButton.transform.parent = this.gameObject.transform;
                newButton.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
                // The name must match one of Button0 to Button20 below; newBut runs from 0 to 20
                // in the same order the buttons are added to the list.
                newButton.GetComponent<UIButton>().methodToInvoke = "Button" + newBut;
                tombstoneButtons.Add(newButton.GetComponent<UIButton>());
                ++newBut;
            }
        }
    }

    bool bZombie = false;
    public PackedSprite zomb1;
    public PackedSprite zomb2;
    public PackedSprite zomb3;
    public PackedSprite zomb4;
    void OnEnable()
    {
        int discCount = 0;
        foreach (bool disced in Stats.Tombstones)
        {
            if (disced)
            {
                ++discCount;
            }
        }

        // Counts the set discovery flags against the epitaph total, e.g. Discovered: 12/50.
        discoveredText.Text = "Discovered: " + discCount + "/" + Epitaphs.Instance.Epitaph.Count;

        UpdateDisplay();
        UpdateButtons();
        popup.SetActive(false);

        zomb1.gameObject.SetActive(false);
        zomb2.gameObject.SetActive(false);
        zomb3.gameObject.SetActive(false);
        zomb4.gameObject.SetActive(false);
    }

    public void UpdateDisplay()
    {
        // Slots past the end of the epitaph list are hidden, e.g. with 50 epitaphs, the page at
        // index 42 shows only slots 0 to 7, labeled 43 to 50.
        for (int x = 0; x < 21; ++x)
        {
            if (x + index >= Epitaphs.Instance.Epitaph.Count)
            {
                tombstoneButtons[x].gameObject.SetActive(false);
            }
            else
            {
                tombstoneButtons[x].gameObject.SetActive(true);
                // Undiscovered epitaphs still show their number but cannot be clicked.
                tombstoneButtons[x].controlIsEnabled = Stats.Tombstones[index + x];
                tombstoneButtons[x].Text = (x + index + 1) + "";
            }
        }
    }

    public void NextPage()
    {
        index += 21;
        UpdateDisplay();
        UpdateButtons();
    }

    public void PrevPage()
    {
        index -= 21;
        UpdateDisplay();
        UpdateButtons();
    }

    public void UpdateButtons()
    {
        // Next is disabled when the next page's start, index + 21, exceeds the epitaph count, e.g.
        // with 50 epitaphs at index 42: 63 > 50.
        if (index + 21 > Epitaphs.Instance.Epitaph.Count)
        {
            nextButton.controlIsEnabled = false;
            // Disabled paging buttons get a grey label; enabled ones go back to white.
            nextButton.GetComponentInChildren<SpriteText>().Color = new Color(0.56862745098f, 0.56862745098f, 0.56862745098f);
        }
        else
        {
            nextButton.controlIsEnabled = true;
            nextButton.GetComponentInChildren<SpriteText>().Color = Color.white;
        }

        // Prev is disabled on the first page, where index is 0.
        if (index - 21 < 0)
        {
            prevButton.controlIsEnabled = false;
            prevButton.GetComponentInChildren<SpriteText>().Color = new Color(0.56862745098f, 0.56862745098f, 0.56862745098f);
        }
        else
        {
            prevButton.controlIsEnabled = true;
            prevButton.GetComponentInChildren<SpriteText>().Color = Color.white;
        }
    }

    public void TombBack()
    {
        // For epitaphs 0 to 3, the first back press reveals the matching zombie and keeps the
        // popup open, and the next press closes everything and resets bZombie. Other epitaphs
        // close on the first press.
        if (epitaphIndex < 4 && !bZombie)
        {
            switch (epitaphIndex)
            {
                case 0:
                    zomb1.gameObject.SetActive(true);
                    break;
                case 1:
                    zomb2.gameObject.SetActive(true);
                    break;
                case 2:
                    zomb3.gameObject.SetActive(true);
                    break;
                case 3:
                    zomb4.gameObject.SetActive(true);
                    break;
            }
            bZombie = true;
        }
        else
        {
            popup.SetActive(false);
            bZombie = false;
            zomb1.gameObject.SetActive(false);
            zomb2.gameObject.SetActive(false);
            zomb3.gameObject.SetActive(false);
            zomb4.gameObject.SetActive(false);
        }
    }

    public void Button0()
    {
        OpenMessage(0);
    }

    public void Button1()
    {
        OpenMessage(1);
    }

    public void Button2()
    {
        OpenMessage(2);
    }

    public void Button3()
    {
        OpenMessage(3);
    }

    public void Button4()
    {
        OpenMessage(4);
    }

    public void Button5()
    {
        OpenMessage(5);
    }

    public void Button6()
    {
        OpenMessage(6);
    }

    public void Button7()
    {
        OpenMessage(7);
    }

    public void Button8()
    {
        OpenMessage(8);
    }

    public void Button9()
    {
        OpenMessage(9);
    }

    public void Button10()
    {
        OpenMessage(10);
    }

    public void Button11()
    {
        OpenMessage(11);
    }

    public void Button12()
    {
        OpenMessage(12);
    }

    public void Button13()
    {
        OpenMessage(13);
    }

    public void Button14()
    {
        OpenMessage(14);
    }

    public void Button15()
    {
        OpenMessage(15);
    }

    public void Button16()
    {
        OpenMessage(16);
    }

    public void Button17()
    {
        OpenMessage(17);
    }

    public void Button18()
    {
        OpenMessage(18);
    }

    public void Button19()
    {
        OpenMessage(19);
    }

    public void Button20()
    {
        OpenMessage(20);
    }

    public void OpenMessage(int id)
    {
        // Slot number plus page offset, e.g. Button3 on the page at index 21 opens epitaph 24.
        epitaphIndex = index + id;

        popup.SetActive(true);
        popupText.Text = Epitaphs.Instance.Epitaph[epitaphIndex];
    }

    public void Done()
    {
        GameManager.tombstonePanel.SetActive(false);
        // Outside the Title scene, the pause menu is shown again as the panel closes.
        if (Application.loadedLevelName != "Title")
        {
            GameManager.pauseMenu.SetActive(true);
        }
    }
}
