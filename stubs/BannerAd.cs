// Stand-in for the game's banner-ad switch (an ad service): shows no banner, records whether it should be shown.
public static class BannerAd
{
	public static bool BannerShown;  // last value passed to Show

	public static void Show(bool show) { BannerShown = show; }
}
