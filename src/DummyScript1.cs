/*
 * Two helpers for DummyPlayerData: a coroutine that logs a record's ID, name and score before
 * yielding once, and SetData, which copies a name and score into a new record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DummyScript1 : MonoBehaviour {
    
    IEnumerator PrintData(DummyPlayerData data)
    {
        Debug.Log("id" + data.ID);
        Debug.LogError("Name" + data.Name);
        Debug.LogError("Score" + data.Score);
        yield return null;
    }
         
    void SetData(int id, string name, string score, Action<DummyPlayerData> _method)
    {
        DummyPlayerData _dummyData = new DummyPlayerData();
        
        _dummyData.Name = name; 
        _dummyData.Score = score;
      
    }

    // Use this for initialization
    void Start () {
    }
   
    // Update is called once per frame
    void Update () {
		
	}
}
