// Stand-in for Unity's engine: UnityEngine.Advertisements (Unity Ads). No ad is ever ready unless a test's own call
// sets Advertisement.ReadyForTests; then Show reports ShowResult.Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool ReadyForTests;

		public static bool IsReady(string placementId) { return ReadyForTests; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			if (ReadyForTests && showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
		}
	}
}
