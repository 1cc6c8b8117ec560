/*
 * Static wrappers that forward music-control requests to native functions linked into the iOS
 * player. Each public method calls its native counterpart only when the app runs as the iPhone
 * player, and otherwise does nothing. Every native call returns void, so none of these methods
 * hands a result back to the caller.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class NativeMusicBridge {
	
	/// <summary>
	/// "__Internal" binds to symbols statically linked into the app binary, so on other platforms
	/// these entry points do not exist.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void _openNativeMusicPicker(bool isHost);
	
	[DllImport ("__Internal")]
	private static extern void _playPause();
	
	[DllImport ("__Internal")]
	private static extern void _loadAudioClip(bool isHost);
	
	[DllImport ("__Internal")]
	private static extern void _isThereSong(string artist, string title, bool isHost);
	
	[DllImport ("__Internal")]
	private static extern void _showMusicLibrary(bool isHost);
	
	[DllImport ("__Internal")]
	private static extern void _previousSong();
	
	[DllImport ("__Internal")]
	private static extern void _nextSong();
	
	[DllImport ("__Internal")]
	private static extern void _queryAppleMusic(string artist);
	
	[DllImport ("__Internal")]
	private static extern void _stopAppleMusic();
	
	public static void OpenMusicPicker(bool isHost){
		
		// This guard keeps editor and non-iOS builds from calling the unresolved native symbols.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_openNativeMusicPicker(isHost);
		}
	}
	
	public static void TogglePlayPause() {
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_playPause();
		}
	}
	
	public static void LoadClip(bool isHost){
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_loadAudioClip(isHost);
		}
	}
	
	public static void CheckSongExists(string artist, string title, bool isHost){
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_isThereSong(artist, title, isHost);
		}
	}
	
	public static void ShowLibrary(bool isHost){
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showMusicLibrary(isHost);
		}
	}
	
	public static void PreviousTrack(){
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_previousSong();
		}
	}
	
	public static void NextTrack(){
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_nextSong();
		}
	}
	
	public static void SearchAppleMusic(string artist){
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_queryAppleMusic(artist);
		}
	}
	
	public static void StopMusic(){
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_stopAppleMusic();
		}
	}
	
}
