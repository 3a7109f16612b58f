/*
 * Sets up the Android ad and sign-in services. Start initializes Chartboost with the serialized
 * app ID and signature, asks AdMob to load an interstitial with GD.AdmobADId, and starts Google
 * Play Games sign-in if no session exists. While enabled it listens to Play Games and AdMob
 * events, and each handler only logs. Other code calls the static ShowAds to display the
 * interstitial.
 */
using UnityEngine;

public class CBManager : MonoBehaviour
{
	[SerializeField] string CBAppID;
	[SerializeField] string CBAppSignature;

	void OnEnable()
	{
		// Handlers are added here and the same set is removed in OnDisable, so a disabled or
		// destroyed object leaves nothing attached to these static events.
		Prime31.GPGManager.authenticationSucceededEvent += GPGManager_authenticationSucceededEvent;
		Prime31.GPGManager.authenticationFailedEvent += GPGManager_authenticationFailedEvent;
		Prime31.GPGManager.submitScoreFailedEvent += GPGManager_submitScoreFailedEvent;

		Prime31.AdMobAndroidManager.interstitialFailedToReceiveAdEvent += AdMobAndroidManager_interstitialFailedToReceiveAdEvent;
		Prime31.AdMobAndroidManager.interstitialReceivedAdEvent += AdMobAndroidManager_interstitialReceivedAdEvent;
	}

	void AdMobAndroidManager_interstitialReceivedAdEvent()
	{
		Debug.Log("Interstial Ad Recived:");
	}

	void AdMobAndroidManager_interstitialFailedToReceiveAdEvent (string obj)
	{
		Debug.Log("ADMOB Ad Failed to Cache::==>"+obj);
	}

	void GPGManager_submitScoreFailedEvent (string arg1, string arg2)
	{
		Debug.Log("SUbmit Score Failed::==>"+ arg1 + arg2);
	}

	void GPGManager_authenticationFailedEvent (string obj)
	{
		Debug.Log("GPG Aunthntication Failed::==>"+obj);
	}
	
	void GPGManager_authenticationSucceededEvent (string obj)
	{
		Debug.Log("GPG Aunthntication Succeed::==>"+obj);
	}

	void OnDisable()
	{
		Prime31.GPGManager.authenticationSucceededEvent -= GPGManager_authenticationSucceededEvent;
		Prime31.GPGManager.authenticationFailedEvent -= GPGManager_authenticationFailedEvent;
		Prime31.GPGManager.submitScoreFailedEvent -= GPGManager_submitScoreFailedEvent;

		Prime31.AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= AdMobAndroidManager_interstitialFailedToReceiveAdEvent;
		Prime31.AdMobAndroidManager.interstitialReceivedAdEvent -= AdMobAndroidManager_interstitialReceivedAdEvent;
	}

	void Awake()
	{
	}
	// Use this for initialization
	void Start ()
	{
		Prime31.ChartboostAndroid.init(CBAppID,CBAppSignature,true);

		Prime31.AdMobAndroid.requestInterstitial(GD.AdmobADId);

		if(!Prime31.PlayGameServices.isSignedIn())
				Prime31.PlayGameServices.authenticate();

	}
	
	public static void ShowAds()
	{
		// InAppManager sets RemoveAds to 1 after the remove-ads purchase or a restore. Any other
		// value, including a missing key (read as 0), shows the ad.
		if(PlayerPrefs.GetInt("RemoveAds") != 1)
		Prime31.AdMobAndroid.displayInterstitial();
	}
}
