using UnityEngine;

/// <summary>
/// Receiver of the device music library (iOSMusicGUI and NativeMusicBridge): plays the picked clip
/// through the AudioSource on its object. The last one to wake is reached through Instance.
/// </summary>
public class iOSMusic : MonoBehaviour {
	
	public static iOSMusic Instance;
	/// <summary>Passed to the native picker and loader (isHost).</summary>
	public bool ShouldAppendToPlaylist;
	public bool HasAudioClipStartedPlaying;
	
	public AudioSource iOSMusicAudioSource {
		get { return audio; }
	}
	
	void Awake () {
		Instance = this;
	}
}
