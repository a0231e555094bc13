/*
 * Scene-wide table of per-species tuning, looked up by eFishType through a static instance set in
 * Awake. GetFish searches linearly and returns the first match; for a missing species it logs an
 * error and returns null, which callers such as Fish dereference directly.
 */
using System;
using UnityEngine;

public class FishInfo : MonoBehaviour
{
    #region Private Members
    private static FishInfo _inst;
    #endregion

    #region Public Members
    public FInfo[] fishList;

    public static FishInfo Inst
    {
        get { return _inst; }
    }
    #endregion

    #region Public Methods
    public void Awake()
    {
        _inst = this;
    }

    public static FInfo GetFish(eFishType fishType)
    {
        foreach (FInfo fish in _inst.fishList)
        {
            if (fishType == fish.fishType)
            {
                return fish;
            }
        }

        Debug.LogError("Could not find the fish!");
        return null;
    }
    #endregion

    [Serializable]
    public class FInfo
    {
        #region Public Members
        public string name;

        public eFishType fishType;

        public int size;

        /// <summary>
        /// A speed of 0 makes a species stationary and unscareable in Fish.Init.
        /// </summary>
        public float moveSpeed = 30f;

        public float shrinkSpeed = 2f;

        public bool bBottomFeeder;

        public float timerTime = 1.0f;

        public float pullStrength = 75;
        #endregion
    }
}
