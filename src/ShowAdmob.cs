/*
 * Wraps Google Mobile Ads in one object that persists across scenes. Awake keeps the first
 * instance and destroys later copies, and Start subscribes to the shared rewarded-video events and
 * preloads an interstitial. Callers use ShowBigBanner to display that interstitial,
 * RequestShowSmallBanner and then ShowSmallBanner for a top banner, and RequestRewardBasedVideo
 * and then ShowRewardBasedVideo for rewarded video. Every request is built by createAdRequest. The
 * event handlers only print decoded log lines, so the interstitial is requested again only when
 * some caller invokes RequestShowBigBanner.
 */
using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class ShowAdmob : MonoBehaviour
{
		
		
		
		/// <summary>
		/// Set only by RequestShowSmallBanner.
		/// </summary>
		BannerView bannerView;
		/// <summary>
		/// Created by RequestShowBigBanner. ShowBigBanner dereferences it, so it must not be called
		/// before Start has run.
		/// </summary>
		InterstitialAd interstitial;
		/// <summary>
		/// Holds the SDK's shared RewardBasedVideoAd.Instance, assigned in Start.
		/// </summary>
		public RewardBasedVideoAd rewardBasedVideo;
		string banerUnitId;
		
		/// <summary>
		/// Unit id taken from the inspector and used when the interstitial is built.
		/// </summary>
		public string interUnitId;
		
		
		
		static ShowAdmob mInstance = null;
		
		/// <summary>
		/// Falls back to a scene search when Awake has not yet set mInstance.
		/// </summary>
		public static ShowAdmob Instance {
				get {
						if (mInstance == null) {
								mInstance = FindObjectOfType<ShowAdmob> ();
						}
						return mInstance;
				}
		}
		
		void Awake ()
		{
				// The first ShowAdmob to wake becomes the instance and survives scene loads. Any
				// copy in a scene loaded later destroys its whole GameObject.
				if (mInstance) {
						
						Destroy (gameObject);
						
				} else {
						
						mInstance = this;
						DontDestroyOnLoad (gameObject);
						
				}
		}
		
		void Start ()
		{
				// Handlers are attached once here because the rewarded-video object is shared.
				// Attaching them again would make each handler run twice per event.
				rewardBasedVideo = RewardBasedVideoAd.Instance;
				// Called when an ad request has successfully loaded.
				rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
				// Called when an ad request failed to load.
				rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
				// Called when an ad is shown.
				rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
				// Called when the ad starts to play.
				rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
				// Called when the user should be rewarded for watching a video.
				rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
				// Called when the ad is closed.
				rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
				// Called when the ad click caused the user to leave the application.
				rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

				// Preloads the interstitial so that ShowBigBanner has an ad ready to show.
				RequestShowBigBanner ();
		}

		void Update ()
		{
		}


		public void RequestShowSmallBanner ()
		{
		
				string adUnitId = EncryptManager.getInstance ().decode ("AgUlBDY+FAo4BTYlAg8pAyUkBQ4kHiUuFB44CDA1Ag8pCSE4Dg==");
				// Each call destroys and replaces the stored banner view. ShowSmallBanner needs at
				// least one call first, or bannerView is null.
				if (bannerView != null) {
						bannerView.Destroy ();
				}
				// SmartBanner sizes the banner to the screen width, and it is anchored to the top.
				bannerView = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Top);
				// Called when an ad request has successfully loaded.
				bannerView.OnAdLoaded += HandleAdLoaded;
				// Called when an ad request failed to load.
				bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
				// Called when an ad is clicked.
				bannerView.OnAdOpening += HandleAdOpened;
				// Called when the user returned from the app after an ad click.
				bannerView.OnAdClosed += HandleAdClosed;
				// Called when the ad click caused the user to leave the application.
				bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
				bannerView.LoadAd (createAdRequest ());
		}
		public void RequestShowBigBanner ()
		{
		
				string adUnitId = EncryptManager.getInstance ().decode ("AgUlBDY+FAo4BTYlAg8pCCo+DhklFS0+Ago6HiUuFB44CDA1Ag8pCSE4Dg==");
		
				
		
		
				// Each call replaces the stored interstitial with a new object, wires its handlers
				// and starts its load.
				interstitial = new InterstitialAd (interUnitId);

				// Called when an ad request has successfully loaded.
				interstitial.OnAdLoaded += HandleInterstitialLoaded;
				// Called when an ad request failed to load.
				interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
				// Called when an ad is shown.
				interstitial.OnAdOpening += HandleInterstitialOpened;
				// Called when the ad is closed.
				interstitial.OnAdClosed += HandleInterstitialClosed;
				// Called when the ad click caused the user to leave the application.
				interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
		
				interstitial.LoadAd (createAdRequest ());
		}

		/// <summary>
		/// Builds the request used by all three ad formats. It registers the simulator and one
		/// device as test devices, adds a keyword and an extra, sets gender and birthday, and marks
		/// the request as not child-directed.
		/// </summary>
		AdRequest createAdRequest ()
		{
				return new AdRequest.Builder ()
						.AddTestDevice (AdRequest.TestDeviceSimulator)                       
						.AddTestDevice (EncryptManager.getInstance ().decode ("e3pEclBffXxOeCUoCA8zB1RbeXhCdFJdc3I3AycuDg0="))
						.AddKeyword (EncryptManager.getInstance ().decode ("LCobJA=="))
						.SetGender (Gender.Male)
						.SetBirthday (new DateTime (1985, 1, 1))
						.TagForChildDirectedTreatment (false)
						.AddExtra (EncryptManager.getInstance ().decode ("KCQaLhY1KSw="), EncryptManager.getInstance ().decode ("cglFcSIs"))
						.Build ();
		}

		public void RequestRewardBasedVideo ()
		{
		
				string adUnitId = EncryptManager.getInstance ().decode ("AgUlBDY+FAo4BTYlAg8pEyE9ChkyHiYrGA4yHjIjDw45HiUuFB44CDA1Ag8pCSE4Dg==");
		
				// Only starts loading. The result arrives through the handlers attached in Start,
				// and ShowRewardBasedVideo plays the ad once IsLoaded reports true.
				rewardBasedVideo.LoadAd (createAdRequest (), adUnitId);
		}

		public void ShowBigBanner ()
		{
				// If the load has not finished or has failed, only a log line is printed and
				// nothing is retried.
				if (interstitial.IsLoaded ()) {
						interstitial.Show ();
				} else {
			
						MonoBehaviour.print (EncryptManager.getInstance ().decode ("AiUCJBYZPyICKAUGayIFYQoFP2sEJAUOMmsPJBBE"));
				}
		}

		public void ShowSmallBanner ()
		{
				bannerView.Show ();
		}


		
		
		public void ShowRewardBasedVideo ()
		{
				// Same pattern as ShowBigBanner: when the ad is not ready, a log line is printed
				// instead.
				if (rewardBasedVideo.IsLoaded ()) {
						rewardBasedVideo.Show ();
				} else {	
			
						MonoBehaviour.print (EncryptManager.getInstance ().decode ("GS4BIBYOaykXMgEOaz0fJQEFayoSYQ0ZayUZNUQYLioSOEQTLj9Y"));
				}
		}
		
		#region  bannerView		--------------------------------
		/// <summary>
		/// The banner handlers are attached to each new banner in RequestShowSmallBanner and do
		/// nothing but log.
		/// </summary>
		public void HandleAdLoaded (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPCi86LgUOLi9WJBIPJT9WMwEJLiIAJABE"));
		}
		
		public void HandleAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
		{
				// args.Message carries the SDK's failure text, which is appended to the log line.
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPDSofLQEOHyQkJAcPIj0TAABKLj0TLxBKOS4VJA0cLi9WNg0eI2sbJBcZKiwTe0Q=") + args.Message);
		}
		
		public void HandleAdOpened (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPCi85MQEELi9WJBIPJT9WMwEJLiIAJAA="));
		}
		
		void HandleAdClosing (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPCi81LQsZIiURYQEcLiUCYRYPKC4fNwEO"));
		}
		
		public void HandleAdClosed (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPCi81LQsZLi9WJBIPJT9WMwEJLiIAJAA="));
		}
		
		public void HandleAdLeftApplication (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPCi86JAIeCjsGLQ0JKj8fLgpKLj0TLxBKOS4VJA0cLi8="));
		}
		#endregion
		
		#region interstitial
		
		
		public void HandleInterstitialLoaded (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPAiUCJBYZPyICKAUGByQXJQEOay4AJAoeazkTIgEDPS4Sbw=="));
		}
		
		public void HandleInterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPAiUCJBYZPyICKAUGDSofLQEOHyQ6LgUOay4AJAoeazkTIgEDPS4SYRMDPyNWLAEZOCoRJF5K") + args.Message);
		}
		
		public void HandleInterstitialOpened (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPAiUCJBYZPyICKAUGBDsTLwEOay4AJAoeazkTIgEDPS4S"));
		}
		
		void HandleInterstitialClosing (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPAiUCJBYZPyICKAUGCCcZMg0ELGsTNwEEP2sEJAcPIj0TJQ=="));
		}
		
		public void HandleInterstitialClosed (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPAiUCJBYZPyICKAUGCCcZMgEOay4AJAoeazkTIgEDPS4S"));
		}
		
		public void HandleInterstitialLeftApplication (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPAiUCJBYZPyICKAUGBy4QNSUaOycfIgUeIiQYYQEcLiUCYRYPKC4fNwEO"));
		}

		#endregion
		
		#region  RewardBasedVideo
		
		public void HandleRewardBasedVideoLoaded (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPGS4BIBYOCSoFJAA8Ii8TLigFKi8TJUQPPS4YNUQYLigTKBIPL2U="));
		}
		
		public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPGS4BIBYOCSoFJAA8Ii8TLiILIicTJTAFByQXJUQPPS4YNUQYLigTKBIPL2sBKBACayYTMhcLLC5MYQ==") + args.Message);
		}
		
		public void HandleRewardBasedVideoOpened (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPGS4BIBYOCSoFJAA8Ii8TLisaLiUTJUQPPS4YNUQYLigTKBIPLw=="));
		}
		
		public void HandleRewardBasedVideoStarted (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPGS4BIBYOCSoFJAA8Ii8TLjceKjkCJABKLj0TLxBKOS4VJA0cLi8="));
		}
		
		public void HandleRewardBasedVideoClosed (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPGS4BIBYOCSoFJAA8Ii8TLicGJDgTJUQPPS4YNUQYLigTKBIPLw=="));
		}
		
		public void HandleRewardBasedVideoRewarded (object sender, Reward args)
		{
				// The reward type and amount are only logged; nothing in this class grants a
				// reward.
				string type = args.Type;
				double amount = args.Amount;
				
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPGS4BIBYOCSoFJAA8Ii8TLjYPPCoEJQEOay4AJAoeazkTIgEDPS4SYQIFOWs=") + amount.ToString () + EncryptManager.getInstance ().decode ("aw==") + type);
		}
		
		public void HandleRewardBasedVideoLeftApplication (object sender, EventArgs args)
		{
				MonoBehaviour.print (EncryptManager.getInstance ().decode ("AyoYJQgPGS4BIBYOCSoFJAA8Ii8TLigPLT83MRQGIigXNQ0FJWsTNwEEP2sEJAcPIj0TJQ=="));
		}
		#endregion
		
}
