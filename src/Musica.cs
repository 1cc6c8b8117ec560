using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// The song's audio, played by the AudioSource on this object. GameController follows GetTime() as the
/// song clock. The file is one mixed MP3, so turning the guitar part off silences the song until
/// the next hit turns it on again.
/// </summary>
public class Musica : MonoBehaviour {
	
	private bool tocar;
	private float volume = 1f;
	
	/// <summary>
	/// Starts loading the MP3: the file menuMus's download saved for the song, or for a bonus song
	/// the player's own file that menuMus stored under key 11569 (the bonus screen reads the same
	/// one). The sync offset is not applied here: GameController already took it out of
	/// tempoAcerto, which moves every note by it.
	/// </summary>
	public void Load(int musica, int tipo, float ajuste)
	{
		string url;
		if( tipo == int.Parse(ResourceBootstrap.LookupString(9917), CultureInfo.InvariantCulture) )
		{
			string pasta = Application.persistentDataPath.Replace(ResourceBootstrap.LookupString(11750), string.Empty);
			url = ResourceBootstrap.LookupString(15274) + pasta + ResourceBootstrap.LookupString(11577) + FileNameResolver.GetString(ResourceBootstrap.LookupString(11569));
		}
		else
			url = ResourceBootstrap.LookupString(15274) + Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + musica) + ResourceBootstrap.LookupString(15291);
		volume = audio.volume;
		StartCoroutine(carrega(url));
	}
	
	IEnumerator carrega(string url)
	{
		WWW reader = new WWW(url);
		while( !reader.isDone )
			yield return null;
		if( !string.IsNullOrEmpty(reader.error) )
		{
			Debug.LogError("Musica: " + reader.error);
			yield break;
		}
		audio.clip = reader.GetAudioClip(false,false,AudioType.MPEG);
		// The countdown may already have asked for playback.
		if( tocar )
			audio.Play();
	}
	
	/// <summary>
	/// Starts or resumes playback after the countdown.
	/// </summary>
	public void Play()
	{
		tocar = true;
		if( audio.clip != null )
			audio.Play();
	}
	
	/// <summary>
	/// Rewinds to the start for a restart; the countdown then calls Play.
	/// </summary>
	public void Rewind()
	{
		tocar = false;
		audio.Stop();
	}
	
	public void Stop()
	{
		tocar = false;
		audio.Stop();
	}
	
	public void Pause()
	{
		tocar = false;
		audio.Pause();
	}
	
	/// <summary>
	/// The playback position in seconds.
	/// </summary>
	public float GetTime()
	{
		return audio.time;
	}
	
	public void SetGuitar(bool ligada)
	{
		audio.volume = ligada ? volume : 0f;
	}
}
