/*
 * Holds the endless-mode modifier list and stores which modifiers are on as one comma-terminated
 * string under the "Modifiers" key. Awake publishes the instance through Instance, so other
 * scripts can use it only after this component has woken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Modifier
{
    #region Public Members
    public string name;
    public string description;
    public float scoreMod;
    public bool bOn = false;
    public int requiredBounties;
    #endregion
}

public class EndlessModifiers : MonoBehaviour
{
    #region Private Members
    private static EndlessModifiers _instance;
    #endregion

    #region Public Members
    public Modifier[] List;

    public static EndlessModifiers Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    #region Public Methods
    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// FindModifier returns null for a name not in List, so an unknown name throws here.
    /// </summary>
    public bool CheckModifierOn(string name)
    {
        return FindModifier(name).bOn;
    }

    public Modifier FindModifier(string name)
    {
        // Linear search; if names repeat, the first match wins.
        foreach (Modifier mod in List)
        {
            if (mod.name == name)
            {
                return mod;
            }
        }

        return null;
    }

    public void Save( bool flush = true )
    {
        string s = string.Empty;

        foreach (Modifier mod in List)
        {
            if (mod.bOn == true)
            {
                // Every name ends with a comma, so "A" and "C" both on gives "A,C,", the form Load
                // expects.
                s = s + mod.name + ",";
            }
        }

        Stats.SerializeString("Modifiers", ref s, true);

        if ( flush )
        {
            WelmeRa.SaveSystem.Flush();
        }
    }

    public void Load()
    {
        string s = string.Empty;
        Stats.SerializeString("Modifiers", ref s, false);

        if (string.IsNullOrEmpty(s) == false)
        {
            int index;
            // Enables each comma-terminated name. A name without a trailing comma is ignored, and
            // an unknown name is skipped. Modifiers not listed keep their current state, so this does
            // not turn any off.
            while (s.Contains(","))
            {
                index = s.IndexOf(",");
                Modifier mod = FindModifier(s.Substring(0, index));
                if (mod != null)
                {
                    mod.bOn = true;
                }
                s = s.Substring(index + 1, s.Length - index - 1);
            }
        }
    }

    public void Reset()
    {
        for (int i = 0; i < List.Length; ++i)
        {
            List[i].bOn = false;
        }

        // Saves the all-off state but leaves flushing to the caller.
        Save( false );
    }
    #endregion
}
