/*
 * Ties the three ration radio buttons to Stats.Rations. Start ticks the button for the current
 * ration size, and each press forwards to the matching Stats setter.
 */
using UnityEngine;

    public class RationButtons : MonoBehaviour
    {
        public UIRadioBtn small;
        public UIRadioBtn medium;
        public UIRadioBtn large;

        /// <summary>
        /// Clears the button references when the component is destroyed.
        /// </summary>
        private void OnDestroy ()
        {
            small = null;
            medium = null;
            large = null;
        }

        private void Start()
        {
            // A ration value outside these three ticks nothing. The selection is set only once, on
            // Start.
            switch (Stats.Rations)
            {
                case eRation.Small:
                    small.Value = true;
                    break;
                case eRation.Medium:
                    medium.Value = true;
                    break;
                case eRation.Large:
                    large.Value = true;
                    break;
            }
        }

        public void SetRationSmall()
        {
            Stats.SetRationSmall();
        }

        public void SetRationMedium()
        {
            Stats.SetRationMedium();
        }

        public void SetRationLarge()
        {
            Stats.SetRationLarge();
        }
    }
