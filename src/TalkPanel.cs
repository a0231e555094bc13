/*
 * Shows one line of dialogue each time the panel is enabled, drawn from a fixed pool of survivor
 * remarks. Awake fills the lore list once. Each OnEnable then rolls whether anyone is met, checks
 * a one-time skin unlock tied to one landmark, and otherwise writes a random lore entry into
 * talkText. Any encounter also bumps the Talk skull counter through SkullInfo; the no-one outcome
 * leaves counters alone. The unlock reads and writes Stats, so its outcome depends on shared game
 * state rather than on this panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TalkPanel : MonoBehaviour
{
    /// <summary>
    /// Pool of remarks drawn from on each encounter. PopulateLore only appends, so any entries
    /// already in the list when Awake runs stay in the pool alongside the built-in ones.
    /// </summary>
    public List<string> lore;
    /// <summary>
    /// Label that receives the chosen line. OnEnable writes to it every time, so it must be
    /// assigned before the panel is first enabled.
    /// </summary>
    public SpriteText talkText;

    /// <summary>
    /// Drops the reference to the label when the component is destroyed; nothing else in this class
    /// clears it.
    /// </summary>
    private void OnDestroy()
    {
        this.talkText = null;
    }

    /// <summary>
    /// Runs once per component lifetime, so the pool is filled a single time even though the panel
    /// may be enabled many times. A second call to PopulateLore would append another copy of every
    /// entry and skew nothing but the list size.
    /// </summary>
    private void Awake()
    {
        this.PopulateLore();
    }

    /// <summary>
    /// Picks the text for this visit. Each enable is a fresh roll, so toggling the panel off and on
    /// can give a different speaker or no one at all.
    /// </summary>
    private void OnEnable()
    {
        // Range(0f, 10f) returns a float from 0 to 10, and anything above 1 counts as meeting
        // someone, so roughly nine enables in ten produce a speaker. For example, 0.7 shows the
        // empty message and 4.2 goes on to the speaker branch.
        float random_chance = UnityEngine.Random.Range(0f, 10f);
        if (random_chance > 1f)
        {
            // The special line wins over lore only while skin slot 10 is still locked and the
            // player stands on the landmark with that exact name. Once the skin is unlocked, the
            // same spot falls back to ordinary lore.
            if ((!Stats.skinUnlocks[10]) && GPS.Instance.TouchingLandmark().Name == "The Remote Shack")
            {
                this.talkText.Text = "Hail to the King, baby.";
                // Unlocking here flips the flag tested above, so this line appears at most once
                // while that flag stays set.
                Stats.UnlockSkin(eSkin.TheKing);
            }
            else
            {
                // The integer Range excludes its maximum, so the index runs from 0 to Count - 1,
                // for example 0 to 37 when only the 38 built-in lines are present. Awake has
                // already filled the list, so it is not empty here.
                this.talkText.Text = this.lore[UnityEngine.Random.Range(0, this.lore.Count)];
            }
            // The Talk counter advances for both the unlock line and a lore line, but not for the
            // no-one outcome below.
            SkullInfo.Instance.Increment(eSkull.Talk, true);
        }
        else
        {
            this.talkText.Text = "You encounter no one.";
        }
    }

    /// <summary>
    /// Appends the fixed lore lines in order. OnEnable picks uniformly by index, so order does not
    /// matter and each added line simply becomes one more equally likely pick.
    /// </summary>
    public void PopulateLore()
    {
        // The first group of lines gives practical advice on fuel, spare parts, night travel,
        // medkits, mercenaries and trading.
        this.lore.Add("You won't be able to go anywhere without fuel or car parts. It's best to try and look for someone to trade with until you get what you need if you find yourself stranded. I always carry extra cause my shit keeps breaking down and catching on fire.");
        this.lore.Add("Zombies seem to get more active at night. We usually sleep for about 6 hours at night to make sure we don't get attacked on the road. Driving around makes a lot of noise and attracts their attention.");
        this.lore.Add("As long as you have med kits, you should be able to survive most sickness. You will use them up quickly so keep a keen eye on your supplies. Everyone has pretty much looted all the pharmacies so they aren't easy to come by.");
        this.lore.Add("Better take extra medical supplies. Trade 'em to survivors for rations. It's well worth hiring mercenaries at major cities. Expect to pay them! They're sharp traders, not easily cheated.");
        this.lore.Add("Did you hear the radio broadcast today? --They says some folk start for Safe Haven without carrying spare parts, not even an extra battery. Must think they grow on trees! Hope they're lucky enough to find an abandoned car.");
        this.lore.Add("Some folks seem to think that twelve fuel cans are enough to get them to Safe Haven! Two cans will barely keep you moving for half a day, and if one of them breaks or gets stolen, you won't be going anywhere. I wouldn't go anywhere with less than twenty cans.");
        this.lore.Add("I used to question the usefulness of having extra mufflers on hand. But without a muffler, the noise seems to immediately attract large hordes in your direction. You may not think that would be a problem in a car --till you have to stop and piss.");
        this.lore.Add("If you run out of fuel or car parts, don't fret. You can probably spend a few hours trying to trade with others as they pass by.");
        this.lore.Add("Did you know that if you stop to rest, you can usually overcome any sickness. Resting in a city usually makes you heal up a little faster.");
        this.lore.Add("Be careful you don't push your car too hard! Keep moving but at a fair pace. Can't keep driving too fast or you'll end up with a broken down car. Without a car, you are as good as dead.");
        // From here the lines lean toward world-building and personal stories, mixed with further
        // hints about incapacitation, infection, town jobs, pace and rations.
        this.lore.Add("Have you ever noticed that there aren't any children zombies? I reckon the infection just kills them. Probably means their meat is still good to eat too.");
        this.lore.Add("We can't afford mercenaries. We're making our car into a tank. We'll cover up the windows, shoot from the roof and drive through the mass. Hope we can make it while the hoard is calm enough!");
        this.lore.Add("My father is very sick and we are resting here until he gets better. We have been pushing too hard and our health has suffered. When my father is able to travel again, we will go at a slower pace.");
        this.lore.Add("My family couldn't scavenge enough food when we left. We have been eating very small rations since the east coast. Because of that our health is poor. My sister has mountain fever, so we're stopped here for a while. ");
        this.lore.Add("Getting bit isn't the end for you. Some folk out there will kill anyone that's been scratched by one of them old zed heads.");
        this.lore.Add("Once someone in your party becomes incapacitated, they aren't dead yet. You can use a medkit to bring em back from the brink of death.");
        this.lore.Add("If one of your people becomes incapacitated, they will require extra food to keep them alive. We had to put my Pa down a few days back on account of we didn't have the food to get by with him in tow.");
        this.lore.Add("Once you are infected, there ain't no cure. Your body wastes away. You can fight it, go chasing after those rumors of cures in the west -- But I for one don't think it's worth the risk to the rest of my family. They know to put me down if I get bit.");
        this.lore.Add("Once an infected person becomes incapacited, it's only a matter of time before they turn. Normally, you would just shoot em or leave em behind. But I hear there are some nutjobs in Safe Haven that pay out the ear for half dead infected.");
        this.lore.Add("Amanda's real anxious to take a hot shower again.");
        this.lore.Add("We've had enough! Pesky flies all day and mosquitoes all night! It's either the baking sun or oceans of the dead--and sometimes both. I'm always worry'n over roamers sneaking up me me when I take a piss--haven't seen any in a while, but still a worry.");
        this.lore.Add("There are lots of terms for the walking dead out there. Roamers, Biters, Deads, Greens, Shamblers, Zeds, Zs, Wiskey Deltas, them, those things, Rots, the unclean, Zack, ghouls, dead heads, the living impaired and my personal favorite; those fuckers.");
        this.lore.Add("The Brotherhood are the mortal enemies of the Military. I would not hesitate to kill any of the Brotherhood I met. But I have never killed a government man. All I ask from the military is to leave me alone, and to leave my family alone.");
        this.lore.Add("Be warned, stranger. Don't dig a water hole! Drink only river water. Salty as the river is--it's better than an infection. We buried my husband last week. Could use some help with this grave for my kids, if you can spare the time.");
        this.lore.Add("No butter or cheese or ice cream since electricity went out! Bless me, I don't think I can do without the comforts of the modern age for much longer.");
        this.lore.Add("When the infection first hit, everyone was in a panic, looting and killing each other. Now they roam the roads, chasing vague rumors and hopeless dreams. The roads are blocked with those who failed before them.");
        this.lore.Add("My family got nuked by the government back when the outbreak first started. I know they say there was no hope for them but I can't imagine holding out for that long only to be killed by the people sworn to protect you.");
        this.lore.Add("I don't know who is issuing these commands to let the nukes loose. Probably some fat cat safe in a bunker somewhere, while we run from safe zone to safe zone, dealing with the nuclear fallout. At least they have the courtesy to warn us.");
        this.lore.Add("One child was eaten by my husband when we had just started off for Safe Haven. Now I travel alone with my five children. The eldest, Caleb, is eleven. I fear he'll be the man of the family before he hits puberty.");
        this.lore.Add("A great way to earn supplies is to look at the jobs board in towns. But be careful of those suicide missions. They don't call em that for nothing.");
        this.lore.Add("I don't know how we keep breaking our legs in this damn car. Does that happen to you?");
        this.lore.Add("I kept telling my boy not to stick his elbow out the window. Well, he learned his lesson when we had to put down his buddy for doing the same thing. She got bit by a roamer.");
        this.lore.Add("Don't forget to set your pace and rations to a reasonable amount. Don't push yourself too hard stranger.");
        this.lore.Add("I don't know what's up with the animals. I never find them when I go hunting but sometimes I think I see dogs or something in the distance... behaving oddly.");
        this.lore.Add("I'm not sure what caused all this. If it were a virus... how did it spead so fast and why are we immune? Are we... immune?");
        this.lore.Add("I've seen this plague spread through bites... but what about all those empty graves out there? I don't think they were bit. Just what are we dealing with here?");
        this.lore.Add("I ran into this giant zombified bear thing. I kept shooting at it but I could only slow it down. It wouldn't die. I was luckly to get out of there alive.");
        this.lore.Add("These controls suck!");
    }
}
