/*
 * Keeps the three pace radio buttons in step with Stats.Pace. On Start it ticks the button for the
 * current pace, each press forwards to the matching Stats setter, and every enable rewrites the
 * info text with the speed Stats reports for each pace.
 */
using UnityEngine;
using WelmeRa;

    public class PaceButtons : MonoBehaviour
    {
        public UIRadioBtn slow;
        public UIRadioBtn normal;
        public UIRadioBtn fast;
        public SpriteText infoText;

        private void Start()
        {
            // A pace outside these three ticks nothing. Start runs once, so later changes to
            // Stats.Pace made elsewhere do not move the selection.
            switch (Stats.Pace)
            {
                case ePace.Slow:
                    slow.Value = true;
                    break;
                case ePace.Normal:
                    normal.Value = true;
                    break;
                case ePace.Fast:
                    fast.Value = true;
                    break;
            }
        }

        public void SetPaceSlow()
        {
            Stats.SetPaceSlow();
        }

        public void SetPaceNormal()
        {
            Stats.SetPaceNormal();
        }

        public void SetPaceFast()
        {
            Stats.SetPaceFast();
        }

        private void OnEnable()
        {
            // Rebuilt on every enable, so the text shows the current values from GetPaceSpeed.
            infoText.text = ("The pace you travel will affect your car. Take it slow and steady at " + Stats.GetPaceSpeed(ePace.Slow) + " mph, move with a little urgency at " + Stats.GetPaceSpeed(ePace.Normal) + " mph, or push the car to its limits at " + Stats.GetPaceSpeed(ePace.Fast) + " mph.");
        }

    }
