using UnityEngine;

public class DummyPrefab : MonoBehaviour, iCopyable
{ 
    /// <summary>
    /// Returns a new instance of this component via Instantiate.
    /// </summary>
    public iCopyable Copy()
    {
        return Instantiate(this);
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
