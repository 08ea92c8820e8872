/*
 * Copies this object's TextMesh text and font size down to every TextMesh in its child hierarchy,
 * each frame when autoSync is on, or on demand through SyncText().
 */
using UnityEngine;

public class TextMeshPropagateText : MonoBehaviour {
    private TextMesh qacTextMesh;

    public bool autoSync = true;

	// Use this for initialization
	void Start () {
        qacTextMesh = GetComponent<TextMesh>();
        SyncText(qacTextMesh);
	}

    void OnDrawGizmosSelected(){
        SyncText(qacTextMesh);
    }

	// Update is called once per frame
	void Update () {
        if (autoSync) {
            SyncText();
        }
	}

    // manually call a sync
    public void SyncText() {
        SyncText(qacTextMesh);
    }
    
    // recursively sync the children text
    private void SyncText(TextMesh textMesh) {
        if (textMesh != null) {
            // Recursion descends only through children that have a TextMesh; a child without one
            // ends the walk along that branch.
            foreach (Transform child in textMesh.transform) {
                TextMesh childText = child.GetComponent<TextMesh>();
                if (childText != null) {
                    childText.text = textMesh.text;
                    childText.fontSize = textMesh.fontSize;
                    SyncText(childText);
                }
            }
        }
    }
}
