// Stand-in for the game's banner-ad switch `ar` (an ad service): shows no banner, records whether it should be shown.
public static class ar
{
	public static bool BannerShown;  // last value passed to yr

	public static void yr(bool show) { BannerShown = show; }
}
