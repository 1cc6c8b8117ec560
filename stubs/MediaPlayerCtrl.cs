// Stand-in for the video-player plugin's MediaPlayerCtrl (EasyMovieTexture): decodes and shows nothing; the file
// must exist, its length comes from the m_iDuration field, and the position runs on simulated time times the speed.
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }
	public delegate void VideoEnd();

	public string m_strFileName;  // video file, as set in the inspector; relative paths from the current directory
	public int m_iDuration;       // video length in ms (nothing decodes the file)
	public VideoEnd OnEnd;

	MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
	float position;  // ms
	float speed = 1f;

	void Start()
	{
		if (!string.IsNullOrEmpty(m_strFileName) && state == MEDIAPLAYER_STATE.NOT_READY)
			Load();
	}

	void Update()
	{
		if (state != MEDIAPLAYER_STATE.PLAYING)
			return;
		position += Time.deltaTime * speed * 1000f;
		if (position >= m_iDuration)
		{
			position = m_iDuration;
			state = MEDIAPLAYER_STATE.END;
			if (OnEnd != null)
				OnEnd();
		}
	}

	public void Load(string strFileName)
	{
		m_strFileName = strFileName;
		Load();
	}

	public void Load()
	{
		position = 0f;
		state = !string.IsNullOrEmpty(m_strFileName) && File.Exists(Path.GetFullPath(m_strFileName)) ? MEDIAPLAYER_STATE.READY : MEDIAPLAYER_STATE.ERROR;
	}

	public void Play()
	{
		if (position >= m_iDuration)
			position = 0f;
		if (state != MEDIAPLAYER_STATE.NOT_READY && state != MEDIAPLAYER_STATE.ERROR)
			state = MEDIAPLAYER_STATE.PLAYING;
	}

	public void Pause()
	{
		if (state == MEDIAPLAYER_STATE.PLAYING)
			state = MEDIAPLAYER_STATE.PAUSED;
	}

	public void Stop()
	{
		if (state != MEDIAPLAYER_STATE.NOT_READY && state != MEDIAPLAYER_STATE.ERROR)
		{
			state = MEDIAPLAYER_STATE.STOPPED;
			position = 0f;
		}
	}

	public void SeekTo(int iSeek)
	{
		if (state != MEDIAPLAYER_STATE.NOT_READY && state != MEDIAPLAYER_STATE.ERROR)
			position = System.Math.Max(0, System.Math.Min(iSeek, m_iDuration));
	}

	public int GetSeekPosition() { return (int)position; }
	public int GetDuration() { return m_iDuration; }
	public float GetSeekBarValue() { return m_iDuration > 0 ? position / m_iDuration : 0f; }
	public int GetCurrentSeekPercent() { return (int)(GetSeekBarValue() * 100f); }
	public void SetSpeed(float fSpeed) { speed = fSpeed; }
	public float GetCurrentSpeed() { return speed; }
	public MEDIAPLAYER_STATE GetCurrentState() { return state; }
}
