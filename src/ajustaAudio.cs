/*
 * Measures how far a player's taps land from a repeating sound and stores the result as the
 * integer preference "deslocamento". A tap on botajust starts a beat clock that plays the clip
 * every 0.8 s. After a text countdown, each tap time goes into bota and each beat time into anda,
 * both indexed by batida. When batida reaches 39, Update pairs the slots, finds the largest group
 * of similar tap-minus-beat differences and rounds its mean into an offset. A press on SairAjust
 * then resets every field for another run, while sair fades out to ExitLevel.
 */
using UnityEngine;
using System.Collections;

public class ajustaAudio : MonoBehaviour {
	
	/// <summary>
	/// fp holds where the current touch began and tp where it is now; the exit buttons act only
	/// when both lie inside them, so sliding off cancels a press.
	/// </summary>
	private Vector3 fp;
	private Vector3 tp;
	/// <summary>
	/// True only on the frame a single touch ends, because Update clears it first.
	/// </summary>
	private bool toqueSolto = false;
	
	private bool calc = false;
	private bool aguarda = false;
	private bool registrando = false;
	/// <summary>
	/// dif, anda and bota share one index, the beat number batida; a zero in bota or anda marks an
	/// unrecorded slot, and scoring skips it.
	/// </summary>
	private float[] dif;
	private float soma = 0f;
	private float adiant = 0f;
	private int cont = 0;
	private int maiorCont = 0;
	
	
	private float[] anda;
	private float[] bota;
	
	private int qtde = 0;
	private int batida = 0;
	private GUIText feedback;
	private ScreenFade fade;
	
	private string resultado;
	private string lastresult;
	
	public GameObject audioSrc;
	
	private string idioma = "e";
	
	/// <summary>
	/// lastaAguarde counts seconds since the run began; lastaAguarde2 is when the next beat plays,
	/// and lastaAcalc is when batida next advances.
	/// </summary>
	private float lastaAguarde = 0;
	private float lastaAguarde2 = 0;
	private float lastaAcalc = 0;
	private float temp = 0;
	
	private Animator botaoExit;
	
	private Transform barra;
	
	
	/// <summary>
	/// Once set, Update returns at once, so no input is read while the scene fades.
	/// </summary>
	bool sai;
	
	
	// Use this for initialization
	void Start () {
		idioma = PlayerPrefs.GetString("idioma");
		
		aplicaIdioma(idioma);
		
		fade = this.GetComponent<ScreenFade>();
		
		feedback = GameObject.Find ("feedback").guiText;
		
		GameObject.Find ("sair").GetComponent<Animator>().Play("buttonOK");
		GameObject.Find ("SairAjust").GetComponent<Animator>().Play ("buttonOK");
		
		botaoExit = GameObject.Find ("botajust").GetComponent<Animator>();
		
		barra = GameObject.Find ("Ataj").transform;
		
		// Holds 40 slots, but the run stops at batida 39 and scoring reads slots 0 to 38.
		bota = new float[40];
		
		anda = new float[40];
		
		dif = new float[40];
		
	}

