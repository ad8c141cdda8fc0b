/*
 * Serializable holder for a player's ID, name, score text and an enumerator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DummyPlayerData {
    public int ID;
    public string Name;
    public string Score;
    public IEnumerator methods;
     
}
