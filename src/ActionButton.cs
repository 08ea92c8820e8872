using UnityEngine;

public class ActionButton : MonoBehaviour {
    public GameObject triggetObj; // call actionmessage on this object when clicked on
    public string actionMessage; // message to be broadcast when clicked on

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown() {
        if (triggetObj != null && actionMessage != null) {
            // Calls the named method on every component of triggetObj. By default Unity logs an
            // error if none of them has it.
            triggetObj.SendMessage(actionMessage);
        }
    }
}