	// Update is called once per frame
	void Update () {
		
		if (sai) {
			return;
		}
		
		toqueSolto = false;
		
		if (Input.touchCount == 1)
		{
			Touch toque = Input.GetTouch(0);

			tp = toque.position;
	
			if (toque.phase == TouchPhase.Began)
			{
				fp = toque.position;
			}
	
			if (toque.phase == TouchPhase.Ended)
			{
				toqueSolto = true;
			}
		}
		
		lastaAguarde = lastaAguarde + Time.deltaTime;
		
		
		if (!calc) {
			if (GameObject.Find ("botajust").guiTexture.HitTest( fp )){
				// Moves the start point off the button so the same press is not handled again on
				// later frames while fp is unchanged.
				fp = new Vector3(1000,1000,0);
				if (!aguarda){
					aguarda = true;
					GameObject.Find ("miriX").transform.position = new Vector3(1.5f,0.10f,0);
					// The first beat comes 0.2 s after the start tap and the first batida step 0.8
					// s after it; both then repeat every 0.8 s, so each slot's window opens 0.2 s
					// before its beat and closes 0.6 s after it.
					lastaAguarde2 = lastaAguarde+0.2f;
					lastaAcalc = lastaAguarde+0.8f;
				} else {
					if (registrando) {
						// Only the first tap in a slot counts; later taps in that slot are logged
						// and dropped.
						if (bota[batida]==0f){
							bota[batida] = lastaAguarde;
						} else {
							Debug.Log ("tentou furar");
						}
						
					} 
				} 
			}
			
			if (aguarda) {
				
				if (lastaAguarde>lastaAguarde2){
					
					audio.Play();
					// While the countdown runs batida stays put, so this slot is overwritten until
					// recording starts.
					anda[batida]=lastaAguarde;
					
					
					// The feedback text walks a fixed countdown; only when it reaches "1" and
					// clears is tap recording enabled (registrando).
					if (feedback.text != string.Empty){
						if (feedback.text == "OK"){
							GameObject.Find ("sair").GetComponent<Animator>().Play("buttonOK");
							GameObject.Find ("SairAjust").GetComponent<Animator>().Play ("buttonOK");
							
							feedback.text = "SIM!";
							
						} else if (feedback.text == "SIM!"){
							feedback.text = "NÃO!";
						} else if (feedback.text == "NÃO!"){
							feedback.text = "OK!";
						} else if (feedback.text == "OK!"){
							feedback.text = "BIS!";
						} else if (feedback.text == "BIS!"){
							feedback.text = "1";
							
						} else if (feedback.text == "1"){
							feedback.text = string.Empty;
							registrando = true;
							GameObject.Find ("GtaxTr").transform.position = new Vector3(1.5f,0.8f,0);
							GameObject.Find ("miriS").transform.position = new Vector3(0f,0f,0);
							
							temp = 0f;
						}
						if (registrando){
							// On each beat temp jumps to the beat's scheduled time, for example 39
							// × 0.8 + 0.2 = 31.4 for batida 38; between beats it grows by frame
							// time.
							temp = (batida+1) * 0.8f+0.2f;
						}
					
						
					} 
					lastaAguarde2 = lastaAguarde + 0.8f;
				} else {
					if (registrando) {
						temp = temp + Time.deltaTime;
					}
				}
				
				
				
				if (registrando){ 
					// The bar width is temp × 0.8 / 31.8, so 31.4 gives about 0.79 and 31.8 gives
					// 0.8, the width set when the run ends.
					barra.localScale = new Vector3((temp*100f/31.8f * 0.8f)/100f,0.06f,1f);
				}
				
				
				
			
				if (lastaAguarde>lastaAcalc) {
					// batida advances only after the countdown ends, so countdown beats never
					// fill slots.
					if (feedback.text == string.Empty){
						batida = batida + 1;
					}
					// When batida reaches 39 the run ends, and setting calc hands Update over to
					// the two exit buttons.
					if (batida<39){
						lastaAcalc = lastaAguarde + 0.8f;
					} else {
						calc = true;
						barra.localScale = new Vector3(0.8f,0.06f,1f);
						
						GameObject.Find ("atj1").transform.position = new Vector3(1f,0,0);
						GameObject.Find ("atj2").transform.position = new Vector3(0,0,0);
						
						StartCoroutine(esperaComentario());
						
						// qtde counts the slots that hold both a tap and a beat time; dif is tap
						// time minus beat time, so it is positive for a late tap.
						for (int i =0;i<39;i++) {
							if (bota[i]!=0 && anda[i]!=0) {
								dif[i] = bota[i]-anda[i];
								
								qtde++;
							} else {
								dif[i] = 0f;
							}
						}
						
						string texto = string.Empty;
						
						// More than 20 paired slots are needed before any offset is computed.
						if (qtde > 20) {
						
							// For each tapped slot, counts the other tapped slots within 50 ms of
							// it; the slot with the most neighbours wins and adiant holds their
							// summed differences (the slot itself is excluded).
							for (int i =0; i<39;i++) {
								for (int j =0; j<39; j++) {
									if (i !=j && bota[i]!=0 && anda[i]!=0 && bota[j]!=0 && anda[j]!=0 && Mathf.Abs (dif[j] - dif[i])<0.05f) {
										lastresult = lastresult + " " + dif[j];
										soma = soma + dif[j];
										
										cont++;
										if (cont % 3 == 0) {
											lastresult = lastresult + "\n";
										}
									}
									
								}
							
								// The test is strictly greater, so on a tie the earliest slot
								// keeps the win.
								if (cont > maiorCont) {
									resultado = resultado + " " + i +  " " + cont + " " + soma + "//";
									maiorCont = cont;
									adiant =soma;
								}
							
								cont = 0;
								soma = 0f;
								lastresult = string.Empty;
							}
							
							
							// The winning slot's neighbours must exceed a third of the paired
							// slots under integer division, so qtde 30 needs at least 11.
							if (maiorCont > qtde/3) {
								
								// Divides the mean's distance from 0.166 by steps of 0.020833334
								// and rounds: a mean of 0.25 gives 0.084 / 0.0208 ≈ 4.03, so 4.
								int deslocamento = (int)Mathf.Round (((adiant/(float)maiorCont)-0.166f)/0.020833334f);
								PlayerPrefs.SetInt ("deslocamento",deslocamento);
								// Portuguese is the default text, and idioma "e" or "s" replaces
								// it.
								texto = "Ajuste concluído.\n Média: ";
								
								if (idioma =="e") {
									texto = "Adjustment\n completed.\n Average: ";
								} else if (idioma == "s"){
									texto = "Ajuste\n concluído.\n Promedio: ";
								}
								
								GameObject.Find ("textAjustOk").guiText.text = texto + "\n" + (adiant/(float)maiorCont) + "\nTL: " + deslocamento + " ms";
							}
							else {
								texto = "Ajuste não concluído.\n Tente novamente!";
								if (idioma =="e") {
									texto = "Adjustment\n uncompleted.\n Try again!";
								} else if (idioma == "s"){
									texto = "Ajuste\n no concluído.\n Intente otra vez!";
								}
								GameObject.Find ("textAjustOk").guiText.text = texto;
							}
							
						} else {
							texto = "Ajuste não concluído.\n Tente novamente!";
							if (idioma =="e") {
								texto = "Adjustment\n uncompleted.\n Try again!";
							} else if (idioma == "s"){
								texto = "Ajuste\n no concluído.\n Intente otra vez!";
							}
							GameObject.Find ("textAjustOk").guiText.text = texto;
						}
					} 
				}
				
				
			}
		} else {
			// SairAjust restarts the test: the press must begin on it, sliding off moves fp away
			// to cancel, and releasing on it performs the reset.
			if (GameObject.Find ("SairAjust").GetComponent<GUITexture>().HitTest( fp )){
				if (!GameObject.Find ("SairAjust").GetComponent<GUITexture>().HitTest( tp )){
					fp = new Vector3(3000,3000,0);
				}
				if (toqueSolto) {
					GameObject.Find ("sair").GetComponent<Animator>().Play("buttonOK");
					GameObject.Find ("SairAjust").GetComponent<Animator>().Play ("buttonOK");
					
					GameObject.Find ("atj1").transform.position = new Vector3(0,0,0);
					GameObject.Find ("atj2").transform.position = new Vector3(1f,0,0);
					GameObject.Find ("GtaxTr").transform.position = new Vector3(0.5f,0.8f,0);
					GameObject.Find ("miriS").transform.position = new Vector3(1f,0,0f);
					GameObject.Find ("miriX").transform.position = new Vector3(0.5f,0.1f,0);
				
					// Setting "OK" makes the countdown replay from its first step after the next
					// start tap.
					feedback.text = "OK";
			
					calc = false;
					aguarda = false;
					registrando = false;
					batida = 0;
					qtde = 0;
					lastaAguarde = 0f;
					lastaAguarde2 = 0f;
					lastaAcalc = 0f;
					cont = 0;
					maiorCont = 0;
					adiant = 0f;
					lastresult = string.Empty;
					resultado = string.Empty;
					
					// All 40 slots must be cleared, because a nonzero bota entry would block new
					// taps in that slot.
					for (int i =0; i<40;i++) {
						bota[i] = 0f;
						anda[i] = 0f;
						dif[i] = 0f;
					}
					
					fp = new Vector3(1000,1000,0);
					
				}
			}
			
			if (GameObject.Find ("sair").guiTexture.HitTest (fp)) {
			
				if (!GameObject.Find ("sair").guiTexture.HitTest (tp)){
					fp = new Vector3(3000,3000,0);
				}
			
				if (toqueSolto == true)
				{
					sai = true;
					
					fade.FadeToLevel ("ExitLevel");
					
					fp = new Vector3(1000,1000,0);
				} 
			}
		}
		
	}
	
