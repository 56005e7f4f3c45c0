// Stands in for the Heyzap ads SDK: records banners and interstitials shown or hidden.
using System;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		/// <summary>
		/// Ignores the publisher id and flags and only prints, unlike the Heyzap SDK, which starts
		/// its ads with them.
		/// </summary>
		public static void Start(string publisherId, int flags)
		{
			Console.WriteLine("ads: started");
		}

		// Clears every ads record.
		public static void Reset()
		{
			HZBannerAd.IsShowing = false;
			HZInterstitialAd.ShownCount = 0;
		}
	}

	public class HZBannerShowOptions
	{
		public const string POSITION_BOTTOM = "bottom";

		public string Position = POSITION_BOTTOM;
	}

	public static class HZBannerAd
	{
		public static bool IsShowing;

		public static void ShowWithOptions(HZBannerShowOptions showOptions)
		{
			IsShowing = true;
			string position = showOptions != null ? showOptions.Position : HZBannerShowOptions.POSITION_BOTTOM;
			Console.WriteLine("ads: banner shown at " + position);
		}

		public static void Hide()
		{
			IsShowing = false;
			Console.WriteLine("ads: banner hidden");
		}
	}

	public static class HZInterstitialAd
	{
		public static int ShownCount;

		public static void Show()
		{
			ShownCount++;
			Console.WriteLine("ads: interstitial shown");
		}
	}
}
