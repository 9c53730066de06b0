/*
 * Captures PNG screenshots from a camera at a fixed preset or custom resolution, and changes game
 * speed from the keyboard. Each LateUpdate first turns the Resolution preset into resWidth and
 * resHeight. Then S renders the camera offscreen at that size and writes a numbered file, while R
 * steps the file counter back. The object survives scene loads and looks up the MainCamera-tagged
 * camera again after each one.
 */
using UnityEngine;

public class HiResScreenshot : MonoBehaviour {
	public enum Device {
		_480x800,
		_800x480,
		_720x1280,
		_1280x720,
		_1080x1920,
		_1920x1080,
		_1600x2560,
		_2560x1600,
		IPhone4_Portrait,
		IPhone5_Portrait,
		IPhone6_Portrait,
		IPhone6_Plus_Portrait,
		IPad_Portrait,
		Custom
	}

	// Resolution your going to caputre
	public Device Resolution;
	public int resWidth;
	public int resHeight;
	public Camera camera;

	private int timescale = 1;
    private int numberOfScreenshot = 2;

	// Use this for initialization
	void Start () {
       

        // Keeping this object across scene loads is why OnLevelWasLoaded has to fetch the camera
        // again.
        DontDestroyOnLoad(gameObject);
        // Writes 5000 to the MyCoins preference on every start, replacing any saved value.
        PlayerPrefs.SetInt("MyCoins", 5000);
	}
	
	void LateUpdate () {
		// Runs every frame, so a preset changed in the Inspector applies to the next capture.
		DecideWhatResolutionWeUse();

        if (Input.GetKeyDown(KeyCode.S))
        {  
            TakeScreenshoot();

        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            // Stepping back makes the next capture reuse the previous number: from the start value
            // 2, one R press and then S writes 1.png.
            numberOfScreenshot--;
            Debug.Log( numberOfScreenshot);
        }

        // Set only on a press, from an integer, so speed moves in whole steps: "=" gives 2, 3...,
        // and "-" stops at 0, which pauses.
        if (Input.GetKeyDown("="))
        {
            timescale++;
			Debug.Log ("Time Scale is: "+timescale.ToString());
			Time.timeScale = timescale;
        }

		if (Input.GetKeyDown("-") && timescale > 0)
        {
			timescale--;
			Debug.Log ("Time Scale is: "+timescale.ToString());
			Time.timeScale = timescale;
        }
	}

	private void DecideWhatResolutionWeUse()
	{
		// Custom has no case, so resWidth and resHeight keep the values last set by the Inspector
		// or by an earlier preset.
		switch (Resolution){
			case (Device._480x800):
				resWidth = 480;
				resHeight = 800;
				break;
			case (Device._800x480):
				resWidth = 800;
				resHeight = 480;
				break;
			case (Device._1280x720):
				resWidth = 1280;
				resHeight = 720;
				break;
			case (Device._720x1280):
				resWidth = 720;
				resHeight = 1280;
				break;
			case (Device._1080x1920):
				resWidth = 1080;
				resHeight = 1920;
				break;
			case (Device._1920x1080):
				resWidth = 1920;
				resHeight = 1080;
				break;
			case (Device._1600x2560):
				resWidth = 1600;
				resHeight = 2560;
				break;
			case (Device._2560x1600):
				resWidth = 2560;
				resHeight = 1600;
				break;
			case (Device.IPhone4_Portrait):
				resWidth = 640;
				resHeight = 960;
				break;
			case (Device.IPhone5_Portrait):
				resWidth = 640;
				resHeight = 1136;
				break;
			case (Device.IPhone6_Portrait):
				resWidth = 750;
				resHeight = 1334;
				break;
			case (Device.IPhone6_Plus_Portrait):
				resWidth = 1242;
				resHeight = 2208;
				break;
			case (Device.IPad_Portrait):
				resWidth = 768;
				resHeight = 1024;
				break;
		}
	}
	
	private void TakeScreenshoot()
	{
		// The 24 is the depth buffer bit count, so depth testing works in the offscreen render.
		RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
		camera.targetTexture = rt;
		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
		camera.Render();
		// ReadPixels copies from RenderTexture.active, so rt must be made active after Render and
		// before the read.
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		// A null target sends the camera back to drawing on the screen.
		camera.targetTexture = null;
		RenderTexture.active = null; // added to avoid errors
		Destroy(rt);
		byte[] bytes = screenShot.EncodeToPNG();
		Destroy(screenShot);
        
		// The file is named from the counter before it is incremented, so the first capture is
		// 2.png and the next is 3.png. The relative path resolves against the process working
		// directory.
		string filename = numberOfScreenshot.ToString() + ".png";
       numberOfScreenshot++;
		System.IO.File.WriteAllBytes(filename, bytes);
		Debug.Log("Screenshot " + filename);
	}

    void OnLevelWasLoaded(int number)
    {

        
        // The null-conditional leaves camera null when no object carries the tag, which the check
        // below reports.
        camera = GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
      
		Debug.Log (camera);

        if (camera == null)
        {
            Debug.LogError("Please Tag your camera with MainCamera tag");
        }
    }

}
