/*
 * Shows the same load, play, pause and stop buttons as the flat sample for a MediaPlayerCtrl, and
 * spins this object around its local Y axis as fingers drag sideways.
 */
using UnityEngine;

public class MedaiPlayerSampleSphereGUI : MonoBehaviour 
{
	public MediaPlayerCtrl scrMedia;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Each touch adds its horizontal screen delta since last frame as degrees of Y rotation,
        // so two fingers dragging together turn it twice as fast.
        foreach(Touch touch in Input.touches)
        {
            this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x,
                                                          this.transform.localEulerAngles.y + touch.deltaPosition.x, 
                                                          this.transform.localEulerAngles.z);
        }
	}

	private void OnGUI()
	{
		if (GUI.Button(new Rect(50, 50, 100, 100), "Set path")) {
			scrMedia.Load("Assets/Video/test_video.mp4");
		}

		if (GUI.Button(new Rect(50, 200, 100, 100), "Load"))
		{
			scrMedia.Load();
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
	}
}
