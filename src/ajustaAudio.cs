using UnityEngine;
using System.Collections;

public class ajustaAudio : MonoBehaviour {
	
	private Vector3 fp;
	private Vector3 tp;
	private bool currentlyTouching = false;
	
	private bool calc = false;
	private bool aguarda = false;
	private bool aux = false;
	private float[] dif;
	private float som = 0f;
	private float adiant = 0f;
	private int cont = 0;
	private int ok1 = 0;
	
	
	private float[] anda;
	private float[] bota;
	
	private int qtde = 0;
	private int ajuste1 = 0;
	private GUIText feedback;
	private ScreenFade fad;
	
	private string resultado;
	private string lastresult;
	
	public GameObject audioSrc;
	
	private string idioma = "e";
	
	private float lastaAguarde = 0;
	private float lastaAguarde2 = 0;
	private float lastaAcalc = 0;
	private float temp = 0;
	
	private Animator botaoExit;
	
	private Transform barra;
	
	
	bool sai;
	
	
	// Use this for initialization
	void Start () {
		idioma = PlayerPrefs.GetString("idioma");
		
		bo(idioma);
		
		fad = this.GetComponent<ScreenFade>();
		
		feedback = GameObject.Find ("feedback").guiText;
		
		GameObject a = GameObject.Find ("sair");
		a.GetComponent<Animator>().Play("buttonOK");
		GameObject s = GameObject.Find ("SairAjust");
		s.GetComponent<Animator>().Play ("buttonOK");
		
		botaoExit = GameObject.Find ("botajust").GetComponent<Animator>();
		
		barra = GameObject.Find ("Ataj").transform;
		
		bota = new float[40];
		
		anda = new float[40];
		
		dif = new float[40];
		
	}

