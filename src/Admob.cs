using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class Admob : MonoBehaviour
{
	public InterstitialAd interstitial;
	public static BannerView bannerView = null;
	public BannerView _bannerView;
	public RewardBasedVideoAd rewardBasedVideo;
	private bool rewardBasedEventHandlersSet;
	private bool rewarded;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

#region interstitial
	public void RequestInterstitial ()
	{
			if (interstitial != null && interstitial.IsLoaded())
			{
				return;
			}

			Debug.Log ("RequestInterstitial");

		#if UNITY_ANDROID
			string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
		#elif UNITY_IPHONE
			string adUnitId = "unexpected_platform";		
		#else
			string adUnitId = "unexpected_platform";
		#endif

			if (interstitial != null)
				interstitial.Destroy ();
			interstitial = new InterstitialAd (adUnitId);
			AdRequest request = new AdRequest.Builder ().Build();

			interstitial.OnAdLoaded += OnAdLoaded;
			interstitial.OnAdFailedToLoad += OnAdFailedToLoad;

			interstitial.LoadAd (request);
	}

	public void ShowInterstitial ()
	{
		if (interstitial != null && interstitial.IsLoaded ()) 
		{
			Game.lastAdTime = DateTime.Now;
			interstitial.Show ();
		}
	}

	public void OnAdLoaded (object sender, EventArgs args)
	{
	}

	public void OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log(args.Message);
	}
#endregion
#region banner
	public void OnBannerFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log(args.Message);
	}
	
	public void RequestBanner ()
	{
		#if UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "INSERT_IOS_BANNER_AD_UNIT_ID_HERE";
		#else
		string adUnitId = "unexpected_platform";
		#endif

		_bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		bannerView = _bannerView;
		
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.OnAdLoaded += OnBannerLoaded;
		bannerView.OnAdFailedToLoad += OnBannerFailedToLoad;
		
		bannerView.LoadAd (request);
	}
	
	public void OnBannerLoaded (object sender, EventArgs args)
	{
		if (Application.loadedLevelName == "game" || Menu.instance.AdPanel.activeInHierarchy)
		{
			bannerView.Hide();
		}
		else
		{
			bannerView.Show();
		}
	}
#endregion


#region reward	
	public void RequestRewardBasedVideo ()
	{
		
		#if UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_REWARDED_AD_UNIT_ID";                
		#elif UNITY_IPHONE
		string adUnitId = "INSERT_IOS_INTERSTITIAL_AD_UNIT_ID_HERE";
		#else
		string adUnitId = "unexpected_platform";
		#endif

		this.rewardBasedVideo = RewardBasedVideoAd.Instance;

		AdRequest request = new AdRequest.Builder().Build();
		
		if (!this.rewardBasedEventHandlersSet)
		{
			// Called when the user should be rewarded for watching a video.
			rewardBasedVideo.OnAdRewarded += this.OnRewarded;

			this.rewardBasedEventHandlersSet = true;
		}

		this.rewardBasedVideo.LoadAd(request, adUnitId);
	}

	// Shows the ad when it's loaded.
	public void ShowRewardedVideo()
	{
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
			GameObject.Find("Sound").GetComponent<Sound>().PlayCoins();
		}
	}
	
	public void OnRewarded (object sender, Reward args)
	{
		PlayerPrefs.SetInt(Game.LevelStringPrev + "v", 1);

		PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") + 5);
		Game.Instance.AnimateCoins (5);

			Game.CheckAchievement("AchMoney", "Money", 200, "ACHIEVEMENT_MONEY_ID");

		Game.GetRewardButton.SetActive (false);
	}

	private void InvokeCoins()
	{
		GameObject.Find ("Sound").GetComponent<Sound>().PlayCoins ();
	}

	public void OnClosed(object sender, EventArgs args)
	{
		if (rewarded)
		{
			GameObject.Find("Sound").GetComponent<Sound>().PlayCoins();
		}
	}
#endregion	
}
