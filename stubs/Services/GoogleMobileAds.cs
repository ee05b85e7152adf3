// Stand-in for the mobile ads service (GoogleMobileAds.Api). It reaches no ad network: a load
// gets a blank ad on the next frame, as one from the network comes later, and raises OnAdLoaded;
// showing, hiding and destroying an ad are printed; a rewarded video, once shown, raises
// OnAdRewarded.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}

	public class AdSize
	{
		public static AdSize Banner { get { return new AdSize (); } }
	}

	public enum AdPosition
	{
		Bottom
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			UnityEngine.Player.Answer (this, () => {
				loaded = true;
				OnAdLoaded?.Invoke (this, EventArgs.Empty);
			});
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		/// <summary>An interstitial is shown once; another needs a new load.</summary>
		public void Show ()
		{
			Console.WriteLine ("[ads] interstitial " + adUnitId + " shown");
			loaded = false;
		}

		public void Destroy ()
		{
			Console.WriteLine ("[ads] interstitial " + adUnitId + " destroyed");
		}
	}

	public class BannerView
	{
		readonly string adUnitId;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView (string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			UnityEngine.Player.Answer (this, () => OnAdLoaded?.Invoke (this, EventArgs.Empty));
		}

		public void Show ()
		{
			Console.WriteLine ("[ads] banner " + adUnitId + " shown");
		}

		public void Hide ()
		{
			Console.WriteLine ("[ads] banner " + adUnitId + " hidden");
		}

		public void Destroy ()
		{
			Console.WriteLine ("[ads] banner " + adUnitId + " destroyed");
		}
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd instance;
		bool loaded;

		public event EventHandler<Reward> OnAdRewarded;

		public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd ()); } }

		public void LoadAd (AdRequest request, string adUnitId)
		{
			UnityEngine.Player.Answer (this, () => loaded = true);
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void Show ()
		{
			Console.WriteLine ("[ads] rewarded video shown");
			loaded = false;
			OnAdRewarded?.Invoke (this, new Reward ());
		}
	}
}
