using UnityEngine;

public class InfoMenuHide : MonoBehaviour {

	public GameObject menuWindow;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.activeInHierarchy) {
			// Escape hides this panel and shows the menu window again.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				menuWindow.SetActive (true);
				gameObject.SetActive (false);
			}
		}
	}
}