	IEnumerator esperaComentario(){
		
		
		// Plays "botaoTrans" on both buttons 1.5 s after the result appears; a restart plays
		// "buttonOK" on them again.
		yield return new WaitForSeconds(1.5f);
		
		GameObject.Find ("sair").GetComponent<Animator>().Play("botaoTrans");
		GameObject.Find ("SairAjust").GetComponent<Animator>().Play ("botaoTrans");
		
		
	}
	
	/// <summary>
	/// Sets the instruction texts for "e" or "s"; any other value leaves the scene's texts as they
	/// are.
	/// </summary>
	void aplicaIdioma(string valor) {
		
		
		if (valor =="e") {
			
			GameObject.Find ("textAjuste").guiText.text = "Please, try this \n test again!";
			
			GameObject.Find ("GtaxTr").guiText.text = "Tap the Ball when \n it passes the \n hoop!";
			
			GameObject.Find ("miriX").guiText.text = "Start";
			
		} else if (valor =="s") {
			
			GameObject.Find ("textAjuste").guiText.text = "Por favor, ajuste de nuevo!";
			
			GameObject.Find ("GtaxTr").guiText.text = "Toque en la pelotita cuando \npasar en la mitad!";
			
			GameObject.Find ("miriX").guiText.text = "Iniciar";
			
		}
		
	}
}