	// Update is called once per frame
	void Update () {
		
		if (sai) {
			return;
		}
		
		currentlyTouching = false;
		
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
				currentlyTouching = true;
			}
		}
		
		lastaAguarde = lastaAguarde + Time.deltaTime;
		
		
		// Runs while taps are still being collected; once calc is true only the two exit buttons
		// respond.
		if (!calc) {
			if (GameObject.Find ("botajust").guiTexture.HitTest( fp )){
				// Moving fp off-screen consumes the press, so one touch counts once and is not
				// re-registered on later frames.
				fp = new Vector3(1000,1000,0);
				if (!aguarda){
					aguarda = true;
					GameObject.Find ("miriX").transform.position = new Vector3(1.5f,0.10f,0);
					// First cue sounds 0.2 s after Start, then every 0.8 s; lastaAcalc advances
					// the slot index on the same 0.8 s grid.
					lastaAguarde2 = lastaAguarde+0.2f;
					lastaAcalc = lastaAguarde+0.8f;
				} else {
					if (aux) {
						// Only the first tap per slot is kept; a second tap in the same 0.8 s
						// window is ignored.
						if (bota[ajuste1]==0f){
							bota[ajuste1] = lastaAguarde;
						} else {
							Debug.Log ("tentou furar");
						}
						
					} 
				} 
			}
			
			if (aguarda) {
				
				if (lastaAguarde>lastaAguarde2){
					
					audio.Play();
					anda[ajuste1]=lastaAguarde;
					
					
					// The feedback text walks a fixed countdown; only when it reaches "1" and
					// clears does aux enable tap recording.
					if (feedback.text != string.Empty){
						if (feedback.text == "OK"){
							GameObject a = GameObject.Find ("sair");
							a.GetComponent<Animator>().Play("buttonOK");
							GameObject b = GameObject.Find ("SairAjust");
							b.GetComponent<Animator>().Play ("buttonOK");
							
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
							aux = true;
							GameObject b = GameObject.Find ("GtaxTr");
							b.transform.position = new Vector3(1.5f,0.8f,0);
							GameObject c = GameObject.Find ("miriS");
							c.transform.position = new Vector3(0f,0f,0);
							
							temp = 0f;
						}
						if (aux){
							// Resyncs the bar timer to the cue grid each beat, e.g. slot 3 gives
							// 4*0.8+0.2 = 3.4 s.
							temp = (ajuste1+1) * 0.8f+0.2f;
						}
					
						
					} 
					lastaAguarde2 = lastaAguarde + 0.8f;
				} else {
					if (aux) {
						temp = temp + Time.deltaTime;
					}
				}
				
				
				
				if (aux){ 
					// Scale reaches 0.8 when temp is 31.8 s, the full width set when calc
					// finishes.
					barra.localScale = new Vector3((temp*100f/31.8f * 0.8f)/100f,0.06f,1f);
				}
				
				
				
			
				if (lastaAguarde>lastaAcalc) {
					// ajuste1 advances only after the countdown ends, so countdown beats never
					// fill slots.
					if (feedback.text == string.Empty){
						ajuste1 = ajuste1 + 1;
					}
					if (ajuste1<39){
						lastaAcalc = lastaAguarde + 0.8f;
					} else {
						calc = true;
						barra.localScale = new Vector3(0.8f,0.06f,1f);
						
						GameObject.Find ("atj1").transform.position = new Vector3(1f,0,0);
						GameObject.Find ("atj2").transform.position = new Vector3(0,0,0);
						
						StartCoroutine(esperaComentario());
						
						// Slot 39 is never filled or read; a zero in either array means that beat
						// was missed.
						for (int i =0;i<39;i++) {
							if (bota[i]!=0 && anda[i]!=0) {
								dif[i] = bota[i]-anda[i];
								
								qtde++;
							} else {
								dif[i] = 0f;
							}
						}
						
						string o = string.Empty;
						
						// More than 20 of 39 beats must have a tap, or no result is saved.
						if (qtde > 20) {
						
							// For each tapped slot, counts the other tapped slots within 50 ms of
							// it; the slot with the most neighbours wins and adiant holds their
							// summed differences (the slot itself is excluded).
							for (int i =0; i<39;i++) {
								for (int j =0; j<39; j++) {
									if (i !=j && bota[i]!=0 && anda[i]!=0 && bota[j]!=0 && anda[j]!=0 && Mathf.Abs (dif[j] - dif[i])<0.05f) {
										lastresult = lastresult + " " + dif[j];
										som = som + dif[j];
										
										cont++;
										if (cont % 3 == 0) {
											lastresult = lastresult + "\n";
										}
									}
									
								}
							
								// Strict > keeps the earliest slot on ties.
								if (cont > ok1) {
									resultado = resultado + " " + i +  " " + cont + " " + som + "//";
									ok1 = cont;
									adiant =som;
								}
							
								cont = 0;
								som = 0f;
								lastresult = string.Empty;
							}
							
							
							// The winning cluster must hold more than a third of the valid taps.
							if (ok1 > qtde/3) {
								
								// Subtracts 0.166 s from the mean difference and divides by 1/48
								// s, so a mean of 0.2 s gives (0.034)/0.0208 ≈ 1.63, rounded to 2.
								float ddd = ((adiant/(float)ok1)-0.166f)/0.020833334f;
								int eee = (int)Mathf.Round (ddd);
								PlayerPrefs.SetInt ("deslocamento",eee);
								o = "Ajuste concluído.\n Média: ";
								
								if (idioma =="e") {
									o = "Adjustment\n completed.\n Average: ";
								} else if (idioma == "s"){
									o = "Ajuste\n concluído.\n Promedio: ";
								}
								
								GameObject.Find ("textAjustOk").guiText.text = o + "\n" + (adiant/(float)ok1) + "\nTL: " + eee + " ms";
							}
							else {
								o = "Ajuste não concluído.\n Tente novamente!";
								if (idioma =="e") {
									o = "Adjustment\n uncompleted.\n Try again!";
								} else if (idioma == "s"){
									o = "Ajuste\n no concluído.\n Intente otra vez!";
								}
								GameObject.Find ("textAjustOk").guiText.text = o;
							}
							
						} else {
							o = "Ajuste não concluído.\n Tente novamente!";
							if (idioma =="e") {
								o = "Adjustment\n uncompleted.\n Try again!";
							} else if (idioma == "s"){
								o = "Ajuste\n no concluído.\n Intente otra vez!";
							}
							GameObject.Find ("textAjustOk").guiText.text = o;
						}
					} 
				}
				
				
			}
		} else {
			if (GameObject.Find ("SairAjust").GetComponent<GUITexture>().HitTest( fp )){
				// Dragging off the button cancels it by moving fp far away.
				if (!GameObject.Find ("SairAjust").GetComponent<GUITexture>().HitTest( tp )){
					fp = new Vector3(3000,3000,0);
				}
				if (currentlyTouching) {
					GameObject a = GameObject.Find ("sair");
					a.GetComponent<Animator>().Play("buttonOK");
					GameObject b = GameObject.Find ("SairAjust");
					b.GetComponent<Animator>().Play ("buttonOK");
					
					GameObject d = GameObject.Find ("atj1");
					d.transform.position = new Vector3(0,0,0);
					GameObject e = GameObject.Find ("atj2");
					e.transform.position = new Vector3(1f,0,0);
					GameObject f = GameObject.Find ("GtaxTr");
					f.transform.position = new Vector3(0.5f,0.8f,0);
					GameObject g = GameObject.Find ("miriS");
					g.transform.position = new Vector3(1f,0,0f);
					GameObject h = GameObject.Find ("miriX");
					h.transform.position = new Vector3(0.5f,0.1f,0);
				
					feedback.text = "OK";
			
					// Resets every counter and array so a new run starts from a clean state;
					// lastaAguarde restarts at zero too.
					calc = false;
					aguarda = false;
					aux = false;
					ajuste1 = 0;
					qtde = 0;
					lastaAguarde = 0f;
					lastaAguarde2 = 0f;
					lastaAcalc = 0f;
					cont = 0;
					ok1 = 0;
					adiant = 0f;
					lastresult = string.Empty;
					resultado = string.Empty;
					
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
			
				if (currentlyTouching == true)
				{
					// Blocks all further Update work while the fade runs.
					sai = true;
					
					fad.FadeToLevel ("ExitLevel");
					
					fp = new Vector3(1000,1000,0);
				} 
			}
		}
		
	}
	
	IEnumerator esperaComentario(){
		
		
		// Delays the button animation so the result text shows first.
		yield return new WaitForSeconds(1.5f);
		
		GameObject a = GameObject.Find ("sair");
		a.GetComponent<Animator>().Play("botaoTrans");
		GameObject b = GameObject.Find ("SairAjust");
		b.GetComponent<Animator>().Play ("botaoTrans");
		
		
	}
	
	/// <summary>
	/// Only "e" and "s" are translated; any other value leaves the scene's default texts.
	/// </summary>
	void bo(string valor) {
		
		
		if (valor =="e") {
			
			GameObject b = GameObject.Find ("textAjuste");
			b.guiText.text = "Please, try this \n test again!";
			
			GameObject c = GameObject.Find ("GtaxTr");
			c.guiText.text = "Tap the Ball when \n it passes the \n hoop!";
			
			GameObject d = GameObject.Find ("miriX");
			d.guiText.text = "Start";
			
		} else if (valor =="s") {
			
			GameObject b = GameObject.Find ("textAjuste");
			b.guiText.text = "Por favor, ajuste de nuevo!";
			
			GameObject c = GameObject.Find ("GtaxTr");
			c.guiText.text = "Toque en la pelotita cuando \npasar en la mitad!";
			
			GameObject d = GameObject.Find ("miriX");
			d.guiText.text = "Iniciar";
			
		}
		
	}
}
