/*
 * Plain data holders for a point of interest: an ID, its text and two string lists that the
 * constructor creates empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class POIHeader {
    public string requirements;
}

public class POI {
    public string ID;
    public string text;
    public List<string> choice;
    public List<string> choiceEvent;

    public POI() {
        choice = new List<string>();
        choiceEvent = new List<string>();
    }
}
