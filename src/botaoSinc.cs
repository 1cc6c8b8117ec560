/*
 * While the game is paused, steps the shared GameController.savedPoints up or down by one,
 * depending on mais, and shows the value on "valor sinc". A touch that starts on the button plays
 * its animation and sound, releasing on it commits the step, and sliding off plays "botao_segura"
 * and cancels.
 */
using UnityEngine;

public class botaoSinc : MonoBehaviour {
	
	private bool currentlyTouching;
	
	private bool primeiro;
	private bool clicADouble;
	
	private Animator botao;
	public bool mais;
	
	public GameObject audioSrc; //The sound source for the specified track
	public AudioClip som;
	
	private GUIText valorSinc;
	
	// Use this for initialization
	void Start () {
		botao = GetComponent<Animator>();
		currentlyTouching = false;
		primeiro = false;
		clicADouble = false;
		
		valorSinc = GameObject.Find ("valor sinc").guiText;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (GameController.paused) {
			if (!clicADouble) {
			
				foreach (Touch toque in Input.touches)
				{
					
					if (guiTexture.HitTest( toque.position ))
					{
						
						currentlyTouching  = true;
						
						
						if (toque.phase == TouchPhase.Began)
						{
							botao.Play("play_botao");
							primeiro = true;
							
							audioSrc.audio.clip = som;
							audioSrc.audio.Play();
						}
						if (toque.phase ==TouchPhase.Ended)
						{
							if (primeiro) {
								if (mais){
									// The value is kept within -13 to 13; at 13 a plus press only
									// animates and plays the sound.
									if (GameController.savedPoints < 13) {
										GameController.savedPoints = GameController.savedPoints + 1;
									}
								} else {
									if (GameController.savedPoints > -13) {
										GameController.savedPoints = GameController.savedPoints - 1;
									}
								}
								valorSinc.text = "" + GameController.savedPoints;
							} else {
								
								botao.Play("botao_segura");
								
							}
							primeiro = false;
						}
					} else {
						// The flag reflects only the last touch in the loop, so with several
						// fingers a touch elsewhere can cancel a press on this button.
						currentlyTouching  = false;
					}
					
				}
				
				if (currentlyTouching == false)
				{
					if (primeiro) {
						botao.Play("botao_segura");
						primeiro = false;
					}
				}
			}
		}
		
	}
}
