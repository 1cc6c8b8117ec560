/*
 * Moves bolinhaSyn leftward from x 1 to -0.4 at one unit per second and pulses its scale near x
 * 0.25. It plays the clip once per pass, at a point shifted by the "valoratua" value. setaPos1 and
 * setaNeg1 change that value by one, and setaOn pauses or resumes the motion.
 */
using UnityEngine;

public class verifSinc2 : MonoBehaviour {
	
	private Transform bol;
	private bool fim;
	private float velo = 1f;
	private float curx;
	private float posx;
	
	private Vector3 fp;
	private Vector3 tp;
	private bool toqueSolto;
	
	GUITexture sincOnOff;
	
	GUITexture informAut;
	
	GUITexture informMen;
	
	private GUIText syncLabel;
	
	private int finalLabel;
	
	private float deslocamento;
	
	private bool zone, zone2;
	
	private float incre;
	
	private bool imBall;
	
	bool zeraStop;
	
	bool pro;
	
	
	// Use this for initialization
	void Start () {
		bol = GameObject.Find("bolinhaSyn").transform;
		
		sincOnOff = GameObject.Find("setaOn").guiTexture;
		informAut = GameObject.Find("setaPos1").guiTexture;
		informMen = GameObject.Find ("setaNeg1").guiTexture;
		
		syncLabel = GameObject.Find ("valoratua").guiText;
		
		incre = 0.020833334f;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.touchCount == 1)
		{
			Touch toque = Input.GetTouch(0);

			tp = toque.position;
			
			toqueSolto = false;
	
			if (toque.phase == TouchPhase.Began)
			{
				fp = toque.position;
			}
	
			if (toque.phase == TouchPhase.Ended)
			{
				toqueSolto = true;
			}
		}
		
		if (sincOnOff.HitTest( fp ))
		{
			if (!sincOnOff.HitTest( tp ))
			{
				fp = new Vector3(1000,1000,0);
						
			} else {
				
				// Toggles as soon as the start and current points both lie on setaOn, without
				// waiting for release; moving fp away limits it to one toggle per press.
				fp = new Vector3(1000,1000,0);
				
				if (!zeraStop){
					zeraStop = true;
				} else {
					zeraStop = false;
				}
			}
		}
		
		if (informAut.HitTest( fp ))
		{
			if (!informAut.HitTest( tp ))
			{
				fp = new Vector3(1000,1000,0);
						
			} else {
				
				if (toqueSolto == true)
				{
					fp = new Vector3(1000,1000,0);
					
					syncLabel.text = "" + (int.Parse(syncLabel.text) + 1);
					finalLabel = int.Parse (syncLabel.text);
					
					// Each label step shifts the sound trigger by 0.020833334 in x, so a label of
					// 4 gives about 0.083.
					deslocamento = incre * float.Parse (syncLabel.text);
				}
			}
		}
		
		if (informMen.HitTest( fp ))
		{
			if (!informMen.HitTest( tp ))
			{
				fp = new Vector3(1000,1000,0);
						
			} else {
				
				if (toqueSolto == true)
				{
					fp = new Vector3(1000,1000,0);
					
					syncLabel.text = "" + (int.Parse(syncLabel.text) - 1);
					finalLabel = int.Parse (syncLabel.text);
					
					deslocamento = incre * float.Parse (syncLabel.text);
				}
			}
		}
		
		
		
		// The buttons are read before this return, so they still work while the ball is stopped.
		if (zeraStop) {
			return;
		}
		
		curx = curx - Time.deltaTime;
		
		if (curx < -0.4f){
			curx = 1f;
			zone = false;
			
			zone2 = false;
			
			imBall = false;
		}
		
		
		// The scale is 1.2 between x 0.27 and 0.23, then back to 1; zone2 and imBall keep each
		// change to once per pass.
		if (curx < 0.27f && !zone2) {
			Debug.Log ("asdgfgd");
			bol.localScale = new Vector3(1.2f,1.2f,1f);
			
			zone2 = true;
		}
		
		if (curx < 0.23f && !imBall) {
			Debug.Log ("faldsgfd");
			bol.localScale = new Vector3(1f,1f,1f);
			
			imBall = true;
		}
		
		// A positive offset plays the sound later: 0.083 moves the trigger to x below 0.167. If
		// 0.25 minus the offset falls below -0.4, the pass resets before the trigger and no sound
		// plays.
		if (curx + deslocamento < 0.25f && !zone) {
			
			audio.Play ();
			
			zone = true;
		}
		
		posx = curx / velo;
		
		bol.position = new Vector3(posx,0.5f,0);
	}
}
