/*
 * Holds the scene's array of CombatTech entries behind a static instance set in Awake, and
 * converts which entries are switched on (bOn) to and from a list of names each followed by a
 * comma. GetSaveString writes that list and ParseCombatTechs reads it back, while Reset clears
 * every flag and then saves through Stats.
 */
using System;
using System.Collections.Generic;

public class CombatTraining : UnityEngine.MonoBehaviour
{
    public static CombatTraining Instance { get { return _instance; } }
    public CombatTech[] List;
    static CombatTraining _instance;

    void Awake()
    {
        _instance = this;
    }
    
    /// <summary>
    /// Linear search by name where the first match wins, giving null when no entry has that name.
    /// </summary>
    public CombatTech FindCombatTech(string name)
    {
        foreach (var item in List)
        {
            if (item.name == name)
                return item;
        }
        return null;
    }

    public bool CheckCombatTechOn(string name)
    {
        foreach (var item in List)
        {
            if (item.name == name)
                return item.bOn;
        }
        return false;
    }

    /// <summary>
    /// Picks any entry, whether on or off; the integer Range excludes List.Length, so the index
    /// stays in bounds.
    /// </summary>
    public CombatTech GetRandom()
    {
        return List[UnityEngine.Random.Range(0, List.Length)];
    }

    public string GetSaveString()
    {
        string saveString = string.Empty;
        foreach (var item in List)
        {
            if (item.bOn)
                saveString += item.name + ",";
        }
        return saveString;
    }

    public void ParseCombatTechs(string combatTechniques)
    {
        // Each name must end with a comma, as GetSaveString writes them; for "A,B," the loop sets
        // A, then B, and stops once the remaining text is empty, while text after the last comma
        // is ignored.
        while (!string.IsNullOrEmpty(combatTechniques) && combatTechniques.Contains(","))
        {
            int index = combatTechniques.IndexOf(",");
            string name = combatTechniques.Substring(0, index);
            FindCombatTech(name).bOn = true;
            combatTechniques = combatTechniques.Substring(index + 1,
                combatTechniques.Length - (index + 1));
        }
    }

    /// <summary>
    /// Clears every flag first, so the save that follows stores no techniques as on.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < List.Length; ++i)
            List[i].bOn = false;
        Stats.Save(false, true);
    }
}
