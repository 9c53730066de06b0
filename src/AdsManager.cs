/*
 * Loads interstitial ads from four SDKs (Google Mobile Ads, Audience Network, IronSource and
 * AppLovin) and, when asked, shows one from a fixed fallback chain. Start sets the static
 * instance, keeps this object alive across scene loads and begins the first load for every ad
 * slot. Each show method returns true only if its ad was ready; otherwise it starts a new load and
 * returns false, so the caller moves on to the next network. LateUpdate watches two marker
 * objects, which are found again after each non-Splash scene load, and runs the home or reload
 * chain when one becomes active, at most once per five seconds. Close callbacks throw the used ad
 * away and request a new one, so each slot is refilled after use.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using AudienceNetwork;
using UnityEngine.SceneManagement;

public class AdsManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so it is null until this component has started and afterwards refers to
	/// the most recently started instance.
	/// </summary>
	public static AdsManager instance;

	private GoogleMobileAds.Api.InterstitialAd adMob_Interstitial_1, adMob_Interstitial_2; // admob
	private AudienceNetwork.InterstitialAd facebook_Interstitial_1, facebook_Interstitial_2, facebook_Interstitial_3; // facebook
	/// <summary>
	/// LateUpdate deactivates a marker right after acting on it, and OnLevelFinishedLoading
	/// replaces both references after each scene load.
	/// </summary>
	public GameObject homeAdsTime, restartAdsTime; // when home and restart appear for first time show interstitial
	/// <summary>
	/// Time.time after which the next marker may trigger an ad. It starts at 0, so the first marker
	/// fires at once. Example: an ad shown at 12s sets this to 17s, and a marker activated at 15s
	/// stays active and fires on the first frame after 17s.
	/// </summary>
	private float nextAd;
	public bool isAdsTime;

	[Header("InterstitialIDs")]
	public string AdMobInterstitialID_1;
	public string AdMobInterstitialID_2;

	[Header("Facebook")]
	public string FacebookInterstitialID_1;
	public string FacebookInterstitialID_2;
	public string FacebookInterstitialID_3;

	[Header("IronSource")]
	public string IronSourceAppKey;

	bool areAdsShown = false;
	/// <summary>
	/// Set by the load callbacks and cleared when the ad is shown, because the show methods check
	/// readiness through these flags.
	/// </summary>
	bool isFacebookInterstitial_1_Loaded = false;
	bool isFacebookInterstitial_2_Loaded = false;
	bool isFacebookInterstitial_3_Loaded = false;


	/// <summary>
	/// The loads start here, before any chain runs, so ads have time to arrive before the first
	/// show request.
	/// </summary>
	void Start () {
		instance = this;
		DontDestroyOnLoad(gameObject);
		InitializeIronSource ();
		RequestAdmobInterstitial_1 ();
		RequestAdmobInterstitial_2 ();
		RequestFacebookInterstitial_1 ();
		RequestFacebookInterstitial_2 ();
		RequestFacebookInterstitial_3 ();
		InitializeAppLovin ();
	}

	void LateUpdate()
	{
		// Nothing happens in the Splash scene, where the marker references are not looked up.
		if (Application.loadedLevelName != "Splash") 
		{
			// When both markers are active, home wins this frame and the restart marker stays
			// active until the five-second gap has passed.
			if (homeAdsTime.activeInHierarchy && Time.time > nextAd) {
				ShowHomeAds ();
				nextAd = Time.time + 5f;
				homeAdsTime.SetActive (false);
			} else if (restartAdsTime.activeInHierarchy && Time.time > nextAd) {
				ShowReloadAds ();
				nextAd = Time.time + 5f;
				restartAdsTime.SetActive (false);
			}
		}
	}
	#region admob interstitial_1

	private void RequestAdmobInterstitial_1() // new ad request for insterstitial
	{
		// A new ad object replaces the field on every request, and the closed handler is attached
		// to that new object.
		adMob_Interstitial_1 = new GoogleMobileAds.Api.InterstitialAd (AdMobInterstitialID_1); // new admob id

		AdRequest request = new AdRequest.Builder ().Build (); // admob request

		adMob_Interstitial_1.LoadAd (request); // load admob ad
		adMob_Interstitial_1.OnAdClosed += AdMob_Insterstitial_1_OnAdClosed; // when admob ad closed.

	}

	/// <summary>
	/// If nothing is loaded, the current object is destroyed and a new request is made, so a load
	/// still in progress is replaced.
	/// </summary>
	private bool ShowAdmobInterstitial_1()
	{
		if (adMob_Interstitial_1.IsLoaded ()) // when interstitial is loaded show it
		{
			adMob_Interstitial_1.Show ();
			return true;

		}
		DestroyAdmobInterstitial_1 ();
		RequestAdmobInterstitial_1 ();
		return false;
	}

	private void DestroyAdmobInterstitial_1 () // when ad closed destroy ad 
	{
		if (adMob_Interstitial_1 != null) {
			adMob_Interstitial_1.Destroy ();
		}
	}
	/// <summary>
	/// Refilling after close keeps this slot ready for the next show.
	/// </summary>
	private void AdMob_Insterstitial_1_OnAdClosed(object sender, EventArgs e)
	{
		DestroyAdmobInterstitial_1 ();
		RequestAdmobInterstitial_1 (); // and again new ad request

	}
	#endregion

	#region admob interstitial_2

	private void RequestAdmobInterstitial_2() // new ad request for insterstitial
	{
		adMob_Interstitial_2 = new GoogleMobileAds.Api.InterstitialAd (AdMobInterstitialID_2); // new admob id

		AdRequest request = new AdRequest.Builder ().Build (); // admob request

		adMob_Interstitial_2.LoadAd (request); // load admob ad
		adMob_Interstitial_2.OnAdClosed += AdMob_Insterstitial_2_OnAdClosed; // when admob ad closed.

	}

	/// <summary>
	/// Same contract as slot 1. Only the reload chain uses this second unit ID.
	/// </summary>
	private bool ShowAdmobInterstitial_2()
	{
		if (adMob_Interstitial_2.IsLoaded ()) // when interstitial is loaded show it
		{
			adMob_Interstitial_2.Show ();
			return true;

		}
		DestroyAdmobInterstitial_2 ();
		RequestAdmobInterstitial_2 ();
		return false;
	}

	private void DestroyAdmobInterstitial_2 () // when ad closed destroy ad 
	{
		if (adMob_Interstitial_2 != null) {
			adMob_Interstitial_2.Destroy ();
		}
	}
	private void AdMob_Insterstitial_2_OnAdClosed(object sender, EventArgs e)
	{
		DestroyAdmobInterstitial_2 ();
		RequestAdmobInterstitial_2 (); // and again new ad request

	}
	#endregion

	#region facebook interstitial_1
	private void RequestFacebookInterstitial_1() // new ad request for insterstitial
	{
		facebook_Interstitial_1 = new AudienceNetwork.InterstitialAd (FacebookInterstitialID_1); // new facebook id
		facebook_Interstitial_1.Register (gameObject);

		// ShowFacebookInterstitial_1 depends on this flag to know whether an ad can be shown.
		facebook_Interstitial_1.interstitialAdDidLoad = () => { // mark interstitial as loaded, it is shown later
			isFacebookInterstitial_1_Loaded = true;
		};


		facebook_Interstitial_1.interstitialAdDidFailWithError = (string error) => {
		};

		// Disposing the old object and creating a new one gives a fresh load for the next show.
		facebook_Interstitial_1.interstitialAdDidClose = () => { // ad closed denegister ad , request new ad
			DestroyFacebookInterstitial_1 ();
			RequestFacebookInterstitial_1 ();
		};
		facebook_Interstitial_1.LoadAd (); // load new ad request if fail for getting new ad request admob have been showing.

	}

	/// <summary>
	/// The flag is cleared right after Show so the same ad is never shown twice. When the flag is
	/// false, the slot is disposed and requested again.
	/// </summary>
	private bool ShowFacebookInterstitial_1()
	{
		if (isFacebookInterstitial_1_Loaded) {
			facebook_Interstitial_1.Show ();
			isFacebookInterstitial_1_Loaded = false;
			return true;
		} else 
		{
			DestroyFacebookInterstitial_1 ();
			RequestFacebookInterstitial_1 ();
			return false;
		}

	}

	private void DestroyFacebookInterstitial_1() 
	{
		if(facebook_Interstitial_1 != null)
		{
			facebook_Interstitial_1.Dispose();
		}
	}
	#endregion

	#region facebook interstitial_2
	/// <summary>
	/// Works like slot 1 with the second ID and feeds only the reload chain.
	/// </summary>
	private void RequestFacebookInterstitial_2() // new ad request for insterstitial
	{
		facebook_Interstitial_2 = new AudienceNetwork.InterstitialAd (FacebookInterstitialID_2); // new facebook id
		facebook_Interstitial_2.Register (gameObject);

		facebook_Interstitial_2.interstitialAdDidLoad = () => { // mark interstitial as loaded, it is shown later
			isFacebookInterstitial_2_Loaded = true;
		};


		facebook_Interstitial_2.interstitialAdDidClose = () => { // ad closed denegister ad , request new ad
			DestroyFacebookInterstitial_2 ();
			RequestFacebookInterstitial_2 ();
		};
		facebook_Interstitial_2.LoadAd (); // load new ad request if fail for getting new ad request admob have been showing.

	}

	private bool ShowFacebookInterstitial_2()
	{
		if (isFacebookInterstitial_2_Loaded) {
			facebook_Interstitial_2.Show ();
			isFacebookInterstitial_2_Loaded = false;
			return true;
		} else 
		{
			DestroyFacebookInterstitial_2 ();
			RequestFacebookInterstitial_2 ();
			return false;
		}
			
	}

	private void DestroyFacebookInterstitial_2() 
	{
		if(facebook_Interstitial_2 != null)
		{
			facebook_Interstitial_2.Dispose();
		}
	}
	#endregion

	#region facebook interstitial_3
	/// <summary>
	/// Works like slot 1 with the third ID and feeds only the home chain.
	/// </summary>
	private void RequestFacebookInterstitial_3() // new ad request for insterstitial
	{
		facebook_Interstitial_3 = new AudienceNetwork.InterstitialAd (FacebookInterstitialID_3); // new facebook id
		facebook_Interstitial_3.Register (gameObject);

		facebook_Interstitial_3.interstitialAdDidLoad = () => { // mark interstitial as loaded, it is shown later
			isFacebookInterstitial_3_Loaded = true;
		};


		facebook_Interstitial_3.interstitialAdDidClose = () => { // ad closed denegister ad , request new ad
			DestroyFacebookInterstitial_3 ();
			RequestFacebookInterstitial_3 ();
		};
		facebook_Interstitial_3.LoadAd (); // load new ad request if fail for getting new ad request admob have been showing.

	}

	private bool ShowFacebookInterstitial_3()
	{
		if (isFacebookInterstitial_3_Loaded) {
			facebook_Interstitial_3.Show ();
			isFacebookInterstitial_3_Loaded = false;
			return true;
		} else 
		{
			DestroyFacebookInterstitial_3 ();
			RequestFacebookInterstitial_3 ();
			return false;
		}

	}

	private void DestroyFacebookInterstitial_3() 
	{
		if(facebook_Interstitial_3 != null)
		{
			facebook_Interstitial_3.Dispose();
		}
	}
	#endregion
	#region iron source
	private void InitializeIronSource()
	{
		// The advertiser ID is read and set as the user ID before init runs with the app key.
		IronSource.Agent.reportAppStarted ();

		IronSourceConfig.Instance.setClientSideCallbacks(true);
		string id = IronSource.Agent.getAdvertiserId();
		IronSource.Agent.validateIntegration();
		IronSource.Agent.setUserId(id);
		IronSource.Agent.init (IronSourceAppKey);
		// All of these handlers only log, except the closed handler, which starts a new load.
		IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailEvent;
		IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

		IronSource.Agent.loadInterstitial ();
	}

	void InterstitialAdLoadFailedEvent (IronSourceError error)
		
	{
		Debug.Log ("Iron Source I got InterstitialAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
	}

	void InterstitialAdShowSucceededEvent ()
	{
		Debug.Log ("Iron Source I got InterstitialAdShowSucceededEvent");

	}

	void InterstitialAdShowFailEvent (IronSourceError error)
	{
		Debug.Log ("Iron Source I got InterstitialAdShowFailEvent, code :  " + error.getCode() + ", description : " + error.getDescription());

	}

	void InterstitialAdClickedEvent ()
	{
		Debug.Log ("Iron Source I got InterstitialAdClickedEvent");

	}
	void InterstitialAdOpenedEvent ()
	{
		Debug.Log ("Iron Source I got InterstitialAdOpenedEvent");

	}

	/// <summary>
	/// Reloading after close lets the next call to ShowIronSourceInterstitial find an ad ready.
	/// </summary>
	void InterstitialAdClosedEvent()
	{
		IronSource.Agent.loadInterstitial ();
	}

	/// <summary>
	/// Follows the same contract as the other show methods: show when ready, otherwise request a
	/// load and report false.
	/// </summary>
	private bool ShowIronSourceInterstitial()
	{
		if(IronSource.Agent.isInterstitialReady())
		{
			IronSource.Agent.showInterstitial ();
			return true;
		}
		IronSource.Agent.loadInterstitial ();
		return false;
	}
	#endregion

	#region appLovin
	private void InitializeAppLovin ()
	{

		AppLovin.InitializeSdk ();
		// The SDK is given this object's name so its messages reach this GameObject.
		AppLovin.SetUnityAdListener (gameObject.name);

	}

	/// <summary>
	/// The readiness check does not depend on the argument. The string is passed unchanged to
	/// ShowInterstitial, and the chains pass "1", "2" or "3".
	/// </summary>
	private bool ShowAppLovinInterstitial(string numberOfInterstitial)
	{

		if (AppLovin.HasPreloadedInterstitial ()) {
			AppLovin.ShowInterstitial (numberOfInterstitial);
			return true;
		} else
		{
			AppLovin.PreloadInterstitial ();
			return false;
		}
	}
	#endregion
	/// <summary>
	/// The chain tries Audience Network slot 1, then AdMob slot 1, then AppLovin "1", then
	/// IronSource, and stops at the first true. Example: if Facebook slot 1 has not loaded, it is
	/// recreated and AdMob slot 1 is shown if ready. Every network skipped along the way has been
	/// asked to load again.
	/// </summary>
	public void ShowEntranceAds()
	{
		if (ShowFacebookInterstitial_1 ()) {
		} else if (ShowAdmobInterstitial_1 ())
		{
		} else if (ShowAppLovinInterstitial ("1"))
		{
		} else if (ShowIronSourceInterstitial ())
		{
		}
	}

	/// <summary>
	/// Same order as the entrance chain, but it uses the second Audience Network and AdMob slots
	/// and AppLovin "2".
	/// </summary>
	public void ShowReloadAds()
	{
		if (ShowFacebookInterstitial_2 ()) {
		} else if (ShowAdmobInterstitial_2 ())
		{
		} else if (ShowAppLovinInterstitial ("2"))
		{
		} else if (ShowIronSourceInterstitial ())
		{
		}
	}

	/// <summary>
	/// Shares AdMob slot 1 with the entrance chain, so an ad shown here leaves that slot reloading
	/// for the entrance chain.
	/// </summary>
	public void ShowHomeAds()
	{
		if (ShowFacebookInterstitial_3 ()) {
		} else if (ShowAdmobInterstitial_1 ()) 
		{
		} else if (ShowAppLovinInterstitial ("3"))
		{
		} else if (ShowIronSourceInterstitial ())
		{
		}
	}


	#region find homeText and replay
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps exactly one handler while the object
	/// is enabled.
	/// </summary>
	void OnEnable()
	{
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}
	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}


	/// <summary>
	/// Takes the first child of the objects named Home and Restart. Any exception, such as a
	/// missing object or child, is swallowed, and the previous references stay in place.
	/// </summary>
	void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{

		if (scene.name != "Splash") {
			try{
				homeAdsTime = GameObject.Find ("Home").transform.GetChild (0).gameObject;
				restartAdsTime = GameObject.Find ("Restart").transform.GetChild (0).gameObject;
			}catch(Exception){
			}
		}
	}
	#endregion
}
