/*
 * Runs a timed splash sequence. The image starts opaque and half-fades after 2.5 seconds, then a
 * loading panel shows for three seconds before the next button appears.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Hide_Splash : MonoBehaviour {

	public Image splash;
	public GameObject LoadingPanel; 
	public GameObject nextButton;

	// Use this for initialization
	void Start () {
		splash.canvasRenderer.SetAlpha(1.0f);

		StartCoroutine(Loading());
	}

	IEnumerator Loading()
	{
		yield return new WaitForSeconds (2.5f);
		splash.CrossFadeAlpha(0.5f, 0.5f, false);

		yield return new WaitForSeconds (0.5f);
		LoadingPanel.SetActive (true);

		yield return new WaitForSeconds (3.0f);
		LoadingPanel.SetActive (false);

		nextButton.SetActive (true);
	}

	public void StartGame()
	{
        AdsManager.instance.ShowEntranceAds();
		// Loads the scene at build index 1.
		Application.LoadLevel (1);
	}
}
