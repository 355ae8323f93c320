// Stand-in for Google Mobile Ads (AdMob): no ad network; an ad "plays" at once when shown.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs
	{
		public string Type = "reward";
		public double Amount = 1;
	}

	public static class MobileAds
	{
		/// <summary>
		/// Does nothing in this stub, whereas the real MobileAds.Initialize starts the SDK.
		/// </summary>
		public static void Initialize(string appId)
		{
		}
	}

#pragma warning disable 67	// OnAdFailedToLoad/OnAdLeavingApplication: no ad fails to load or is clicked here
	// Events and Load/Show common to the three ad kinds
	public class AdBase
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		protected bool m_loaded;

		protected void Loaded()
		{
			m_loaded = true;
			if (OnAdLoaded != null)
				OnAdLoaded(this, EventArgs.Empty);
		}

		// opened, (rewarded), closed
		protected void Play(Action rewarded)
		{
			if (!m_loaded)
				return;
			m_loaded = false;
			if (OnAdOpening != null)
				OnAdOpening(this, EventArgs.Empty);
			if (rewarded != null)
				rewarded();
			if (OnAdClosed != null)
				OnAdClosed(this, EventArgs.Empty);
		}
	}

	public class BannerView : AdBase
	{
		public AdPosition Position;
		public bool IsShown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			Position = position;
		}

		public void LoadAd(AdRequest request)
		{
			// Loads at once and raises OnAdLoaded during the call, where the real SDK loads from
			// the network asynchronously.
			Loaded();
		}

		public void Show()
		{
			IsShown = true;
		}

		public void Hide()
		{
			IsShown = false;
		}

		public void Destroy()
		{
			IsShown = false;
		}
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			Loaded();
		}

		public void Show()
		{
			Play(null);
		}

		public void Destroy()
		{
			m_loaded = false;
		}
	}

	public class RewardBasedVideoAd : AdBase
	{
		public event EventHandler<Reward> OnAdRewarded;

		private static readonly RewardBasedVideoAd ins = new RewardBasedVideoAd();
		public static RewardBasedVideoAd Instance { get { return ins; } }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			Loaded();
		}

		public void Show()
		{
			// Rewards at once with a fixed type and amount, where the real ad rewards only after
			// the user has watched it.
			Play(() => {
				if (OnAdRewarded != null)
					OnAdRewarded(this, new Reward());
			});
		}
	}
}
