// Stand-in for the AdColony Unity plugin (2.x): no ad network; a video is available only when a test sets VideoAvailable.
public static class AdColony
{
	public static bool Configured;      // set by Configure
	public static bool VideoAvailable;  // test hook: makes IsV4VCAvailable answer true

	public static void Configure(string app_version, string app_id, params string[] zone_ids) { Configured = true; }
	public static bool IsV4VCAvailable(string zone_id) { return VideoAvailable; }
	public static void ShowV4VC(bool popup_result, string zone_id) { }
}
