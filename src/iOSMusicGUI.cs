/*
 * Handles UI actions for music playback. Handlers share state through the iOSMusic singleton,
 * clearing its started-playing flag and disabling two buttons before asking NativeMusicBridge to
 * pick, load or skip tracks. Two other handlers load scenes by looked-up name.
 */
using UnityEngine;
using UnityEngine.UI;

public class iOSMusicGUI : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  /// <summary>
  /// Stops local playback first, then opens the native picker either way, passing the
  /// append-to-playlist setting.
  /// </summary>
  public void StopIfPlaying() {
    if (iOSMusic.Instance.iOSMusicAudioSource.isPlaying) {
      iOSMusic.Instance.iOSMusicAudioSource.Stop();
      iOSMusic.Instance.HasAudioClipStartedPlaying = false;
    }

    NativeMusicBridge.OpenMusicPicker(iOSMusic.Instance.ShouldAppendToPlaylist);
  }

  /// <summary>
  /// Only toggles native play/pause; it resets nothing.
  /// </summary>
  public void ResetAudioSession () {
    NativeMusicBridge.TogglePlayPause();
  }

  public void ResetAudioAndButtons () {
    ResetAudioSession();
    iOSMusic.Instance.HasAudioClipStartedPlaying = false;
    DisableButtons ();
    NativeMusicBridge.LoadClip(iOSMusic.Instance.ShouldAppendToPlaylist);
  }

  public void ResetPlaybackState () {
    iOSMusic.Instance.HasAudioClipStartedPlaying = false;
    DisableButtons();
    // Advances to the next native track after the flag and buttons are reset.
    NativeMusicBridge.NextTrack();
  }

  public void ClearStartedFlagAndDisable () {
    iOSMusic.Instance.HasAudioClipStartedPlaying = false;
    DisableButtons();
    // Same reset as above, but steps back a track.
    NativeMusicBridge.PreviousTrack();
  }

  /// <summary>
  /// Both looked-up names must match active objects, since GameObject.Find returns null otherwise.
  /// </summary>
  void DisableButtons () {
    GameObject.Find(ResourceBootstrap.LookupString(32146)).GetComponent<Button>().interactable = false;
    GameObject.Find(ResourceBootstrap.LookupString(32153)).GetComponent<Button>().interactable = false;
  }

  public void LoadLevelOne() {
    Application.LoadLevel(ResourceBootstrap.LookupString(32136));
  }

  public void LoadLevelTwo() {
    Application.LoadLevel(ResourceBootstrap.LookupString(32243));
  }


}
