/*
 * Shows a help text panel for whichever journal button is pressed. Awake binds each button to a
 * handler named by its index and builds the page list, so button i calls Button(i), which brings
 * in the info panel and shows page i's text. The button array order, the page order and the
 * ButtonN methods must therefore stay aligned.
 */
using System.Collections.Generic;
using UnityEngine;

public class Journal : MonoBehaviour
{
    public BetterPanelManager panelManager;
    public GameObject infoPanel;
    public SpriteText infoText;
    public UIButton[] buttons;
    public List<JournalPage> resourcesPage;

    void Awake()
    {
        // The UI button calls its handler by name through scriptWithMethodToInvoke and
        // methodToInvoke, so index 0 invokes Button0 and index 3 invokes Button3; eight such
        // methods are defined below.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].scriptWithMethodToInvoke = this;
            buttons[i].methodToInvoke = "Button" + i;
        }

        // Rebuilt on every Awake, replacing any list assigned in the Inspector.
        resourcesPage = new List<JournalPage>();

        // Insertion order decides which button shows which text: index 0 is fuel and index 6 is
        // scrap.
        resourcesPage.Add(new JournalPage("Fuel", "You can travel for 4 hours on a tank of gas.\n\nI find that you want to have at least 8 tanks with you at any given time so you can make it to your next destination.\n\nAnd even then, these suckers seem to get lost or stolen all the time."));
        resourcesPage.Add(new JournalPage("Food", "Scavenging is the easiest way to get food; other than all the zombies.\n\nDepending on the number of people in your group and how you ration your food, you will burn through your food at a rate of 1-3 oz per person, per hour. That means you would be eating an average of 240 oz a day in a group of five."));
        resourcesPage.Add(new JournalPage("Medkits", "Sometimes you just need a good old fashioned medkit. They always seem to perk someone up when they are feeling down I've seen a guy with a broken arm say he felt at least 30% better after I patched him up with one of these bad boys.\n\nAlways a good idea to have a handful of these around for emergencies."));
        resourcesPage.Add(new JournalPage("Ammo", "The world has gone to shit! It's a great thing that America loves its guns because I can't ever seem to kill enough of these zombie bastards.\n\nYou would be suprised how quickly you burn through them. I've easily gone through a few dozen rounds just scavenging for food. And if you ever find yourself surrounded, you'd better be packing."));
        resourcesPage.Add(new JournalPage("Money", "Although most traders on the road don't find much value in paper money, there are still little pockets of civilization who cling to the old ways. I'd keep a few hundred on me at any time so I can buy what I need when times get rough. But those merchants really have a funny sense of value for the end times.\n\nYou should be able to find money while scavenging."));
        resourcesPage.Add(new JournalPage("Car Parts", "It's always good to have some spare car parts on you. You don't want to break down in the middle of nowhere and stand around waiting for someone who wants to trade whatever you got for what you need.\n\nI always carry a few extra batteries, tires and mufflers on me. Don't leave home without em!"));
        resourcesPage.Add(new JournalPage("Scrap", "You will need to scavenge for scrap if your car breaks down. You can make some general repairs to your vehicle with all the scrap lying around. The more you have the better chance it will stick.\n\nI usually just get repairs at the auto shops myself. It's pricey but I'm no good with my hands."));
    }

    public void Button0()
    {
        Button(0);
    }

    public void Button1()
    {
        Button(1);
    }

    public void Button2()
    {
        Button(2);
    }

    public void Button3()
    {
        Button(3);
    }

    public void Button4()
    {
        Button(4);
    }

    public void Button5()
    {
        Button(5);
    }

    public void Button6()
    {
        Button(6);
    }

    public void Button7()
    {
        Button(7);
    }

    /// <summary>
    /// Shared handler: id is the button index and is used directly as an index into resourcesPage,
    /// so it must be below the page count.
    /// </summary>
    public void Button(int id)
    {
        panelManager.BringIn(infoPanel);
        infoText.Text = resourcesPage[id].text;
    }
}

/// <summary>
/// Pairs a button caption with its body text; Journal reads only the text.
/// </summary>
public class JournalPage
{
    public string buttonTitle;
    public string text;

    public JournalPage(string inButtonTitle, string inText)
    {
           buttonTitle = inButtonTitle;
           text = inText;
    }
}
