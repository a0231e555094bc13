/*
 * Marks an object as the lure and links it to its FishingController.
 */
using UnityEngine;

public class Lure : MonoBehaviour
{
    #region Public Members
    public FishingController fc;
    #endregion
}
