/*
 * Draws an immediate-mode button panel that drives the assigned MediaPlayerCtrl through load,
 * play, pause, stop, seek to 10000 and speed changes, plus buttons that only show position,
 * percent and duration. Start subscribes OnEnd, which sets m_bFinish so the Fin button shows that
 * playback ended, and either load button clears it again.
 */
using UnityEngine;

public class MedaiPlayerSampleGUI : MonoBehaviour 
{
	public MediaPlayerCtrl scrMedia;
	public bool m_bFinish;

	// Use this for initialization
	void Start () 
	{
		// scrMedia must be assigned before Start runs, or this subscription throws.
		scrMedia.OnEnd += OnEnd;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	private void OnGUI()
	{
		if (GUI.Button(new Rect(50, 50, 100, 100), "Set path")) {
			scrMedia.Load("Assets/Video/test_video.mp4");
			// Clearing the flag here lets the Fin label follow the newly loaded clip.
			m_bFinish = false;
		}

		if (GUI.Button(new Rect(50, 200, 100, 100), "Load"))
		{
			scrMedia.Load();
			m_bFinish = false;
		}

		if (GUI.Button(new Rect(50, 350, 100, 100), "Play"))
		{
			scrMedia.Play();
		}

		if (GUI.Button(new Rect(50, 500, 100, 100), "Pause"))
		{
			scrMedia.Pause();
		}

		if (GUI.Button(new Rect(50, 650, 100, 100), "Stop"))
		{
			scrMedia.Stop();
		}

		if (GUI.Button(new Rect(50, 800, 100, 100), "Fin: " + m_bFinish))
		{
		}

		if (GUI.Button(new Rect(200, 50, 100, 100), "Seek 10"))
		{
			scrMedia.SeekTo(10000);
		}
		// Speed buttons exist only while the player reports PLAYING; their labels show the
		// seek-bar value and current speed, and clicking sets speed 2 or 1.
		if (scrMedia.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
		{
			if (GUI.Button(new Rect(200, 200, 100, 100), scrMedia.GetSeekBarValue().ToString()))
			{
				scrMedia.SetSpeed(2.0f);
			}
			if (GUI.Button(new Rect(200, 350, 100, 100), scrMedia.GetCurrentSpeed().ToString()))
			{
				scrMedia.SetSpeed(1.0f);
			}
		}
		// Empty handlers make these buttons plain readouts, relabelled on every OnGUI pass.
		if (GUI.Button(new Rect(200, 450, 100, 100), scrMedia.GetSeekPosition().ToString()))
		{
		}
		if (GUI.Button(new Rect(200, 550, 100, 100), scrMedia.GetCurrentSeekPercent().ToString()))
		{
		}
		if (GUI.Button(new Rect(200, 650, 100, 100), scrMedia.GetDuration().ToString()))
		{
		}
	}

	private void OnEnd()
	{
		m_bFinish = true;
	}
}
