/*
 * Sets the camp scene's animations whenever the menu is enabled. A coroutine waits one frame,
 * picks the campfire animation from the season and location, then plays each party sprite's
 * animation based on its member's condition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

    public class PartyMenu : MonoBehaviour
    {
        public PackedSprite mainPlayer;
        public PackedSprite[] campPartyMembers;
        
        public PackedSprite campfire;

        private void OnEnable()
        {
            StartCoroutine(UpdateCampfire());
        }

        private IEnumerator UpdateCampfire()
        {
            // Waits one frame, so the animations are set after the enabling frame rather than
            // during it.
            yield return null;
            // If there is no campfire, none of the sprites below are updated either.
            if (campfire != null)
            {
                // Halloween is checked first, so the city fire never plays while it is set.
                if (Stats.Halloween)
                {
                    campfire.PlayAnim("Halloween");
                }
                else if (GameManager.AtCity)
                {
                    campfire.PlayAnim("City");
                }
                else
                {
                    campfire.PlayAnim("Road");
                }

                mainPlayer.PlayAnim(0);
                // campPartyMembers[i] shows Stats.players[i + 1], because slot 0 is the main
                // player handled above. A null member leaves its sprite unchanged.
                for (int i = 0; i < campPartyMembers.Length; i++)
                {
                    if (Stats.players[i + 1] != null)
                    {
                        if (Stats.players[i + 1].condition == eCondition.Dead)
                        {
                            campPartyMembers[i].PlayAnim("Dead");
                        }
                        else if (Stats.players[i + 1].condition == eCondition.PassedOut)
                        {
                            campPartyMembers[i].PlayAnim("Incap");
                        }
                        else
                        {
                            campPartyMembers[i].PlayAnim("Healthy");
                        }
                    }
                }
            }
        }
    }
