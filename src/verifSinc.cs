/*
 * Swings the bolinhaSyn ball along x between -0.25 and 0.25, and at each end plays the clip and a
 * "ping" arrow animation. setaPos1 and setaNeg1 raise or lower the integer shown on "valoratua" by
 * one, each on a press that starts and ends on the button.
 */
using UnityEngine;

public class verifSinc : MonoBehaviour {
	
	private Transform bol;
	private bool fim;
	private float velo = 1f;
	private float curx;
	private float tempo;
	
	private Animator setaPosAnim;
	private Animator setaNegAnim;
	
	private int first;
	
	private Vector3 fp;
	private Vector3 tp;
	/// <summary>
	/// Reset only while exactly one touch is present, so it stays true after release; moving fp off
	/// the button on release stops the step from repeating.
	/// </summary>
	private bool toqueSolto;
	
	GUITexture informAut;
	
	GUITexture informMen;
	
	private GUIText syncLabel;
	
	// Use this for initialization
	void Start () {
		bol = GameObject.Find("bolinhaSyn").transform;
		setaPosAnim = GameObject.Find ("setaPos").GetComponent<Animator>();
		setaNegAnim = GameObject.Find ("setaNeg").GetComponent<Animator>();
		
		informAut = GameObject.Find("setaPos1").guiTexture;
		informMen = GameObject.Find ("setaNeg1").guiTexture;
		
		syncLabel = GameObject.Find ("valoratua").guiText;
		
		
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
		
		if (informAut.HitTest( fp ))
		{
			if (!informAut.HitTest( tp ))
			{
				fp = new Vector3(1000,1000,0);
						
			} else {
				
				if (toqueSolto == true)
				{
					fp = new Vector3(1000,1000,0);	
					
					// The label must hold an integer, or int.Parse throws.
					syncLabel.text = "" + (int.Parse(syncLabel.text) + 1);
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
				}
			}
		}
		
		
		
		if (!fim){
			tempo = tempo + Time.deltaTime;
			
			if (tempo>=velo){
				curx = 0.25f;
				fim = true;
				audio.Play ();
				setaNegAnim.Play("ping");
				
			} else {
				// tempo runs from 0 to 1 on the first sweep, then from 1 down to -1 and back, so
				// at velo 1 each later sweep takes 2 s.
				curx = (tempo*0.25f)/velo;
			}
		} else {
			tempo = tempo - Time.deltaTime;
			
			
			if (tempo<=-velo) {
				curx = -0.25f;
				fim = false;
				audio.Play();
				setaPosAnim.Play("ping");
			} else {
				curx = (tempo*0.25f)/velo;
			}
		}
		
		bol.position = new Vector3(curx,0,0);
	}
}
