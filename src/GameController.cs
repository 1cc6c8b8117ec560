/*
 * Runs one play session of a lane-based rhythm game. Start sets up the track layout, the timing
 * offset and the UI, loads the song and chart, and starts a countdown coroutine that starts
 * playback. FixedUpdate reads the song time each physics step, spawns pooled notes from chart rows
 * ahead of time, moves them toward the button row, and judges hits, misses and held trails against
 * lane flags that Update sets from keys, touches and tilt. Scoring keeps a running total in
 * pontosTemp plus three parallel sums, checaPontosA/B/C; their rounded total caps what is shown
 * and saved, and combo, life and star-power state drive the multiplier, life bar and sticker
 * animations. When the chart runs out, telaFinal shows results, salvaPontuacao stores a local best
 * and enviaPontuacao posts it to the server, while pause, restart and result buttons are read
 * through botaoSolto hit tests.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine.UI;

public class GameController:MonoBehaviour {
		
	/********** Nota fretes **************/
	public GameObject nota;
	/// <summary>
	/// Index 0 is the normal head mesh and index 1 the star-power head; musicaNota and
	/// visualStarPower swap a note's head between them.
	/// </summary>
	public Mesh[] notaMesh;
	public GameObject rastroGC;
	/// <summary>
	/// Hit window along z: a note whose head lies between -15.5 and -10.6 can be struck. A note
	/// still pending when it passes below notaZDespawn counts as missed.
	/// </summary>
	private float notaZFinal = -10.6f;
	private float notaZDespawn = -15.5f;
	/// <summary>
	/// Start overwrites this with 16, 18 or 20 depending on style. One 1/48 s grid step moves a
	/// note velocidadeNota/50 units, so 20 gives 0.4 per step and 19.2 per second.
	/// </summary>
	private float velocidadeNota = 20f;
	private float notaZInicial;
	private float notaZAlvo;
	/// <summary>
	/// Set in Start to velocidadeNota * 0.96, which equals the per-second travel (48 steps ×
	/// velocidadeNota/50). A trail of tamanho seconds is therefore tamanho * notaTransformSize
	/// units long, matching the spacing of the heads.
	/// </summary>
	private float notaTransformSize;
	/// <summary>
	/// One step of a 1/48 s grid. arredonda floors note positions to it, FixedUpdate nudges the
	/// song time by it, and criaRastro counts trail chunks in it.
	/// </summary>
	private float intervaloNota = 0.020833334f;
	/********** / Nota fretes **************/
	
	/********** Placar **************/
	public static int savedPoints;
	public Text multiplicador;
	public Text combo;
	public Text pontos;
	public Text regressiva;
	public Text texto;
	/********** / Placar **************/
	
	/********** Mensagens **************/
	public GameObject msgFinal;
	/********** / Mensagens **************/
	
	/********** Outros controllers **************/
	Chart chart;
	Musica musica;
	ScreenFade Fade;
	/********** / Outros controllers **************/
	
	/********** Vetor nota **************/
	private List<Transform> notas;
	private List<Transform> notasDir;
	private List<Transform> notasRastro;
	/********** / Vetor nota **************/
	
	public static bool paused;
	public static bool gameEnded;
	
	public Material cinza;
	public Material cinzaEsc;
	public Material starPowerMaterial;
	/// <summary>
	/// Indices used below: 0-4 are lane colours, 5-9 the star-power colours (fret + 5), 10 is notes
	/// during active star power, 11/12 the normal and star-power particles, and 13/14 the normal
	/// and star-power multiplier text.
	/// </summary>
	public Material[] notaCor;
	public GameObject audioSrc;
	public GameObject audioErro;
	public AudioClip[] sons;
	public Sprite[] multTxtr;
	public Sprite[] marcaTxtr;
	public Texture[] listaTextura;
	public Sprite[] fretBt;
	public GameObject finalScreenGO;
	public GameObject pauseControlGO;
	public GameObject canvasGO;
	public GameObject scrMediaGO;
	
	/// <summary>
	/// Next chart row to spawn. Rows are spawned strictly in order, and only reinicia sets this
	/// back to 0.
	/// </summary>
	private int linhaProx;
	private int comboNum;
	/// <summary>
	/// Each hit increments exactly one of comboVerifA/comboVerifB by a random pick, and every reset
	/// clears both along with comboNum, so their sum normally equals comboNum. The combo text, band
	/// and best combo use the smaller value when they differ.
	/// </summary>
	private int comboVerifA;
	private int comboVerifB;
	private int comboAnterior;
	private int multiplicadorAux;
	private int multiplicadorAnterior;
	/// <summary>
	/// Running score, kept as a float because trail chunks add fractions. checaPontosA/B/C get the
	/// same amounts split by the random sorteio, and the displayed and saved score never exceed
	/// their rounded total.
	/// </summary>
	private float pontosTemp;
	private int pontosDispTemp;
	/// <summary>
	/// 4 means no countdown is running; Update accepts lane input only at 4, and contagemRegressiva
	/// counts it down to 1.
	/// </summary>
	private int regressivaVal;
	private float checaPontosA;
	private float checaPontosB;
	private float checaPontosC;
	private float pontosRastro;
	private float pontosRastroTemp;
	private int sorteio;
	/// <summary>
	/// (3000,3000) is the no-touch value for both positions: it lies outside any button, and Update
	/// tests x &lt; 2900 to detect a real touch.
	/// </summary>
	private Vector3 posicaoPrimeiroToque;
	private Vector3 posicionTouchFirst;
	private float tempoNota;
	private float tempoNotaAnterior;
	private float tempoSPAnterior;
	private float tempoAcerto;
	private float tempoAcertoAux;
	private float tempoAcertoOriginal;
	/// <summary>
	/// True from a restart until its countdown finishes. During that time FixedUpdate skips all
	/// song-time and note processing.
	/// </summary>
	private bool reiniciando;
	private bool jogando;
	private bool liberarPauseButtons;
	private bool semVida;
	private bool toqueSolto;
	private bool fimAvisado;
	/// <summary>
	/// Replaced in Start by a stored style string when one exists. The style picks the three-,
	/// four- or five-lane layout, the note speed and the lane x positions.
	/// </summary>
	private string estiloJogar = ResourceBootstrap.LookupString(15300);
	private int idMusica;
	private int tipoMusica;
	private NumberFormatInfo numberFormatInfo = CultureInfo.InvariantCulture.NumberFormat;
	private int backgroundAux;
	/// <summary>
	/// Starts at 31. Each hit adds 1 up to 60, and each miss or wrong strum takes 2. Once it is at
	/// or below 0, the next loss runs fimDeVida instead of subtracting.
	/// </summary>
	private int vida = 31;
	private int performanceEstado;
	private int performanceEstadoAnterior;
	private float aspectRatio;
	private bool playerTouchESC;
	private bool pausaPronta;
	private int maiorCombo;
	private int porcentagem;
	private int notasAcertadas;
	private int notasAcertadasSP;
	private int errosDisparo;
	private int notasPerdidas;
	
	/********** Controle dos frets **************/
	private bool[] fretAperta;
	private bool[] fretAtivo;
	private bool[] fretDisparo;
	private float[] fretTimer;
	/// <summary>
	/// Fixed at 5 in Start. Three- and four-lane styles keep all five slots and park the unused
	/// ones off the track.
	/// </summary>
	private int fretNumTotal;
	private Transform[] fretTransform;
	private SpriteRenderer[] fretSB;
	private Renderer[] rend;
	private ParticleSystem[] ps;
	/// <summary>
	/// Per-lane hit-flash objects. atualizaPosicao places their parents and completaSP plays their
	/// animators.
	/// </summary>
	private Transform[] final;
	private Material[] fretMat;
	/********** / Controle dos frets **************/
	
	private Animator leftAnim;
	private Color corParticulaSP;
	private Color corParticulaNormal;
	private bool guitarraAtiva = true;
	private Image multiplicadorImg;
	private Transform msgCombo;
	private Transform barraVida;
	private Transform rodas;
	private RectTransform rodasr;
	private Animator lifeAnim;
	private Animator stickerLAnim;
	private Animator stickerRAnim;
	private Animator rodasAnim;
	private Image performanceMarca;
	private Button botaoPausa;
	private Material backMat;
	private float ajusteSinc;
	/// <summary>
	/// Realtime timestamp before which menu buttons ignore another release; each accepted press
	/// pushes it 0.3 s (0.8 s for the options button) ahead.
	/// </summary>
	private float tempoCancelarDisparo;
	private bool usandoTeclado;
	private int adNetwork;
	/// <summary>
	/// Awake sets this to 0 when it records today's day. The first gameplay step past one second of
	/// song time then sets it back to 1 and stores 0 under the same day key.
	/// </summary>
	private int controlePlayAd = 1;
	private int diaHoje;
	/// <summary>
	/// Spin angle in degrees for star-power heads. Update adds 2 per unpaused frame and wraps it to
	/// stay within 0-360.
	/// </summary>
	private int rotacaoSP;
	private string idioma = ResourceBootstrap.LookupString(15306);
	private string urlServidor = ResourceBootstrap.LookupString(15305);
	
	/********** Star power **************/
	private bool sequenciaIniciada;
	private bool sequenciaSPAberta;
	private int totalSequenciasSP;
	private int tamanhoSequenciaSP;
	private int notaSPAlvo;
	private int notaSPAcertos;
	private int sequenciaPerdida;
	private int spCarga;
	private int spConsumido;
	private bool spAtivo;
	private float spFim;
	private float spRestante;
	private float brilhoSP;
	private bool brilhoDescendo;
	private bool avisoSPFim;
	private int stickerVA;
	private int sequenciasCompletas;
	private string spRegistro = string.Empty;
	private int spUltimaNota;
	/********** / Star power **************/
	
	private int contaFramesInclinacao;
	/// <summary>
	/// 10 marks that no accelerometer baseline has been sampled yet. Tilt checks are skipped until
	/// Update samples one.
	/// </summary>
	private float inclinacaoY = 10f;
	private bool inclinacaoDesviou;
	private float escalaCamera = 1f;
	private int inclinacaoSP;
	private int contaTeclas;
	/// <summary>
	/// 0 means not yet decided, 1 sent, 2 not sent or failed, 3 skipped by a stored flag, and 4 or
	/// 5 rejected by the score checks in salvaPontuacao. Results buttons wait for a non-zero value.
	/// </summary>
	private int statusEnvio;
	private MediaPlayerCtrl mediaPlayer;
	/// <summary>
	/// True means no background movie. mediaPlayer is only created and used when this is false.
	/// </summary>
	private bool forcaSai = true;
	private bool movieSincronizado;
	private float timeSinceLevelLoadMoviescr;
	private bool fadeIniciado;
	
	/// <summary>
	/// Points added to two of the three parallel sums on a hit, chosen by sorteio (1: A and B, 2: A
	/// and C, 3: C and B) and indexed by combo band minus one. In every band each pair adds up to
	/// pontosFaixa: for band 1, 2+3, 1+4 and 3+2 are all 5. So the parallel total grows exactly as
	/// much as pontosTemp.
	/// </summary>
	private static readonly float[] acertoA1 = { 2f, 4f, 11f, 8f };
	private static readonly float[] acertoB1 = { 3f, 6f, 4f, 12f };
	private static readonly float[] acertoA2 = { 1f, 7f, 2f, 9f };
	private static readonly float[] acertoC2 = { 4f, 3f, 13f, 11f };
	private static readonly float[] acertoC3 = { 3f, 5f, 8f, 4f };
	private static readonly float[] acertoB3 = { 2f, 5f, 7f, 16f };
	/// <summary>
	/// Base points per hit for combo bands 1-4, doubled during active star power.
	/// </summary>
	private static readonly float[] pontosFaixa = { 5f, 10f, 15f, 20f };
	/// <summary>
	/// Points per 1/48 s chunk of a held trail for combo bands 1-4.
	/// </summary>
	private static readonly float[] pontosRastroFaixa = { 0.01f, 0.02f, 0.03f, 0.04f };
	
    void Awake() {
		 try { 
				// Stored ad provider index: 0 is Unity Ads, 1 is AdColony, as used by
				// AdColonyVideoStatus.
				adNetwork = PlayerPrefs.GetInt(ResourceBootstrap.LookupString(15154));
				diaHoje = System.DateTime.Now.Day;
				// With Unity Ads chosen and already ready, the daily AdColony setup below is
				// skipped.
				if( adNetwork == 0 && Advertisement.IsReady(null) )
					return;
				// Runs at most once per calendar day, and only with connectivity. It compares
				// today's day of month with the stored one and stores the new day before
				// configuring AdColony.
				if( Application.internetReachability != NetworkReachability.NotReachable && diaHoje != PlayerPrefs.GetInt(ResourceBootstrap.LookupString(15163)))
			 	{
					controlePlayAd = 0;
					PlayerPrefs.SetInt(ResourceBootstrap.LookupString(15163),diaHoje);
					PlayerPrefs.Save();
					AdColony.Configure( ResourceBootstrap.LookupString(15143),
						ResourceBootstrap.LookupString(15133),
						new string[] { ResourceBootstrap.LookupString(15223) });
				}
		 } catch (System.Exception e) {
               // Setup failures are only logged, so the scene still starts without ads.
               Debug.LogException(e);
       }
	}
	
	/// <summary>
	/// Returns whether any rewarded video can be shown. It prefers the stored provider (0 = Unity
	/// Ads, 1 = AdColony). If that one is not ready but the other is, it switches
	/// adNetwork to the one that is.
	/// </summary>
	private bool AdColonyVideoStatus()
	{
	    bool result = false;
	    
		if( adNetwork == 0 && Advertisement.IsReady(null) )
		{
		    result = true;
		}
		else if( adNetwork == 1 && AdColony.IsV4VCAvailable(ResourceBootstrap.LookupString(15223)) )
		{
		    result = true;
		}
		else if(Advertisement.IsReady(null))
		{
		    result = true;
		    adNetwork = 0;
		}
		else if(AdColony.IsV4VCAvailable(ResourceBootstrap.LookupString(15223)))
		{
		    result = true;
		    adNetwork = 1;
		}
		return result;
	}
	
	/// <summary>
	/// value 0 shows a Unity Ads video whose result is only logged; value 1 shows an AdColony V4VC
	/// video; other values show nothing. Callers pass adNetwork after AdColonyVideoStatus has
	/// switched it to a ready provider.
	/// </summary>
	private void AdColonyVideoShow(int value)
	{
		if(value == 0 )
		{
		    ShowOptions options = new ShowOptions();
         	options.resultCallback = HandleShowResult;
         
         	Advertisement.Show(null, options);
		}
		else if(value == 1 )
		{
		    AdColony.ShowV4VC(false,ResourceBootstrap.LookupString(15223));
		}
	}
	
	void Start() {
		// forcaSai starts true. A stored 1 turns it off so the background movie can play, but the
		// OS version check below can turn it back on.
		if( FileNameResolver.GetInt(ResourceBootstrap.LookupString(15208)) == 1 )
			forcaSai = false;
		timeSinceLevelLoadMoviescr = Time.timeSinceLevelLoad;
		
		string opSys = SystemInfo.operatingSystem;
		// The version is the two characters 4 after the looked-up marker's start. Without the
		// marker, or without a number there, osVer stays 0.
		int posOpSys = SystemInfo.operatingSystem.IndexOf(ResourceBootstrap.LookupString(15195));
		int osVer = 0;
		if( posOpSys >= 0 && posOpSys + 6 <= opSys.Length )
			int.TryParse( opSys.Substring(posOpSys+4,2), out osVer );
		// Example: with the marker found and the two digits after it reading 13, osVer is 13 and
		// the movie is skipped. With 14 or more, the movie prefab is instantiated and a scene
		// object is hidden.
		if( osVer < 14 || forcaSai )
		{
			forcaSai = true;
		}
		else
		{
			GameObject movieGO = Instantiate(scrMediaGO) as GameObject;
			mediaPlayer = movieGO.GetComponent<MediaPlayerCtrl>();
			GameObject.Find(ResourceBootstrap.LookupString(15196)).SetActive(false);
		}
		
		// A stored aspect ratio of 0 keeps the field at its default 0, which leaves the full
		// viewport.
		if (PlayerPrefs.GetFloat(ResourceBootstrap.LookupString(15179)) != 0) {
            aspectRatio = PlayerPrefs.GetFloat(ResourceBootstrap.LookupString(15179));
		}
		// Tall ratios shrink the camera viewport height: 7.0 gives 90% and escalaCamera 0.9, while
		// 9.0 or more gives 60% and 0.6. escalaCamera later selects the hit-flash placement in
		// atualizaPosicao.
		if( aspectRatio >= 6.5 )
		{
			if( aspectRatio < 9f ) {
				Camera.main.rect = new Rect(0.0f,0.0f,1.0f,0.9f);
				escalaCamera = 0.9f;
			} else {
				Camera.main.rect = new Rect(0.0f, 0.0f, 1.0f, 0.6f);
				escalaCamera = 0.6f;
			}
		}
		
	    if( Application.platform != RuntimePlatform.WindowsEditor )
	    	BannerAd.Show(false);
	
		idioma = PlayerPrefs.GetString(ResourceBootstrap.LookupString(15180));
 		tradutor(idioma);
				
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		// -1 is Unity's never-sleep value, so the screen stays on during play; pause and results
		// set 60 seconds instead.
		Screen.sleepTimeout = -1;

        // Chart, Musica and ScreenFade must sit on this same GameObject, since GetComponent does
        // not search elsewhere.
        chart = GetComponent<Chart>();
		musica = GetComponent<Musica>();
		Fade = GetComponent<ScreenFade>();
		
		notas = new List<Transform>();
		notasDir = new List<Transform>();
		notasRastro = new List<Transform>();
		
		/********** Controle dos frets **************/
		fretNumTotal = 5;
		fretAperta = new bool[fretNumTotal];
		fretAtivo = new bool[fretNumTotal];
		fretDisparo = new bool[fretNumTotal];
		fretTimer = new float[fretNumTotal];
		fretTransform = new Transform[fretNumTotal];
		fretSB = new SpriteRenderer[fretNumTotal];
		rend = new Renderer[fretNumTotal];
		ps = new ParticleSystem[fretNumTotal];
		final = new Transform[fretNumTotal];
		fretMat = new Material[fretNumTotal];
		
		// Each lane's objects are found by a looked-up name plus the lane number 1-5. The trail
		// glow renderer starts hidden and is shown only while a trail is held.
		for (int contFrets = 0; contFrets < fretNumTotal; contFrets++) {
			fretAperta[contFrets] = false;
			fretAtivo[contFrets] = false;
			fretDisparo[contFrets] = false;
			fretTransform[contFrets] = GameObject.Find(ResourceBootstrap.LookupString(15031) + (contFrets + 1)).transform;
			fretSB[contFrets] = GameObject.Find(ResourceBootstrap.LookupString(15032) + (contFrets + 1)).GetComponent<SpriteRenderer>();
			fretMat[contFrets] = fretTransform[contFrets].GetComponent<Frets>().cor;
			rend[contFrets] = fretTransform[contFrets].Find(ResourceBootstrap.LookupString(15011)).renderer;
			rend[contFrets].enabled = false;
			ps[contFrets] = fretTransform[contFrets].Find(ResourceBootstrap.LookupString(15018)).particleSystem;
			final[contFrets] = GameObject.Find(ResourceBootstrap.LookupString(15020) + (contFrets+1) + ResourceBootstrap.LookupString(14993)).transform;
		}
		
		multiplicadorImg = GameObject.Find(ResourceBootstrap.LookupString(15003)).GetComponent<Image>();
		msgCombo = GameObject.Find(ResourceBootstrap.LookupString(14981)).transform;
		barraVida = GameObject.Find(ResourceBootstrap.LookupString(14990)).transform;

		rodas = GameObject.Find(ResourceBootstrap.LookupString(15088)).transform;
		rodasr = rodas.GetComponent<RectTransform>();
		rodasAnim = rodas.GetComponent<Animator>();
		
		performanceMarca = GameObject.Find(ResourceBootstrap.LookupString(15097)).GetComponent<Image>();
		botaoPausa = GameObject.Find(ResourceBootstrap.LookupString(15699)).GetComponent<Button>();
		backMat = GameObject.Find(ResourceBootstrap.LookupString(15078)).renderer.material;
		leftAnim = GameObject.Find(ResourceBootstrap.LookupString(15084)).GetComponent<Animator>();
		lifeAnim = GameObject.Find(ResourceBootstrap.LookupString(15066)).GetComponent<Animator>();
		stickerLAnim = GameObject.Find(ResourceBootstrap.LookupString(15040)).GetComponent<Animator>();
		stickerRAnim = GameObject.Find(ResourceBootstrap.LookupString(15054)).GetComponent<Animator>();
		
		botaoPausa.onClick.AddListener(TaskOnClick);
		
		if( FileNameResolver.GetString(ResourceBootstrap.LookupString(14900)) != string.Empty )
			estiloJogar = FileNameResolver.GetString(ResourceBootstrap.LookupString(14900));
		if( FileNameResolver.GetInt(ResourceBootstrap.LookupString(14880)) != 0 )
			savedPoints = FileNameResolver.GetInt(ResourceBootstrap.LookupString(14880));
		
		GameObject.Find(ResourceBootstrap.LookupString(14889)).guiText.text = "" + savedPoints;
		
		// Three layouts. A value of 50 puts a fret, line or button far off the track: the first
		// style uses lanes 0-2, the second 0-3, and the third all five.
		if (estiloJogar == ResourceBootstrap.LookupString(15300)) 
		{
			montaPista(new float[] { 1f, 4f, 7f, 50f, 50f },
			           new float[] { -1.5f, 1.5f, 50f, 50f },
			           4.8f, 9.6f,
			           new float[] { -3f, 0f, 3f, 50f, 50f },
			           ResourceBootstrap.LookupString(15300), 5.56f);
		} 
		else if (estiloJogar == ResourceBootstrap.LookupString(13709)) 
		{
			montaPista(new float[] { -0.125f, 2.625f, 5.375f, 8.125f, 50f },
			           new float[] { -2.75f, 0f, 2.75f, 50f },
			           5.7f, 11.5f,
			           new float[] { -4.125f, -1.375f, 1.375f, 4.125f, 50f },
			           ResourceBootstrap.LookupString(13709), 6.5f);
		}
		else 
		{
			montaPista(new float[] { -1f, 1.5f, 4f, 6.5f, 9f },
			           new float[] { -3.75f, -1.25f, 1.25f, 3.75f },
			           6.4f, 12.7f,
			           new float[] { -5f, -2.5f, 0f, 2.5f, 5f },
			           ResourceBootstrap.LookupString(13811), 7.2f);
		}
		// Only when this stored flag is 1 do star-power notes, charges, sticker animations and the
		// wheel meter take part; otherwise their scene objects are turned off here.
		stickerVA = FileNameResolver.GetInt(ResourceBootstrap.LookupString(13809));
		if( stickerVA != 1 )
		{
			GameObject.Find(ResourceBootstrap.LookupString(13816)).SetActive(false);
			GameObject.Find(ResourceBootstrap.LookupString(13794)).SetActive(false);
			GameObject.Find(ResourceBootstrap.LookupString(13802)).SetActive(false);
			GameObject.Find(ResourceBootstrap.LookupString(13778)).SetActive(false);
			GameObject.Find(ResourceBootstrap.LookupString(15088)).SetActive(false);
			GameObject.Find(ResourceBootstrap.LookupString(13727)).SetActive(false);
			GameObject.Find(ResourceBootstrap.LookupString(13700)).SetActive(false);			
		}
		inclinacaoSP = FileNameResolver.GetInt(ResourceBootstrap.LookupString(13787));
		// A stored 0 (never set) becomes 1, so tilt activation is on by default; 2 means off.
		if (inclinacaoSP == 0) 
			inclinacaoSP = 1;
		
		if( inclinacaoSP == 1 )
			GameObject.Find(ResourceBootstrap.LookupString(13761)).guiText.text = ResourceBootstrap.LookupString(13619);
		else
			GameObject.Find(ResourceBootstrap.LookupString(13761)).guiText.text = "";
		
		regressiva.text = "";
		multiplicador.text = ResourceBootstrap.LookupString(13617);
		
		linhaProx = 0;
		regressivaVal = 4;
		tempoNota = 0;
		
		maiorCombo = 0;
		porcentagem = 0;
		notasAcertadas = 0;
		notasAcertadasSP = 0;
		errosDisparo = 0;
		notasPerdidas = 0;

		// Base lead time per style, equal to the time a note needs to travel from spawn z 24 to
		// the button row at z -12. With 16, 18 or 20 speed that is 36/15.36 ≈ 2.343, 36/17.28 ≈
		// 2.083 and 36/19.2 = 1.875 seconds.
		tempoAcertoAux = 2.343f;
		if( estiloJogar == ResourceBootstrap.LookupString(15300) ){
			velocidadeNota = 16f;
			tempoAcertoAux = 2.343f;
		}
		else if( estiloJogar == ResourceBootstrap.LookupString(13709) ){
			velocidadeNota = 18f;
			tempoAcertoAux = 2.083f;
		}
		else{
			velocidadeNota = 20f;
			tempoAcertoAux = 1.875f;
		}
		
		// Example for the five-lane style with a stored step count of 0, a stored float of 0 and
		// savedPoints 3: 1.875 - 0.2 = 1.675 is both tempoAcertoOriginal and tempoAcertoAux, and
		// tempoAcerto = 1.675 - 0.0625 = 1.6125. With every offset at 0, a note reaches z -12 0.2
		// s after its chart time.
		tempoAcertoAux = tempoAcertoAux - 0.2f;
		tempoAcertoAux = tempoAcertoAux - (FileNameResolver.GetInt(ResourceBootstrap.LookupString(13623)) * 0.02083f);
		tempoAcertoOriginal = tempoAcertoAux;
		tempoAcertoAux = tempoAcertoAux + FileNameResolver.GetFloat(ResourceBootstrap.LookupString(13629));
		tempoAcerto = tempoAcertoAux - (savedPoints * 0.02083f);
		
		notaTransformSize = velocidadeNota * 0.96f;
		// Spawn depth for every note; FixedUpdate's position formula gives z 24 when song time +
		// tempoAcerto equals the note's chart time.
		notaZInicial = 24f;

        GameObject.Find(ResourceBootstrap.LookupString(13609)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13588));
		GameObject.Find(ResourceBootstrap.LookupString(13597)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
        GameObject.Find(ResourceBootstrap.LookupString(13686)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
        GameObject.Find(ResourceBootstrap.LookupString(13695)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
        GameObject.Find(ResourceBootstrap.LookupString(13672)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		GameObject.Find(ResourceBootstrap.LookupString(13655)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));
		GameObject.Find(ResourceBootstrap.LookupString(13637)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		GameObject.Find(ResourceBootstrap.LookupString(13494)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		
		finalScreenGO.SetActive(false);
		pauseControlGO.SetActive(false);

		// Net effect of the offsets applied after tempoAcertoOriginal, with the sign flipped; in
		// the example above, -(1.6125 - 1.675) = 0.0625. It is passed to musica.Load.
		ajusteSinc = (tempoAcerto - tempoAcertoOriginal) * -1.0f;
		corParticulaSP = new Color(0.5f,1.0f,0.98f,1.0f);
		corParticulaNormal = new Color(1.0f,0.5f,0.5f,1.0f);
		
		// Gameplay starts with pause buttons dimmed and disabled; FixedUpdate enables them once
		// song time passes one second.
		jogando = true;
		setPauseButtonAlfa(0);
		
		idMusica = FileNameResolver.GetInt(ResourceBootstrap.LookupString(13500));
		tipoMusica = FileNameResolver.GetInt(ResourceBootstrap.LookupString(13479));
		
		// Both loads start here, but FixedUpdate does nothing with notes until chart.IsLoaded
		// reports true; a failed chart sends the scene to another level instead.
		musica.Load(idMusica,tipoMusica,ajusteSinc);
        chart.Load(idMusica,estiloJogar,tipoMusica);
		
		StartCoroutine(contagemRegressiva(true));
	}//Inicia tudo ao abrir o jogo
	
	/// <summary>
	/// Positions the track for one style. fretX and botaoX need five entries and linhaX four. The
	/// loops index them up to those counts, and fretX is read through fretNumTotal, which must
	/// already be 5.
	/// </summary>
	private void montaPista(float[] fretX, float[] linhaX, float lateral, float largura, float[] botaoX, string estilo, float enfeite)
	{
		for (int i = 0; i < fretNumTotal; i++)
			fretTransform[i].localPosition = new Vector3(fretX[i], 0f, 1.5f);
		
		int[] linhas = { 14869, 14877, 14853, 14861 };
		for (int i = 0; i < linhas.Length; i++)
			GameObject.Find(ResourceBootstrap.LookupString(linhas[i])).transform.localPosition = new Vector3(linhaX[i], 0f, 8f);
		
		GameObject.Find(ResourceBootstrap.LookupString(14965)).transform.localPosition = new Vector3(-lateral, 0f, 6.4f);
		GameObject.Find(ResourceBootstrap.LookupString(14973)).transform.localPosition = new Vector3(lateral, 0f, 6.4f);
		
		GameObject.Find(ResourceBootstrap.LookupString(14949)).transform.localScale = new Vector3(largura, 45f, 8f);
		
		int[] botoes = { 14928, 14939, 14914, 14917, 14924 };
		for (int i = 0; i < botoes.Length; i++)
			GameObject.Find(ResourceBootstrap.LookupString(botoes[i])).transform.localPosition = new Vector3(botaoX[i], 0.031f, -12f);
		
		int[] pressionados = { 13751, 13759, 13735, 13743, 13719 };
		for (int i = 0; i < pressionados.Length; i++)
			GameObject.Find(ResourceBootstrap.LookupString(pressionados[i])).transform.localPosition = new Vector3(botaoX[i], 0.032f, -12f);
		
		// Hit-flash placement depends on the camera scale chosen in Start, so Start must set
		// escalaCamera before calling montaPista.
		atualizaPosicao(escalaCamera, estilo);
		
		GameObject.Find(ResourceBootstrap.LookupString(13727)).transform.position = new Vector3(-enfeite, 0f, 0f);
		GameObject.Find(ResourceBootstrap.LookupString(13700)).transform.position = new Vector3(enfeite, 0f, 0f);
	}
	
	/// <summary>
	/// Spawns one note from a chart row: fret is the lane, tamanho the hold length in seconds (0
	/// for none), and especial 1 marks a star-power note. It adds one entry to each of the three
	/// parallel lists.
	/// </summary>
	private void musicaNota(int linha, int fret, float tamanho, int especial)
	{
		bool notaEspecial = false;
		float notaX = 0f;
		// Lane x per style. In the three- and five-lane styles these equal the button positions
		// set in montaPista; the four-lane values are rounded to 4.1.
		if( fret == 0 )
		{
			if (estiloJogar == ResourceBootstrap.LookupString(15300)) {
				notaX = -3f;
			} else if (estiloJogar == ResourceBootstrap.LookupString(13709)) {
				notaX = -4.1f;
			} else {
				notaX = -5f;
			}
		}
		else if( fret == 1 )
		{
			if (estiloJogar == ResourceBootstrap.LookupString(15300)) {
				notaX = 0f;
			} else if (estiloJogar == ResourceBootstrap.LookupString(13709)) {
				notaX = -1.375f;
			} else {
				notaX = -2.5f;
			}
		}else if( fret == 2 )
		{
			if (estiloJogar == ResourceBootstrap.LookupString(15300)) {
				notaX = 3f;
			} else if (estiloJogar == ResourceBootstrap.LookupString(13709)) {
				notaX = 1.375f;
			} else {
				notaX = 0f;
			}
		}else if( fret == 3 )
		{
			if (estiloJogar == ResourceBootstrap.LookupString(13709)) {
				notaX = 4.1f;
			} else {
				notaX = 2.5f;
			}
		} else if ( fret == 4 ) {
			notaX = 5f;
		}
		
		Vector3 notaTransformPosition = new Vector3(notaX, 0.1f, notaZInicial);

		Transform notaTransform = PathologicalGames.PoolManager.Pools[ResourceBootstrap.LookupString(13484)].Spawn(nota.transform,
		                                           notaTransformPosition,
		                                           Quaternion.identity);
		
		// Called before anything is added to notas, because criaRastro adds this note's
		// notasRastro entry (possibly null). The notasDir and notas adds below keep all three
		// lists the same length.
		criaRastro(notaTransform, tamanho, fret);
			
		Nota EscNota = notaTransform.GetComponent<Nota>();
		EscNota.qNota = fret;
		EscNota.acertada = 0;
		EscNota.acertRastro = 0;
		EscNota.status = 0;
		// acertRastro: 0 trail not yet held, 1 being held, 2 released or used up, 3 no trail at
		// all.
		if (tamanho == 0f) {
            EscNota.acertRastro = 3;
        }
		notasDir.Add(notaTransform.transform.Find(ResourceBootstrap.LookupString(13466)));
			
		if (especial == 1 && stickerVA == 1) {
			// The star-power look is skipped only for notes that join the currently open sequence
			// after it has been marked lost.
			if (!sequenciaSPAberta || (sequenciaSPAberta && sequenciaPerdida != totalSequenciasSP)) {
				notasDir[notasDir.Count - 1].GetComponent<MeshFilter>().mesh = notaMesh[1];
				notasDir[notasDir.Count - 1].renderer.material = notaCor[fret + 5];
			}
			// notaSP is the note's 1-based position inside its sequence. acertaNota uses it as the
			// hit count a finished sequence needs.
			tamanhoSequenciaSP++;
			EscNota.notaSP = tamanhoSequenciaSP;

			notaEspecial = true;
			
			// notaSPab codes: 1 opens a multi-note sequence, 2 is a middle note, 3 closes an open
			// sequence, 4 is a single-note sequence. A special note in the last chart row gets no
			// code. totalSequenciasSP counts the sequences that have started.
			if (linha + 1 < chart.GetRowCount()) {
				if ((int)chart.GetCell(linha + 1, 3) == 0 ) {
					if (!sequenciaSPAberta) {
						EscNota.notaSPab = 4;
						totalSequenciasSP++;
					} else {
						EscNota.notaSPab = 3;
					}
				} else {
					if (!sequenciaSPAberta) {
						EscNota.notaSPab = 1;
						sequenciaSPAberta = true;
						totalSequenciasSP++;
					} else {
						EscNota.notaSPab = 2;
					}
				}
			}
			// Recorded even when the row has no code, so visualStarPower can match notes against
			// sequenciaPerdida.
			EscNota.notaSPseq = totalSequenciasSP;
		}
		// Any normal note closes an open sequence and resets the running length, so the next
		// special note starts a new sequence.
		if (notaEspecial == false) {
			if( notasDir[notasDir.Count-1].GetComponent<MeshFilter>().mesh.name != ResourceBootstrap.LookupString(13471) )
          		notasDir[notasDir.Count-1].GetComponent<MeshFilter>().mesh = notaMesh[0];
			notasDir[notasDir.Count-1].renderer.material = notaCor[fret];	
			EscNota.notaSP = 0;
			EscNota.notaSPab = 0;
			sequenciaSPAberta = false;
			tamanhoSequenciaSP = 0;
		}
		
		notasDir[notasDir.Count-1].transform.eulerAngles = new Vector3(0f,0f,0f);
		// The chart row is stored in the name as a looked-up prefix plus the row number.
		// FixedUpdate strips the prefix and parses the row back, so the prefix must not change
		// between spawn and parse.
		notaTransform.name = ResourceBootstrap.LookupString(13449) + linha;
		notas.Add(notaTransform);
	}
	
	/// <summary>
	/// Builds a hold trail for a note, or stores null so the parallel lists stay aligned.
	/// </summary>
	private void criaRastro(Transform notaTransform, float tamanho, int fret)
	{
		if( tamanho == 0f)
		{
			notasRastro.Add(null);
			return;
		}
		
		Transform rastroTransform = PathologicalGames.PoolManager.Pools[ResourceBootstrap.LookupString(13484)].Spawn(rastroGC.transform,
		                                                       Vector3.zero,
		                                                       Quaternion.identity);
		
		// Example: tamanho 0.5 s at speed 20 gives a trail 9.6 units long and rastroQtd =
		// round(0.5 / (1/48) - 8) = 16 scoring chunks.
		float tempRastroY = notaTransformSize * tamanho;
		notaTransform.GetComponent<Nota>().rastroQtd = (int)Mathf.Round( tamanho / intervaloNota - 8f ); 
		
		rastroTransform.localScale = new Vector3(0.2f, tempRastroY, 0.0f);
		// The 90° turn about x lays the sprite's y length along world z. Placing it at half its
		// length puts one end at the head, with the trail stretching behind it.
		rastroTransform.Rotate(90f,0f,0f);
		rastroTransform.parent = notaTransform.transform;
		
		rastroTransform.localPosition = new Vector3(0f, -0.07f, rastroTransform.localScale.y/2);
		rastroTransform.renderer.material = fretMat[fret];
		rastroTransform.name = ResourceBootstrap.LookupString(13452);
		notasRastro.Add(rastroTransform);
	}

	/// <summary>
	/// Shows 3, 2, 1 at 0.8 s intervals by restarting itself with inicio false. Example:
	/// regressivaVal 4 waits 1 s (0.3 s on resume), shows 3, then the restarts show 2 and 1, after
	/// which it runs the resume block below.
	/// </summary>
	IEnumerator contagemRegressiva(bool inicio)
	{
		if( inicio && regressivaVal == 4 )
			yield return new WaitForSeconds(1f);
		else if( regressivaVal == 4 )
			yield return new WaitForSeconds(0.3f);
		
		regressivaVal--;
		regressiva.text = "" + regressivaVal;
		tocaSFX(4);
		yield return new WaitForSeconds(0.8f);
		
		// The recursion passes false, and regressivaVal is no longer 4, so the later ticks skip
		// the first wait.
		if( regressivaVal > 1 )
		{
			StartCoroutine(contagemRegressiva(false));
			yield break;
		}
		
		if( finalScreenGO.activeSelf )
			finalScreenGO.SetActive(false);
		if( pauseControlGO.activeSelf )
			pauseControlGO.SetActive(false);
		
		// Back to 4 only here, which re-enables lane input in Update once the music starts.
		regressivaVal = 4;
		paused = false;
		gameEnded = false;
		fimAvisado = false;
		if( stickerVA == 1 )
		{
			if( !spAtivo )
				rodasAnim.enabled = true;
			lifeAnim.enabled = true;
			stickerLAnim.enabled = true;
			stickerRAnim.enabled = true;
		}
		regressiva.text = "";
		reiniciando = false;
		musica.Play();
		
		if( !forcaSai )
			mediaPlayer.Play();
	} 
	
	/// <summary>
	/// 1 makes the pause button opaque and lets pause, results and star-power activation respond;
	/// any other value dims it to 0.3 alpha and blocks them.
	/// </summary>
	private void setPauseButtonAlfa(int i)
	{
		float alfa;
		
		switch (i) {
		
			case 1:
			alfa = 1.0f;
			liberarPauseButtons = true;
			break;
			
			default :
			alfa = 0.3f;
			liberarPauseButtons = false;
			break;
	  		
    	}
    	
    	ColorBlock cb = botaoPausa.colors;
    	cb.normalColor = new Color(cb.normalColor.r, cb.normalColor.g, cb.normalColor.b, alfa);
    	cb.highlightedColor = new Color(cb.normalColor.r, cb.normalColor.g, cb.normalColor.b, alfa);
    	botaoPausa.colors = cb;
	}
	
	void FixedUpdate()
	{
		// Plays listaTextura as a background animation, one texture per physics step, then hides
		// the background object. 99 is the finished marker.
		if( backgroundAux != 99 )
		{
			if( backgroundAux >= listaTextura.Length )
			{
				backgroundAux = 99;
				GameObject.Find(ResourceBootstrap.LookupString(15078)).SetActive(false);
			}
			else
			{
				backMat.SetTexture(ResourceBootstrap.LookupString(13559),listaTextura[backgroundAux]);
				backgroundAux++;
			}
		}
		
		if( jogando && !reiniciando && chart.IsLoaded() )
		{
			tempoNota = musica.GetTime();
			// Smooths the song clock. If two steps read the same hundredth, the time is pushed on
			// by 1/48 s; if it jumped by more than 0.03 s, it is pulled back by 1/48 s. Example:
			// previous 1.00 and a new reading of 1.004 both round to 1.00, so tempoNota becomes
			// 1.0248.
			if( Mathf.Round(tempoNota * 100f) / 100f == Mathf.Round(tempoNotaAnterior * 100f) / 100f )
				tempoNota += intervaloNota;
			else if( tempoNota - tempoNotaAnterior > 0.03 )
				tempoNota -= intervaloNota;
			tempoNotaAnterior = tempoNota;
			
			// Pause becomes available one second into the song. This is also where the day key
			// Awake wrote is cleared.
			if( !liberarPauseButtons && tempoNota > 1f && !gameEnded )
			{
				if( controlePlayAd == 0 )
				{
					controlePlayAd = 1;
					PlayerPrefs.SetInt(ResourceBootstrap.LookupString(15163),0);
				}
				setPauseButtonAlfa(1);
			}
			
			if( linhaProx < chart.GetRowCount() )
			{
				if( notas.Count < chart.GetRowCount() )
				{
					// Spawns at most four rows per step, and only those due within 0.1 s plus the
					// lead time, so dense chords arrive over consecutive steps rather than all at
					// once.
					for( int a = 0; a < 4; a++ )
					{
						if( tempoNota + 0.1f + tempoAcerto > chart.GetCell(linhaProx,0) )
						{
							musicaNota(linhaProx,(int)chart.GetCell(linhaProx,2),chart.GetCell(linhaProx,1),(int)chart.GetCell(linhaProx,3));
							linhaProx++;
							if( linhaProx >= chart.GetRowCount() )
								break;
						}
						else
							break;
					}
				}
			}
			else if( notas.Count == 0 )
			{
				if( tempoNota + 1f > chart.GetEndTime() && !fimAvisado )
					setPauseButtonAlfa(0);
				if( tempoNota + tempoAcerto > chart.GetEndTime() && !gameEnded )
				{
					gameEnded = true;
					setPauseButtonAlfa(0);
					musica.Stop();
					// 30 or more keyboard releases skip saving and mark the result not sent.
					if( contaTeclas < 30 )
						salvaPontuacao(int.Parse("" + Mathf.Round(pontosTemp), numberFormatInfo), idMusica, estiloJogar);
					else
						statusEnvio = 2;
					StartCoroutine(telaFinal(true));
				}
			}
			
			// The first step after ativaStarPower sets the duration: 3.75 s per charge, so 2, 3
			// and 4 charges give 7.5, 11.25 and 15 s. It only does so when the charges plus those
			// already spent do not exceed the sequences spawned so far.
			if( spAtivo && spFim == 0f )
			{
				if( spCarga <= totalSequenciasSP && spCarga + spConsumido <= totalSequenciasSP )
				{
					if( spCarga == 2 ) {
						spRestante = 7.5f;
						spFim = tempoNota + 7.5f;
						spConsumido = spConsumido + 2;
					} else if( spCarga == 3 ) {
						spRestante = 11.25f;
						spFim = tempoNota + 11.25f;
						spConsumido = spConsumido + 3;
					} else if( spCarga == 4 ) {
						spRestante = 15f;
						spFim = tempoNota + 15f;
						spConsumido = spConsumido + 4;
					}
					if( spFim != 0f )
					{
						for( int b = 0; b < fretNumTotal; b++ )
						{
							ps[b].renderer.material = notaCor[12];
							ps[b].startColor = corParticulaSP;
							fretTransform[b].transform.Find(ResourceBootstrap.LookupString(15011)).particleSystem.startColor = new Color(0.47f,0.78f,1f,1f);
						}
					}
					spCarga = 0;
				}
				tempoSPAnterior = tempoNota;
			}
			else if( spAtivo )
			{
				spRestante = spRestante - (tempoNota - tempoSPAnterior);
				tempoSPAnterior = tempoNota;
			}
			
			for( int g = 0; g < notas.Count; g++ )
			{
				Nota EscNota = notas[g].GetComponent<Nota>();
				int fret = EscNota.qNota;
				// Recovers the chart row from the name that musicaNota gave this note.
				int linha = int.Parse(notas[g].name.Replace(ResourceBootstrap.LookupString(13449), ""));
				float tempoPos = tempoNota + tempoAcerto - chart.GetCell(linha,0);
				tempoPos = arredonda(tempoPos);
				// Quantized position: z = 24 - (elapsed steps) × velocidadeNota/50. Example at
				// speed 20: 1.875 s past spawn is 90 steps × 0.4 = 36 units, so z = -12.
				notaZAlvo = notaZInicial + tempoPos / intervaloNota * (velocidadeNota / 50f) * -1f;
				
				if( stickerVA == 1 )
					visualStarPower(EscNota, g, linha, fret);
				
				// Notes only ever move toward lower z, so the position never jumps back when the
				// clock is pulled back.
				if( notas[g].position.z > notaZAlvo )
				{
					float deslocamento = notaZAlvo - notas[g].position.z;
					notas[g].position = new Vector3(notas[g].position.x, notas[g].position.y, notaZAlvo);
					if( EscNota.notaSP > 0 )
						notas[g].Find(ResourceBootstrap.LookupString(13466)).localEulerAngles = new Vector3(0f,(float)rotacaoSP,0f);
					// Past the button row, the trail is shortened by the head's movement and its
					// centre is shifted by half that amount. Example: a 5-unit trail after a -0.4
					// move becomes 4.6 long with its centre 0.2 further back, so its near end
					// stays fixed while its far end follows the head.
					if( notas[g].position.z < -12f && chart.GetCell(linha,1) > 0f )
					{
						Vector3 posRastro = notasRastro[g].localPosition;
						notasRastro[g].localPosition = new Vector3(posRastro.x, posRastro.y, posRastro.z - deslocamento / 2f);
						Vector3 escalaRastro = notasRastro[g].localScale;
						notasRastro[g].localScale = new Vector3(escalaRastro.x, escalaRastro.y + deslocamento, escalaRastro.z);
					}
				}
				
				// acertada: 0 pending, 1 hit, 2 missed. Only a pending note inside the window can
				// consume a strum flag for its lane.
				if( notas[g].position.z < notaZFinal && notas[g].position.z > notaZDespawn && EscNota.acertada != 1 )
				{
					if( fretDisparo[fret] )
						acertaNota(EscNota, g, linha, fret);
				}
				else
				{
					float tamanhoRastro = chart.GetCell(linha,1) * notaTransformSize;
					if( EscNota.acertada == 0 )
					{
						// A pending note leaving the window is a miss: combo reset, life loss,
						// guitar track muted, and any star-power sequence it belonged to marked
						// lost.
						if( notas[g].position.z < notaZDespawn )
						{
							if( chart.GetCell(linha,1) > 0f )
								notasRastro[g].renderer.material = cinza;
							EscNota.acertada = 2;
							comboNum = 0;
							comboVerifA = 0;
							comboVerifB = 0;
							notasPerdidas++;
							perdeVida();
							if( guitarraAtiva )
							{
								guitarraAtiva = false;
								musica.SetGuitar(guitarraAtiva);
							}
							if( stickerVA == 1 && EscNota.notaSP > 0 )
							{
								sequenciaPerdida = EscNota.notaSPseq;
								sequenciaIniciada = false;
								notaSPAcertos = 0;
								notaSPAlvo = 0;
							}
						}
					}
					else if( EscNota.acertada == 1 && EscNota.acertRastro != 2 && chart.GetCell(linha,1) > 0f )
					{
						if( isFretHeld(EscNota.qNota) )
						{
							if( EscNota.acertRastro == 0 )
							{
								EscNota.acertRastro = 1;
								rend[fret].enabled = true;
							}
							else
							{
								pontuaRastro(EscNota, g);
								EscNota.rastroAnt = notas[g].position.z;
							}
						}
						else if( EscNota.acertRastro == 1 )
						{
							rend[fret].enabled = false;
							EscNota.acertRastro = 2;
							notasRastro[g].renderer.material = cinza;
						}
						// A trail eaten down below 0.1 units also ends the hold.
						if( notasRastro[g].localScale.y < 0.1f && EscNota.acertRastro != 2 )
						{
							rend[fret].enabled = false;
							EscNota.acertRastro = 2;
						}
					}
					
					// Despawns only once the head plus its whole trail is past z -19. The head is
					// moved back from x 100 first, so the pooled object comes back visible. g--
					// keeps the loop on the element that moved into this index.
					if( notas[g].transform.position.z + tamanhoRastro < -19f )
					{
						notasDir[g].localPosition = new Vector3(0f,0f,0f);
						PathologicalGames.PoolManager.Pools[ResourceBootstrap.LookupString(13484)].Despawn(notas[g]);
						if( tamanhoRastro > 0f )
							PathologicalGames.PoolManager.Pools[ResourceBootstrap.LookupString(13484)].Despawn(notasRastro[g]);
						notas.RemoveAt(g);
						notasDir.RemoveAt(g);
						notasRastro.RemoveAt(g);
						g--;
					}
				}
				
				// Runs once per live note each step, so the UI refreshes only while notes are on
				// screen.
				atualizaPlacar();
			}
			
			for( int contFrets = 0; contFrets < fretNumTotal; contFrets++ )
			{
				// An unused strum older than 0.07 s is a wrong strum: combo reset, life loss,
				// error sound and muted guitar.
				if( fretTimer[contFrets] < Time.time )
				{
					if( fretDisparo[contFrets] )
					{
						comboNum = 0;
						comboVerifA = 0;
						comboVerifB = 0;
						errosDisparo++;
						perdeVida();
						tocaErro();
						if( guitarraAtiva )
						{
							guitarraAtiva = false;
							musica.SetGuitar(guitarraAtiva);
						}
					}
					fretDisparo[contFrets] = false;
				}
			}
		}
		else if( chart.HasFailed() && !fadeIniciado )
		{
			fadeIniciado = true;
			Fade.FadeToLevel(ResourceBootstrap.LookupString(13424));
		}
	}
	
	/// <summary>
	/// Updates one note's look for star-power state; FixedUpdate calls it for each live note. The
	/// expiry branch runs from whichever note is processed first after time runs out.
	/// </summary>
	private void visualStarPower(Nota EscNota, int g, int linha, int fret)
	{
		// Notes of a lost sequence drop their star-power mesh and their notaSP, so acertaNota no
		// longer counts them toward a charge.
		if( sequenciaPerdida != 0 && EscNota.notaSPseq == sequenciaPerdida )
		{
			notasDir[g].GetComponent<MeshFilter>().mesh = notaMesh[0];
			if( !spAtivo )
				notasDir[g].renderer.material = notaCor[fret];
			EscNota.notaSP = 0;
		}
		if( spAtivo )
		{
			if( spFim >= tempoNota && spRestante > 0f )
			{
				if( avisoSPFim )
				{
					// The warning animation plays once, when less than 7 s remain and the life
					// sticker is visible.
					if( spFim - tempoNota < 7f && lifeAnim.renderer.enabled )
					{
						avisoSPFim = false;
						lifeAnim.Play(ResourceBootstrap.LookupString(13564));
					}
					else if( !lifeAnim.renderer.enabled )
						avisoSPFim = false;
				}
				// The wheel meter is sized as a percentage of the 15 s maximum. Example: 7.5 s
				// left gives 50, so posY = 51 - 60 = -9 and height = 103 + 130 = 233.
				float restante = (spFim - tempoNota) * 100f / 15f;
				float posY = 102f * restante / 100f - 60f;
				float altura = 206f * restante / 100f + 130f;
				rodasr.localPosition = new Vector3(rodasr.localPosition.x, posY, rodasr.localPosition.z);
				rodasr.sizeDelta = new Vector2(60f, altura);
				// Glow runs between 0 and 100 in 0.2 steps, 500 steps each way. The colour blends
				// from about (0.94, 0.93, 0.98, 0.62) at 0 to white at 100.
				if( !brilhoDescendo )
					brilhoSP = brilhoSP + 0.2f;
				else
					brilhoSP = brilhoSP - 0.2f;
				if( brilhoSP > 100f && !brilhoDescendo )
					brilhoDescendo = true;
				else if( brilhoSP < 0.2f && brilhoDescendo )
					brilhoDescendo = false;
				rodas.GetComponent<Image>().color = new Color(0.058824f * brilhoSP / 100f + 0.941176f, 0.07451f * brilhoSP / 100f + 0.92549f, 0.015686f * brilhoSP / 100f + 0.984314f, 0.380392f * brilhoSP / 100f + 0.619608f);
				// status 1 means the note has been recoloured for star power. It is set once per
				// note, and the branch below restores the note after star power ends.
				if( EscNota.status == 0 )
				{
					EscNota.status = 1;
					if( EscNota.notaSP > 0 )
						notasDir[g].GetComponent<MeshFilter>().mesh = notaMesh[0];
					notasDir[g].renderer.material = notaCor[10];
					if( chart.GetCell(linha,1) > 0f && EscNota.acertRastro != 2 )
						notasRastro[g].renderer.material = starPowerMaterial;
				}
			}
			else
			{
				// Star power ended: restores particles, stickers and multiplier text, and clears
				// spAtivo and spFim so a later activation starts clean.
				for( int b = 0; b < fretNumTotal; b++ )
				{
					ps[b].renderer.material = notaCor[11];
					ps[b].startColor = corParticulaNormal;
					fretTransform[b].transform.Find(ResourceBootstrap.LookupString(15011)).particleSystem.startColor = new Color(1f,1f,1f);
				}
				avisoSPFim = false;
				rodasAnim.enabled = true;
				rodasAnim.Play(ResourceBootstrap.LookupString(13547));
				rodasAnim.Play(ResourceBootstrap.LookupString(13521));
				stickerLAnim.Play(ResourceBootstrap.LookupString(13534));
				stickerRAnim.Play(ResourceBootstrap.LookupString(13534));
				multiplicador.material = notaCor[13];
				if( multiplicadorAux != 1 )
					multiplicador.text = ResourceBootstrap.LookupString(13617) + multiplicadorAux;
				else
					multiplicador.text = ResourceBootstrap.LookupString(13617);
				spAtivo = false;
				spFim = 0f;
			}
		}
		else if( EscNota.status == 1 )
		{
			if( EscNota.notaSP > 0 )
			{
				notasDir[g].GetComponent<MeshFilter>().mesh = notaMesh[1];
				notasDir[g].renderer.material = notaCor[fret + 5];
			}
			else
				notasDir[g].renderer.material = notaCor[fret];
			if( chart.GetCell(linha,1) > 0f )
			{
				if( EscNota.acertRastro == 2 )
					notasRastro[g].renderer.material = cinza;
				else
					notasRastro[g].renderer.material = fretMat[fret];
			}
		}
	}
	
	/// <summary>
	/// Records a hit on note g in row linha and lane fret. It consumes the lane's strum flag,
	/// advances combo and star-power progress, adds points and life, and unmutes the guitar.
	/// </summary>
	private void acertaNota(Nota EscNota, int g, int linha, int fret)
	{
		// Integer Range excludes the maximum, so sorteio is 1, 2 or 3; it picks which parallel
		// sums receive the points.
		sorteio = UnityEngine.Random.Range(1, 4);
		ps[fret].Play();
		fretDisparo[fret] = false;
		// The head is hidden by moving it far along x; the trail stays and can still be held.
		notasDir[g].localPosition = new Vector3(100f,0f,0f);
		EscNota.acertada = 1;
		comboNum = comboNum + 1;
		
		if( stickerVA == 1 )
		{
			// Example: a three-note sequence spawns with codes 1, 2, 3 and notaSP 1, 2, 3. The
			// first hit starts it, the second only counts, and the third sets the target to 3 and
			// completes it with 3 hits. A single-note sequence (code 4) completes at once with
			// target 1.
			if( EscNota.notaSP > 0 )
			{
				if( !spAtivo )
				{
					notaSPAcertos++;
					if( EscNota.notaSPab == 1 )
					{
						sequenciaIniciada = true;
						if( notaSPAlvo == 2 )
							completaSP(linha, fret);
					}
					else if( EscNota.notaSPab == 3 && sequenciaIniciada || EscNota.notaSPab == 4 )
					{
						notaSPAlvo = EscNota.notaSP;
						completaSP(linha, fret);
					}
					else if( EscNota.notaSPab == 3 && !sequenciaIniciada )
					{
						if( EscNota.notaSP == 2 )
						{
							notaSPAlvo = 2;
							notaSPAcertos = 1;
						}
					}
					else if( notaSPAlvo != 0 )
						completaSP(linha, fret);
				}
				else
					sequenciaPerdida = EscNota.notaSPseq;
			}
			else if( sequenciaIniciada )
			{
				notaSPAcertos = 0;
				notaSPAlvo = 0;
				sequenciaIniciada = false;
			}
		}
		
		if( sorteio > 1 )
			comboVerifA = comboVerifA + 1;
		else
			comboVerifB = comboVerifB + 1;
		
		// Popups at combo 50 and at each multiple of 100, with text picked by idioma.
		if( comboNum == 50 )
		{
			if( idioma == ResourceBootstrap.LookupString(13514) )
				msgCombo.GetComponent<TextMesh>().text = ResourceBootstrap.LookupString(13513);
			else
				msgCombo.GetComponent<TextMesh>().text = ResourceBootstrap.LookupString(13369);
			msgCombo.animation.Play();
		}
		if( comboNum % 100 == 0 )
		{
			if( idioma == ResourceBootstrap.LookupString(13514) )
				msgCombo.GetComponent<TextMesh>().text = comboNum + ResourceBootstrap.LookupString(13356);
			else
				msgCombo.GetComponent<TextMesh>().text = comboNum + ResourceBootstrap.LookupString(13342);
			msgCombo.animation.Play();
		}
		
		// Logs star-power stretches as chart rows. The first hit appends the start row, using the
		// previous row when both share a chart time. The first hit after star power ends appends
		// the last row reached. The log is sent with the score.
		if( spAtivo )
		{
			if( spUltimaNota == 0 )
			{
				if( chart.GetCell(linha,0) == chart.GetCell(linha - 1,0) )
					spRegistro = spRegistro + ResourceBootstrap.LookupString(15952) + (linha - 1);
				else
					spRegistro = spRegistro + ResourceBootstrap.LookupString(15952) + linha;
			}
			if( linha > spUltimaNota )
				spUltimaNota = linha;
		}
		else if( spUltimaNota != 0 )
		{
			spRegistro = spRegistro + ResourceBootstrap.LookupString(13327) + spUltimaNota;
			spUltimaNota = 0;
		}
		
		somaPontosAcerto(faixaCombo());
		
		// The best combo only counts up to the parallel A+B sum, so both counters must agree for
		// comboNum to be recorded.
		if( maiorCombo < comboNum )
		{
			if( comboNum == comboVerifA + comboVerifB )
				maiorCombo = comboNum;
			else if( comboNum > comboVerifA + comboVerifB )
				maiorCombo = comboVerifA + comboVerifB;
		}
		notasAcertadas++;
		if( spAtivo )
			notasAcertadasSP++;
		if( vida < 60 )
			vida++;
		atualizaVida();
		if( !guitarraAtiva )
		{
			guitarraAtiva = true;
			musica.SetGuitar(guitarraAtiva);
		}
	}
	
	/// <summary>
	/// Maps the combo to bands 1-4 (up to 10, up to 20, up to 30, above 30). Both comboNum and the
	/// A+B sum must fall in the same band, otherwise it returns 0 and no points are added. Example:
	/// 15 and 15 give band 2.
	/// </summary>
	private int faixaCombo()
	{
		int soma = comboVerifA + comboVerifB;
		if( comboNum < 11 && soma < 11 )
			return 1;
		if( comboNum < 21 && soma < 21 )
			return 2;
		if( comboNum < 31 && soma < 31 )
			return 3;
		if( comboNum > 30 && soma > 30 )
			return 4;
		return 0;
	}
	
	/// <summary>
	/// Example: band 3, sorteio 2, star power running: A gains 4, C gains 26 and pontosTemp gains
	/// 30. When star power is flagged but its time has run out, the hit scores nothing.
	/// </summary>
	private void somaPontosAcerto(int faixa)
	{
		if( faixa == 0 )
			return;
		float fator;
		if( !spAtivo )
			fator = 1f;
		else if( spFim >= tempoNota && spRestante > 0f )
			fator = 2f;
		else
			return;
		
		int i = faixa - 1;
		if( sorteio == 1 )
		{
			checaPontosA = checaPontosA + acertoA1[i] * fator;
			checaPontosB = checaPontosB + acertoB1[i] * fator;
		}
		else if( sorteio == 2 )
		{
			checaPontosA = checaPontosA + acertoA2[i] * fator;
			checaPontosC = checaPontosC + acertoC2[i] * fator;
		}
		else if( sorteio == 3 )
		{
			checaPontosC = checaPontosC + acertoC3[i] * fator;
			checaPontosB = checaPontosB + acertoB3[i] * fator;
		}
		pontosTemp = pontosTemp + pontosFaixa[i] * fator;
	}
	
	/// <summary>
	/// Scores a held trail in 1/48 s chunks from the distance the head moved since the last scored
	/// position. The first call only supplies a start point, because the caller stores rastroAnt
	/// after it returns.
	/// </summary>
	private void pontuaRastro(Nota EscNota, int g)
	{
		float distancia = Mathf.Round((EscNota.rastroAnt - notas[g].position.z) * 100f) / 100f;
		if( EscNota.rastroAnt == 0f )
			distancia = velocidadeNota / 50f;
		if( EscNota.rastroAnt == 0f || distancia <= 0f )
			return;
		if( notas[g].position.z < -12.5 && notasRastro[g].localScale.y > 0.7f && EscNota.rastroQtd > 0 )
		{
			// Example at speed 20: 0.8 units moved is 0.8 / 0.4 = 2 chunks, clamped to the chunks
			// left. In band 4 that adds 0.08 points to pontosTemp and to one randomly chosen
			// parallel sum.
			int pedacos = (int)Mathf.Round(distancia / (velocidadeNota / 50f));
			sorteio = UnityEngine.Random.Range(1, 4);
			if( pedacos > EscNota.rastroQtd )
				pedacos = EscNota.rastroQtd;
			EscNota.rastroQtd -= pedacos;
			
			int faixa = faixaCombo();
			if( faixa != 0 )
			{
				pontosRastroTemp = pedacos * pontosRastroFaixa[faixa - 1];
				pontosTemp = pontosTemp + pedacos * pontosRastroFaixa[faixa - 1];
			}
			pontosRastro += pontosRastroTemp;
			if( sorteio == 1 )
				checaPontosA = checaPontosA + pontosRastroTemp;
			else if( sorteio == 2 )
				checaPontosB = checaPontosB + pontosRastroTemp;
			else if( sorteio == 3 )
				checaPontosC = checaPontosC + pontosRastroTemp;
		}
	}
	
	/// <summary>
	/// Refreshes combo, multiplier and score text, writing them only when a value changed.
	/// </summary>
	private void atualizaPlacar()
	{
		int soma = comboVerifA + comboVerifB;
		if( comboNum != comboAnterior )
		{
			if( comboNum == soma )
				combo.text = ResourceBootstrap.LookupString(15708) + comboNum;
			else if( comboNum > soma )
				combo.text = ResourceBootstrap.LookupString(15708) + soma;
		}
		comboAnterior = comboNum;
		
		// Multiplier sprite index rises from 0 to 10 in band 1, falls from 9 to 0 in band 2, and
		// rises from 1 to 10 in band 3; band 4 holds at 10. The multiplier steps up on the exact
		// combo of 10, 20 or 30. Example: comboNum 20 shows sprite 0 with multiplier 3.
		if( comboNum < 11 && soma < 11 )
		{
			multiplicadorImg.sprite = multTxtr[comboNum];
			multiplicadorAux = 1;
			if( comboNum == 10 )
				multiplicadorAux = 2;
		}
		else if( comboNum < 21 && soma < 21 )
		{
			multiplicadorImg.sprite = multTxtr[20 - comboNum];
			multiplicadorAux = 2;
			if( comboNum == 20 )
				multiplicadorAux = 3;
		}
		else if( comboNum < 31 && soma < 31 )
		{
			multiplicadorImg.sprite = multTxtr[comboNum - 20];
			multiplicadorAux = 3;
			if( comboNum == 30 )
				multiplicadorAux = 4;
		}
		else if( comboNum > 30 && soma > 30 && multiplicadorAux != 4 )
		{
			multiplicadorImg.sprite = multTxtr[10];
			multiplicadorAux = 4;
		}
		
		if( multiplicadorAnterior != multiplicadorAux )
		{
			if( multiplicadorAux != 1 )
			{
				// During star power the shown multiplier is doubled, matching the factor 2 used in
				// somaPontosAcerto.
				if( !spAtivo )
					multiplicador.text = ResourceBootstrap.LookupString(13617) + multiplicadorAux;
				else
					multiplicador.text = ResourceBootstrap.LookupString(13617) + multiplicadorAux * 2;
			}
			else if( !spAtivo )
				multiplicador.text = ResourceBootstrap.LookupString(13617);
			else
				multiplicador.text = ResourceBootstrap.LookupString(13325);
		}
		multiplicadorAnterior = multiplicadorAux;
		
		if( pontosDispTemp != Mathf.Round(pontosTemp) )
		{
			// Shows the smaller of the running score and the rounded parallel total.
			if( Mathf.Round(pontosTemp) > Mathf.Round(checaPontosA + checaPontosB + checaPontosC) )
				pontos.text = "" + Mathf.Round(checaPontosA + checaPontosB + checaPontosC);
			else
				pontos.text = "" + Mathf.Round(pontosTemp);
		}
		pontosDispTemp = (int)Mathf.Round(pontosTemp);
	}
	
	/// <summary>
	/// At or below 0 life, starts the game-over pause instead of subtracting; semVida tells
	/// despausa and reinicia to undo that state.
	/// </summary>
	private void perdeVida()
	{
		if( vida <= 0 )
		{
			StartCoroutine(fimDeVida());
			semVida = true;
		}
		else
			vida = vida - 2;
		atualizaVida();
	}
	
	private void atualizaVida()
	{
		// The marker has three states by life (above 40, above 20, above 0). At 0 or below it
		// keeps the previous state.
		if( vida > 40 )
			performanceEstado = 1;
		else if( vida > 20 )
			performanceEstado = 0;
		else if( vida > 0 )
			performanceEstado = 2;
		
		// Bar height follows life: 31 gives y = -61 + 108.5 = 47.5, and 60 gives 149.
		barraVida.localPosition = new Vector3(barraVida.localPosition.x, -61f + vida * 3.5f, 0f);
		if( performanceEstadoAnterior != performanceEstado )
			performanceMarca.sprite = marcaTxtr[performanceEstado];
		performanceEstadoAnterior = performanceEstado;
	}
	
	private void ativaStarPower()
	{
		// Needs at least two charges and running, unpaused play. Only the visuals and the flag
		// change here; FixedUpdate sets the duration and spends the charges on its next step.
		if( spCarga <= 1 || !liberarPauseButtons || !jogando || reiniciando || paused )
			return;
		
		rodasAnim.enabled = false;
		lifeAnim.Play(ResourceBootstrap.LookupString(13564));
		stickerLAnim.Play(ResourceBootstrap.LookupString(13432));
		stickerRAnim.Play(ResourceBootstrap.LookupString(13432));
		multiplicador.material = notaCor[14];
		multiplicador.text = ResourceBootstrap.LookupString(13617) + multiplicadorAux * 2;
		spAtivo = true;
		avisoSPFim = true;
		tocaSFX(1);
	}
	
	/// <summary>
	/// Completes a sequence only when the hit count equals its target. It flashes the lane and any
	/// chord partners in adjacent rows with the same chart time, then adds a charge, up to 4.
	/// </summary>
	private void completaSP(int linha, int fret)
	{
		if( notaSPAcertos != notaSPAlvo )
			return;
		
		if( linha > 1 && linha < chart.GetRowCount() )
		{
			float tempoLinha = chart.GetCell(linha,0);
			if( chart.GetCell(linha - 1,0) == tempoLinha )
			{
				int fretAnterior = (int)chart.GetCell(linha - 1,2);
				final[fretAnterior].GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13415));
			}
			if( chart.GetCell(linha + 1,0) == tempoLinha )
			{
				int fretSeguinte = (int)chart.GetCell(linha + 1,2);
				final[fretSeguinte].GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13415));
			}
		}
		final[fret].GetComponent<Animator>().enabled = true;
		final[fret].GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13415));
		leftAnim.Play(ResourceBootstrap.LookupString(15084));
		tocaSFX(0);
		sequenciasCompletas++;
		notaSPAcertos = 0;
		notaSPAlvo = 0;
		sequenciaIniciada = false;
		
		if( spCarga >= 4 || spCarga < 0 )
			return;
		spCarga++;
		// Two charges is the minimum ativaStarPower accepts, so the ready animation plays at that
		// point.
		if( spCarga == 2 )
			lifeAnim.Play(ResourceBootstrap.LookupString(13416));
		rodasAnim.Play(ResourceBootstrap.LookupString(13398) + spCarga);
		if( spCarga == 1 )
			rodasAnim.Play(ResourceBootstrap.LookupString(13397));
	}
	
	private static void HandleShowResult(ShowResult result)
	{
	    Debug.Log(result.ToString());
	}
	
	/// <summary>
	/// Registered on the pause button in Start; pausar itself checks whether pausing is allowed.
	/// </summary>
	private void TaskOnClick(){
		  pausar();
	}
	
	/// <summary>
	/// True only when the touch began on this button and a touch ended this frame. If the current
	/// touch is off the button, the start point is reset to (3000,3000), so a release elsewhere
	/// cannot trigger it.
	/// </summary>
	private bool botaoSolto(string nome)
	{
		GameObject botao = GameObject.Find(nome);
		if( !botao.guiTexture.HitTest(posicionTouchFirst) )
			return false;
		if( botao.guiTexture.HitTest(posicaoPrimeiroToque)==false )
			posicionTouchFirst = new Vector3(3000,3000,0);
		return toqueSolto;
	}
	
    void Update()
    {
    	if( !paused )
    	{
    		// Spin speed is tied to frame rate: 2 degrees per rendered frame.
    		rotacaoSP = rotacaoSP + 2;
    		if( rotacaoSP > 360 )
    			rotacaoSP -= 360;
    	}
    	
		if( !forcaSai )
		{
			// Loops the background movie between 70.8 s and 12 s (the player works in
			// milliseconds).
			if( mediaPlayer.GetSeekPosition() > 70800)
			{
				mediaPlayer.SeekTo(12000);
			}
			if( mediaPlayer.GetSeekPosition() > 1 && movieSincronizado == false )
			{
				movieSincronizado = true;
				
				// On the movie's first frame, seeks so its 12 s mark lines up with the first note.
				// Example: first note at 3 s and 0.5 s since Start give ajusteMovie 2.2 and a seek
				// to (12 - 5.225) × 1000 = 6775 ms.
				if( !(chart.GetCell(0,0)+4.425f > 12f) )
				{
					float ajusteMovie = 1.7f+(Time.timeSinceLevelLoad - timeSinceLevelLoadMoviescr);
					float tempoMovie = (12f - ( chart.GetCell(0,0)+4.425f-ajusteMovie ) ) * 1000f;
					
					mediaPlayer.SeekTo((int)tempoMovie);
				}
			}
		}
		
		// Keyboard lanes. Key releases and the star-power key increase contaTeclas, capped at 100.
		// More than 29 blocks saving and changes the results message.
		if( !paused && regressivaVal == 4 && !gameEnded )
		{
			// Keys map in order to lanes 0-4; the first lane's key is the same looked-up string as
			// the first style name.
			string[] teclas = { ResourceBootstrap.LookupString(15300), ResourceBootstrap.LookupString(13405), ResourceBootstrap.LookupString(13379), ResourceBootstrap.LookupString(13377), ResourceBootstrap.LookupString(13383) };
			for( int i = 0; i < teclas.Length; i++ )
			{
				if( Input.GetKeyDown(teclas[i]) )
				{
					usandoTeclado = true;
					fretAperta[i] = true;
				}
				else if( Input.GetKeyUp(teclas[i]) )
				{
					contaTeclas++;
					fretAperta[i] = false;
				}
			}
			
    		if( Input.GetKeyDown(ResourceBootstrap.LookupString(13381)) )	
    		{
    			contaTeclas++;
				ativaStarPower();
    		}
    		if( contaTeclas > 100 )
    			contaTeclas = 100;
    	}
    	if( inclinacaoSP == 1 )
    	{
			// Tilt activation: every 10 frames the accelerometer y becomes the new baseline. A
			// move of more than 0.5 from it first arms inclinacaoDesviou, and any later such frame
			// before the next sample calls ativaStarPower.
			if( inclinacaoY != 10f )
			{
	    		if( Mathf.Abs( Input.acceleration.y - inclinacaoY ) > 0.5f )
	    		{
	    			if( inclinacaoDesviou == false )
	    				inclinacaoDesviou = true;
	    			else
	    				ativaStarPower();
	    		}
			}
			
			if( contaFramesInclinacao < 10 )
				contaFramesInclinacao++;
			else
			{
				inclinacaoDesviou = false;
				contaFramesInclinacao = 0;
				inclinacaoY = Input.acceleration.y;
			}
    	}
    	// If a key was pressed, usandoTeclado keeps touch handling from clearing the lanes this
    	// frame. Any touch resets it.
    	if( usandoTeclado == false )
    	{
    		for (int contFrets = 0; contFrets < fretNumTotal; contFrets++) {
				fretAperta[contFrets] = false;
			}
    	}
    	
    	// Reset every frame so the paused-menu check below only reacts to a touch present this
    	// frame.
    	posicaoPrimeiroToque = new Vector3(3000,3000,0);
    	for( int a = 0;a < Input.touchCount; a++)
    	{
			usandoTeclado = false;
			Touch touch = Input.GetTouch(a);
			posicaoPrimeiroToque = (Vector3) touch.position;
				
			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{   
				if( !paused && regressivaVal == 4 && !gameEnded )
				{
					Vector3 Worldcoord;
					Worldcoord = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 10f));
	    		
					// Two screen-side rectangles in world space act as star-power buttons; touches
					// below y 0 pick a lane by x with cut points per style.
					if( (Worldcoord.y < 3f && Worldcoord.y > 0.2f && Worldcoord.x > 3f  && Worldcoord.x < 9f) || (Worldcoord.y < 2.4f && Worldcoord.y > 0.2f && Worldcoord.x < -3f  && Worldcoord.x > -9f) )
					{
	    				ativaStarPower();
					}
					for( int contFrets = 0; contFrets < fretNumTotal; contFrets++)
					{
						if( estiloJogar == ResourceBootstrap.LookupString(15300) )
						{
							if( Worldcoord.y < 0 && Worldcoord.x > -9 && Worldcoord.x < 9)
						    {
								if( Worldcoord.x < -2.2f )
									fretAperta[0] = true;
								else if( Worldcoord.x < 2.6f )
									fretAperta[1] = true;
								else
									fretAperta[2] = true;
						    }
						}
						else if( estiloJogar == ResourceBootstrap.LookupString(13709) )
						{
							if( Worldcoord.y < 0 && Worldcoord.x > -11 && Worldcoord.x < 11)
						    {
								if( Worldcoord.x < -4.40f )
									fretAperta[0] = true;
								else if( Worldcoord.x < 0.0f )
									fretAperta[1] = true;
								else if( Worldcoord.x < 4.4f )
									fretAperta[2] = true;
								else
									fretAperta[3] = true;
						    }
						}
						else
						{
							if( Worldcoord.y < 0 && Worldcoord.x > -12 && Worldcoord.x < 12)
						    {
								if( Worldcoord.x < -5.50f )
									fretAperta[0] = true;
								else if( Worldcoord.x < -1.85f )
									fretAperta[1] = true;
								else if( Worldcoord.x < 1.85f )
									fretAperta[2] = true;
								else if( Worldcoord.x < 5.50f )
									fretAperta[3] = true;
								else
									fretAperta[4] = true;
						    } 
					    }
					}
				}
			}
			
			// In menus, the start of a touch and whether it ended this frame feed botaoSolto.
			if( paused || gameEnded )
			{
				if( touch.phase == TouchPhase.Began )
				{
					posicionTouchFirst = posicaoPrimeiroToque;
				}
			   toqueSolto = false;
			   if( touch.phase == TouchPhase.Ended)
			   { 
			   	  toqueSolto = true;
			   }
			}
		}
		
		if( !paused && liberarPauseButtons )
		{
			if( gameEnded )
				botoesFinal();
		}
		else if( paused )
		{
			if( pauseControlGO.activeSelf )
				botoesPausa();
			
			// After the 0.5 s delay from liberaToqueFora, a touch outside the pause menu area
			// shows the banner ad, unless it is already shown.
			if( paused && pausaPronta && posicaoPrimeiroToque.x < 2900 )
			{
			    Vector3 Worldcoord;
			    Worldcoord = Camera.main.ScreenToWorldPoint(new Vector3(posicaoPrimeiroToque.x, posicaoPrimeiroToque.y, 10f));
				if( (Worldcoord.y < -0.35f || Worldcoord.x < -14f || Worldcoord.x > 14f) && !playerTouchESC )
				{
				  StartCoroutine(mostraBanner(true));
				}
			}
		}
		
		// Lane press and release events come only from here, once per frame, after all input
		// sources have set fretAperta.
		for( int contFrets = 0; contFrets < fretNumTotal; contFrets++)
		{
			fretButtonsAnimator(contFrets, fretAperta[contFrets]);
		}
	}
	
	/// <summary>
	/// Results-screen buttons. None of them responds before statusEnvio leaves 0, except the one
	/// that always grants one coin.
	/// </summary>
	private void botoesFinal()
	{
		if( botaoSolto(ResourceBootstrap.LookupString(13391)) && statusEnvio != 0 )
		{	
			posicionTouchFirst = new Vector3(3000,3000,0);
		    GameObject.Find(ResourceBootstrap.LookupString(13391)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		    GameObject.Find(ResourceBootstrap.LookupString(14261)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
			int moedas = FileNameResolver.GetInt(ResourceBootstrap.LookupString(14242));
			
			// When a rewarded video is available, this grants 5 coins and shows it; otherwise it
			// grants 1. Both buttons then move away and the replay and exit buttons come back.
			if( AdColonyVideoStatus() )
			{ 
			  FileNameResolver.SetInt(ResourceBootstrap.LookupString(14242),moedas+5);
			  AdColonyVideoShow(adNetwork);
			  playerTouchESC = true;
			}
			else
			  	FileNameResolver.SetInt(ResourceBootstrap.LookupString(14242),moedas+1);
			  
			GameObject.Find(ResourceBootstrap.LookupString(13637)).transform.position = new Vector3(0.73f,0.65f,0.6f);		
			GameObject.Find(ResourceBootstrap.LookupString(13494)).transform.position = new Vector3(0.73f,0.35f,0.6f);
			GameObject.Find(ResourceBootstrap.LookupString(14244)).transform.position = new Vector3(1.73f,0.8f,0.6f);
			
			GameObject.Find(ResourceBootstrap.LookupString(13637)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
			GameObject.Find(ResourceBootstrap.LookupString(13494)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		}
		if( botaoSolto(ResourceBootstrap.LookupString(14261)) )
		{	
			posicionTouchFirst = new Vector3(3000,3000,0);
	        GameObject.Find(ResourceBootstrap.LookupString(13391)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		    GameObject.Find(ResourceBootstrap.LookupString(14261)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
			int moedas = FileNameResolver.GetInt(ResourceBootstrap.LookupString(14242));
			FileNameResolver.SetInt(ResourceBootstrap.LookupString(14242),moedas+1);
			  
			GameObject.Find(ResourceBootstrap.LookupString(13637)).transform.position = new Vector3(0.73f,0.65f,0.6f);		
			GameObject.Find(ResourceBootstrap.LookupString(13494)).transform.position = new Vector3(0.73f,0.35f,0.6f);
			GameObject.Find(ResourceBootstrap.LookupString(14244)).transform.position = new Vector3(1.73f,0.8f,0.6f);
			
			GameObject.Find(ResourceBootstrap.LookupString(13637)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
			GameObject.Find(ResourceBootstrap.LookupString(13494)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		}
		if( botaoSolto(ResourceBootstrap.LookupString(13637)) && statusEnvio != 0 && tempoCancelarDisparo < Time.realtimeSinceStartup )
		{
			tempoCancelarDisparo = Time.realtimeSinceStartup + 0.3f;
			StartCoroutine(mostraBanner(false));
			posicionTouchFirst = new Vector3(3000,3000,0);
	        GameObject.Find(ResourceBootstrap.LookupString(13637)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14229));
			// Replay goes through telaFinal(false), which fades, hides the results and calls
			// reinicia.
			StartCoroutine(telaFinal(false));
		}
		if( botaoSolto(ResourceBootstrap.LookupString(13494)) && statusEnvio != 0 && tempoCancelarDisparo < Time.realtimeSinceStartup )
		{
			tempoCancelarDisparo = Time.realtimeSinceStartup + 0.3f;
			if( playerTouchESC )
				StartCoroutine(mostraBanner(false));
			posicionTouchFirst = new Vector3(3000,3000,0);
	        GameObject.Find(ResourceBootstrap.LookupString(13494)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14229));
			Fade.FadeToLevel(ResourceBootstrap.LookupString(13424));
		}
	}
	
	/// <summary>
	/// Pause-menu buttons. Each one checks the realtime delay first so a single release cannot fire
	/// two actions.
	/// </summary>
	private void botoesPausa()
	{
		if( botaoSolto(ResourceBootstrap.LookupString(13695)) && tempoCancelarDisparo < Time.realtimeSinceStartup )
		{
			tempoCancelarDisparo = Time.realtimeSinceStartup + 0.3f;
			StartCoroutine(mostraBanner(false));
			posicionTouchFirst = new Vector3(3000,3000,0);
			// Resume clears the pause visuals and runs a fresh countdown, which clears paused when
			// it ends.
			despausa();
			setPauseButtonAlfa(0);
			StartCoroutine(contagemRegressiva(false));
		}
		if( botaoSolto(ResourceBootstrap.LookupString(13597)) && tempoCancelarDisparo < Time.realtimeSinceStartup )
		{
			tempoCancelarDisparo = Time.realtimeSinceStartup + 0.3f;
			StartCoroutine(mostraBanner(false));
	    	posicionTouchFirst = new Vector3(3000,3000,0);
	    	paused = false;
	    	despausa();
	    	reiniciando = true;
	    	// Restart: reiniciando stops note processing until reinicia's countdown finishes.
	    	reinicia();
		}
		if( botaoSolto(ResourceBootstrap.LookupString(13686)) && tempoCancelarDisparo < Time.realtimeSinceStartup )
		{
			tempoCancelarDisparo = Time.realtimeSinceStartup + 0.3f;
			posicionTouchFirst = new Vector3(3000,3000,0);
			GameObject.Find(ResourceBootstrap.LookupString(13686)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14229));
			Fade.FadeToLevel(ResourceBootstrap.LookupString(13424));
		}
		if( botaoSolto(ResourceBootstrap.LookupString(13672)) && tempoCancelarDisparo < Time.realtimeSinceStartup )
		{
			tempoCancelarDisparo = Time.realtimeSinceStartup + 0.8f;
			tocaSFX(6);
			posicionTouchFirst = new Vector3(3000,3000,0);
	        GameObject.Find(ResourceBootstrap.LookupString(13597)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
	        GameObject.Find(ResourceBootstrap.LookupString(13686)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
	        GameObject.Find(ResourceBootstrap.LookupString(13695)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
	        GameObject.Find(ResourceBootstrap.LookupString(13672)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
	        StartCoroutine(abreOpcoes());
		}
		if( botaoSolto(ResourceBootstrap.LookupString(14237)) && tempoCancelarDisparo < Time.realtimeSinceStartup )
		{
			tempoCancelarDisparo = Time.realtimeSinceStartup + 0.3f;
			tocaSFX(6);
			posicionTouchFirst = new Vector3(3000,3000,0);
			// Toggles tilt activation between 1 (on) and 2 (off); the value is stored only when
			// the options are confirmed.
			if( inclinacaoSP == 1 )
			{
				GameObject.Find(ResourceBootstrap.LookupString(13761)).guiText.text = "";
				inclinacaoSP = 2;
			}
			else
			{
				GameObject.Find(ResourceBootstrap.LookupString(13761)).guiText.text = ResourceBootstrap.LookupString(13619);
				inclinacaoSP = 1;
			}
		}
		if( botaoSolto(ResourceBootstrap.LookupString(14217)) && tempoCancelarDisparo < Time.realtimeSinceStartup )
		{
			tempoCancelarDisparo = Time.realtimeSinceStartup + 0.3f;
			posicionTouchFirst = new Vector3(3000,3000,0);
			tocaSFX(6);
			GameObject.Find(ResourceBootstrap.LookupString(14217)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
			GameObject.Find(ResourceBootstrap.LookupString(14324)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));
	        GameObject.Find(ResourceBootstrap.LookupString(14309)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));
	        GameObject.Find(ResourceBootstrap.LookupString(13655)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));
	        GameObject.Find(ResourceBootstrap.LookupString(14292)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));
			FileNameResolver.SetInt(ResourceBootstrap.LookupString(14880),savedPoints);
			FileNameResolver.SetInt(ResourceBootstrap.LookupString(13787),inclinacaoSP);
			// Confirming options saves savedPoints and the tilt setting and recomputes tempoAcerto
			// from tempoAcertoAux with the new value, then resumes with a countdown.
			tempoAcerto = tempoAcertoAux - (savedPoints*0.02083f);
			StartCoroutine(mostraBanner(false));
	    	posicionTouchFirst = new Vector3(3000,3000,0);
	    	despausa();
	    	setPauseButtonAlfa(0);
	    	StartCoroutine(contagemRegressiva(false));
		}
		if( botaoSolto(ResourceBootstrap.LookupString(14274)) && tempoCancelarDisparo < Time.realtimeSinceStartup )
		{
			tempoCancelarDisparo = Time.realtimeSinceStartup + 0.3f;
			tocaSFX(6);
			posicionTouchFirst = new Vector3(3000,3000,0);
			GameObject.Find(ResourceBootstrap.LookupString(14292)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));
	        GameObject.Find(ResourceBootstrap.LookupString(13655)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14285));
		}
		if( botaoSolto(ResourceBootstrap.LookupString(14136)) && tempoCancelarDisparo < Time.realtimeSinceStartup )
		{
			tempoCancelarDisparo = Time.realtimeSinceStartup + 0.3f;
			posicionTouchFirst = new Vector3(3000,3000,0);
			GameObject.Find(ResourceBootstrap.LookupString(14136)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14229));
	        Fade.FadeToLevel(ResourceBootstrap.LookupString(14116));
		}
	}
	
	/// <summary>
	/// Reports the held state that changes only on press or release, not the raw per-frame input.
	/// </summary>
	public bool isFretHeld(int contFrets)
	{
		return fretAtivo[contFrets];
	}
	
	/// <summary>
	/// Acts only when the pressed state changes. A press sets the held flag, a strum flag good for
	/// 0.07 s, and the pressed sprite. Keeping a lane down therefore never strums again until it is
	/// released.
	/// </summary>
	private void fretButtonsAnimator(int contFrets, bool fretPressed)
	{
		if( fretPressed == isFretHeld(contFrets) )
			return;
		
		if( fretPressed )
		{
			fretAtivo[contFrets] = true;
			fretDisparo[contFrets] = true;
			fretTimer[contFrets]  = Time.time+0.07f;
			fretSB[contFrets].transform.localPosition = new Vector3(fretSB[contFrets].transform.localPosition.x,0.232f,-12);
			fretSB[contFrets].sprite = fretBt[contFrets];
		}
		else
  		{
	  		fretAtivo[contFrets] = false;
  			fretSB[contFrets].transform.localPosition = new Vector3(fretSB[contFrets].transform.localPosition.x,0.032f,-12);
  			fretSB[contFrets].sprite = fretBt[5];
  		}
	}
	
	/// <summary>
	/// Floors a time to the 1/48 s grid. Example: 0.05 becomes floor(2.4) × 0.020833 = 0.0417, and
	/// -0.01 becomes -0.0208.
	/// </summary>
	private float arredonda(float tempoPos)
	{
		return Mathf.Floor(tempoPos/ intervaloNota) * intervaloNota;
	}
	
	/// <summary>
	/// Restarts the song in place: rewinds the music, despawns every note and its trail, resets all
	/// score, combo, life and star-power state, and starts a countdown.
	/// </summary>
	private void reinicia()
	{
		if( semVida )
		{
			Screen.sleepTimeout = -1;
			semVida = false;
		}
		
		musica.Rewind();
		while( notas.Count > 0 )
		{
			if( notas[0].transform.Find(ResourceBootstrap.LookupString(13452)) )
				PathologicalGames.PoolManager.Pools[ResourceBootstrap.LookupString(13484)].Despawn(notas[0].transform.Find(ResourceBootstrap.LookupString(13452)));
			// Heads hidden by a hit sit at x 100; they are moved back before going to the pool so
			// a reused note shows its head.
			if( notasDir[0].localPosition.x == 100f )
				notasDir[0].localPosition = new Vector3(0f,0f,0f);
			PathologicalGames.PoolManager.Pools[ResourceBootstrap.LookupString(13484)].Despawn(notas[0].transform);
			notas.RemoveAt(0);
			notasDir.RemoveAt(0);
			notasRastro.RemoveAt(0);
		}
		
		linhaProx = 0;
		comboNum = 0;
		comboVerifA = 0;
		comboVerifB = 0;
		multiplicadorAux = 0;
		pontosTemp = 0f;
		pontosRastro = 0f;
		checaPontosA = 0f;
		checaPontosB = 0f;
		checaPontosC = 0f;
		guitarraAtiva = true;
		musica.SetGuitar(guitarraAtiva);
		maiorCombo = 0;
		porcentagem = 0;
		notasAcertadas = 0;
		notasAcertadasSP = 0;
		errosDisparo = 0;
		notasPerdidas = 0;
		multiplicadorImg.sprite = multTxtr[0];
		multiplicador.text = ResourceBootstrap.LookupString(13617);
		combo.text = "0";
		pontos.text = "0";
		vida = 31;
		atualizaVida();
		
		sequenciaIniciada = false;
		sequenciaSPAberta = false;
		totalSequenciasSP = 0;
		tamanhoSequenciaSP = 0;
		notaSPAlvo = 0;
		notaSPAcertos = 0;
		sequenciaPerdida = 0;
		spCarga = 0;
		spConsumido = 0;
		spAtivo = false;
		spFim = 0f;
		brilhoSP = 0f;
		brilhoDescendo = false;
		contaFramesInclinacao = 0;
		inclinacaoY = 10f;
		inclinacaoDesviou = false;
		avisoSPFim = false;
		sequenciasCompletas = 0;
		spRegistro = string.Empty;
		spUltimaNota = 0;
		contaTeclas = 0;
		statusEnvio = 0;
		
		if( stickerVA == 1 )
			reiniciaAnimacoesSP();
		multiplicador.material = notaCor[13];
		for( int b = 0; b < fretNumTotal; b++ )
		{
			ps[b].renderer.material = notaCor[11];
			ps[b].startColor = corParticulaNormal;
			fretTransform[b].transform.Find(ResourceBootstrap.LookupString(15011)).particleSystem.startColor = new Color(1f,1f,1f);
		}
		
		gameEnded = false;
		setPauseButtonAlfa(0);
		
		if( !forcaSai && !(chart.GetCell(0,0) > 12f) )
		{
			// Unlike the first sync in Update, this uses a fixed 0.75 s adjustment. Example: first
			// note at 3 s seeks to (12 - 2.25) × 1000 = 9750 ms.
			float ajusteMovie = 0.75f;
			float tempoMovie = (12f - (chart.GetCell(0,0) - ajusteMovie)) * 1000f;
			mediaPlayer.SeekTo((int)tempoMovie);
		}
		
		StartCoroutine(contagemRegressiva(false));
	}
	
	/// <summary>
	/// Re-enables the sticker and life animators and puts them back in their idle states.
	/// </summary>
	private void reiniciaAnimacoesSP()
	{
		rodasAnim.enabled = true;
		lifeAnim.enabled = true;
		stickerLAnim.enabled = true;
		stickerRAnim.enabled = true;
		rodasAnim.Play(ResourceBootstrap.LookupString(13521));
		rodasAnim.Play(ResourceBootstrap.LookupString(13547));
		stickerLAnim.Play(ResourceBootstrap.LookupString(13534));
		stickerRAnim.Play(ResourceBootstrap.LookupString(13534));
		lifeAnim.Play(ResourceBootstrap.LookupString(13564));
	}
	
	/// <summary>
	/// Fills the results screen: hit percentage by integer division (45 of 60 rows gives 75),
	/// star-power sequences completed out of those spawned, and a status line chosen from
	/// statusEnvio, idioma and contaTeclas.
	/// </summary>
	private void mostraFinal()
	{
		if( !finalScreenGO.activeSelf )
			finalScreenGO.SetActive(true);
		if( canvasGO.activeSelf )
			canvasGO.SetActive(false);
		
		jogando = false;
		porcentagem = notasAcertadas * 100 / chart.GetRowCount();
		if( stickerVA == 1 )
			GameObject.Find(ResourceBootstrap.LookupString(14096)).guiText.text = sequenciasCompletas + ResourceBootstrap.LookupString(14111) + totalSequenciasSP;
		else
		{
			GameObject.Find(ResourceBootstrap.LookupString(14083)).guiText.text = "";
			GameObject.Find(ResourceBootstrap.LookupString(14096)).guiText.text = "";
		}
		
		if( statusEnvio == 0 )
		{
			GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.color = Color.white;
			if( idioma == ResourceBootstrap.LookupString(13514) )
				GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(14198);
			else if( idioma == ResourceBootstrap.LookupString(14184) )
				GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(14191);
			else
				GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(14156);
		}
		else
			GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(13997) + statusEnvio;
		
		if( contaTeclas > 29 )
		{
			if( idioma == ResourceBootstrap.LookupString(13514) )
				GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(13971);
			else if( idioma == ResourceBootstrap.LookupString(14184) )
				GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(14076);
			else
				GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(14021);
		}
		
		GameObject.Find(ResourceBootstrap.LookupString(13844)).transform.localPosition = new Vector3(100f,0f,0f);
		GameObject.Find(ResourceBootstrap.LookupString(13825)).transform.localPosition = new Vector3(100f,0f,0f);
		GameObject.Find(ResourceBootstrap.LookupString(13836)).transform.localPosition = new Vector3(0f,0f,0f);
		GameObject.Find(ResourceBootstrap.LookupString(13944)).guiText.text = chart.GetTitle();
		// The score shown is the smaller of pontosTemp and the rounded parallel total, as during
		// play.
		if( pontosTemp <= Mathf.Round(checaPontosA + checaPontosB + checaPontosC) )
			GameObject.Find(ResourceBootstrap.LookupString(13921)).guiText.text = "" + Mathf.Round(pontosTemp);
		else
			GameObject.Find(ResourceBootstrap.LookupString(13921)).guiText.text = "" + Mathf.Round(checaPontosA + checaPontosB + checaPontosC);
		GameObject.Find(ResourceBootstrap.LookupString(13934)).guiText.text = "" + maiorCombo;
		GameObject.Find(ResourceBootstrap.LookupString(13910)).guiText.text = "" + porcentagem;
		GameObject.Find(ResourceBootstrap.LookupString(13917)).guiText.text = "" + notasAcertadas;
		GameObject.Find(ResourceBootstrap.LookupString(13897)).guiText.text = "" + errosDisparo;
		GameObject.Find(ResourceBootstrap.LookupString(12727)).guiText.text = "" + notasPerdidas;
		
		GameObject.Find(ResourceBootstrap.LookupString(14244)).transform.position = new Vector3(0.73f,0.8f,0.6f);
		GameObject.Find(ResourceBootstrap.LookupString(13637)).transform.position = new Vector3(1.73f,0.65f,0.6f);
		GameObject.Find(ResourceBootstrap.LookupString(13494)).transform.position = new Vector3(1.73f,0.65f,0.6f);
		GameObject.Find(ResourceBootstrap.LookupString(13391)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		GameObject.Find(ResourceBootstrap.LookupString(14261)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		
		// The video button is placed on screen only when a provider reports a video ready.
		if( AdColonyVideoStatus() )
		{
			GameObject.Find(ResourceBootstrap.LookupString(13391)).transform.position = new Vector3(0.73f,0.58f,0.6f);
			GameObject.Find(ResourceBootstrap.LookupString(14261)).transform.position = new Vector3(0.73f,0.35f,0.6f);
		}
		else
		{
			GameObject.Find(ResourceBootstrap.LookupString(13391)).transform.position = new Vector3(1.73f,0.58f,0.6f);
			GameObject.Find(ResourceBootstrap.LookupString(14261)).transform.position = new Vector3(0.73f,0.58f,0.6f);
		}
		
		if( !forcaSai )
			mediaPlayer.Pause();
	}
	
	/// <summary>
	/// Undoes mostraFinal's placement of the result panels before a replay.
	/// </summary>
	private void escondeFinal()
	{
		GameObject.Find(ResourceBootstrap.LookupString(13844)).transform.localPosition = new Vector3(0f,0f,0f);
		GameObject.Find(ResourceBootstrap.LookupString(13825)).transform.localPosition = new Vector3(0f,0f,0f);
		if( finalScreenGO.activeSelf )
		{
			GameObject.Find(ResourceBootstrap.LookupString(13836)).transform.localPosition = new Vector3(10f,0f,0f);
			finalScreenGO.SetActive(false);
		}
	}
	
	/// <summary>
	/// true runs the end-of-song sequence: reset star power, show the end message, play two sounds
	/// 2 s apart, fade, show the results, and after 1 s remove the message and enable the result
	/// buttons. false fades, hides the results and restarts.
	/// </summary>
	IEnumerator telaFinal(bool fimMusica)
	{
		if( fimMusica )
		{
			sequenciaIniciada = false;
			sequenciaSPAberta = false;
			tamanhoSequenciaSP = 0;
			notaSPAlvo = 0;
			notaSPAcertos = 0;
			sequenciaPerdida = 0;
			spCarga = 0;
			spConsumido = 0;
			spAtivo = false;
			spFim = 0f;
			brilhoSP = 0f;
			brilhoDescendo = false;
			contaFramesInclinacao = 0;
			inclinacaoY = 10f;
			inclinacaoDesviou = false;
			avisoSPFim = false;
			if( stickerVA == 1 )
				reiniciaAnimacoesSP();
			multiplicador.material = notaCor[13];
			multiplicador.text = ResourceBootstrap.LookupString(13617) + multiplicadorAux;
			tocaSFX(0);
			
			GameObject msg = Instantiate(msgFinal, new Vector3(0f,0f,0f), Quaternion.identity) as GameObject;
			if( idioma != ResourceBootstrap.LookupString(15306) )
				GameObject.Find(ResourceBootstrap.LookupString(13259)).guiText.text = ResourceBootstrap.LookupString(13104);
			yield return new WaitForSeconds(2f);
			
			tocaSFX(1);
			yield return new WaitForSeconds(2f);
			
			Fade.FadeToLevel(ResourceBootstrap.LookupString(13113));
			yield return new WaitForSeconds(0.3f);
			
			mostraFinal();
			yield return new WaitForSeconds(1f);
			
			Destroy(msg.gameObject);
			Screen.sleepTimeout = 60;
			setPauseButtonAlfa(1);
		}
		else
		{
			Fade.FadeToLevel(ResourceBootstrap.LookupString(13113));
			yield return new WaitForSeconds(0.3f);
			
			if( !canvasGO.activeSelf )
				canvasGO.SetActive(true);
			paused = false;
			escondeFinal();
			jogando = true;
			reiniciando = true;
			Screen.sleepTimeout = -1;
			reinicia();
		}
	}
	
	/// <summary>
	/// Checks the final score against the parallel total and a ceiling, stores a new local best
	/// with a summary record, then starts the upload or sets statusEnvio when no upload happens.
	/// </summary>
	private void salvaPontuacao(int pontosFinal, int musicaId, string estilo)
	{
		int pontosValidos = 0;
		string recorde = ResourceBootstrap.LookupString(12706);
		bool suspeito = false;
		
		// A gap of more than 20 points between the running score and the parallel total rejects
		// the score with status 4.
		if( Mathf.Abs(pontosFinal - Mathf.Round(checaPontosA + checaPontosB + checaPontosC)) > 20f )
		{
			suspeito = true;
			statusEnvio = 4;
		}
		if( pontosFinal <= Mathf.Round(checaPontosA + checaPontosB + checaPontosC) )
			pontosValidos = pontosFinal;
		else
			pontosValidos = (int)Mathf.Round(checaPontosA + checaPontosB + checaPontosC);
		
		if( !suspeito )
		{
			// Ceiling: 20 per normal hit, 40 per star-power hit, minus 300, plus trail points,
			// with 20 points of slack. Example: 80 normal and 20 star-power hits with no trails
			// allow up to 1600 + 800 - 300 + 20 = 2120.
			float pontosNormais = (notasAcertadas - notasAcertadasSP) * 20;
			float pontosSP = notasAcertadasSP * 40;
			float desconto = 300f;
			float maximo = pontosNormais + pontosSP - desconto + pontosRastro;
			if( pontosValidos > Mathf.Round(maximo) + 20f )
			{
				suspeito = true;
				statusEnvio = 5;
			}
		}
		if( suspeito )
			return;
		
		// Only a score above the stored best for this song and style is stored, both through
		// FileNameResolver and ScoreStore, with a separator-joined summary of the run.
		if( pontosValidos > FileNameResolver.GetInt(ResourceBootstrap.LookupString(14411) + musicaId + estilo) )
		{
			recorde = ResourceBootstrap.LookupString(12708);
			FileNameResolver.SetInt(ResourceBootstrap.LookupString(14411) + musicaId + estilo, pontosValidos);
			ScoreStore.SetInt(ResourceBootstrap.LookupString(14411) + musicaId + estilo, pontosValidos);
			
			string separador = ResourceBootstrap.LookupString(14650);
			string registro = musicaId + separador;
			registro = registro + estilo + separador;
			registro = registro + pontosValidos + separador;
			registro = registro + maiorCombo + separador;
			registro = registro + (notasAcertadas * 100 / chart.GetRowCount()) + separador;
			registro = registro + notasAcertadas + separador;
			registro = registro + notasAcertadasSP + separador;
			registro = registro + errosDisparo + separador;
			registro = registro + notasPerdidas + separador;
			registro += spRegistro;
			FileNameResolver.SetString(ResourceBootstrap.LookupString(12713) + musicaId + estilo, registro);
			
			string aleatorio = "" + UnityEngine.Random.value;
			FileNameResolver.SetString(ResourceBootstrap.LookupString(12689) + estilo, aleatorio);
			ScoreStore.SetString(ResourceBootstrap.LookupString(12689) + estilo, aleatorio);
			ScoreStore.Save();
		}
		
		// Uploads only when the stored flag matches the looked-up value; a zero score gives status
		// 2 and a mismatched flag gives status 3.
		if( FileNameResolver.GetString(ResourceBootstrap.LookupString(12697)) == ResourceBootstrap.LookupString(12708) )
		{
			if( pontosValidos > 0 )
				StartCoroutine(enviaPontuacao(pontosValidos, musicaId, estilo, recorde));
			else
				statusEnvio = 2;
		}
		else
			statusEnvio = 3;
	}
	
	/// <summary>
	/// Uploads in up to three requests. A new best is first sent with a digest built by Md5Sum over
	/// the joined fields and is followed by a ranking fetch. Every call then submits to the top
	/// list, and a new best also fetches personal data. Each response is written to the data folder
	/// only when that folder exists.
	/// </summary>
	IEnumerator enviaPontuacao(int pontosFinal, int musicaId, string estilo, string recorde)
	{
		string separador = ResourceBootstrap.LookupString(13327);
		string pastaDados = Application.persistentDataPath + ResourceBootstrap.LookupString(12842);
		int idJogador = FileNameResolver.GetInt(ResourceBootstrap.LookupString(13116));
		
		if( recorde == ResourceBootstrap.LookupString(12708) )
		{
			string nomeJogador = FileNameResolver.GetString(ResourceBootstrap.LookupString(13089));
			int codigoJogador = FileNameResolver.GetInt(ResourceBootstrap.LookupString(13102));
			WWWForm formRecorde = new WWWForm();
			formRecorde.AddField(ResourceBootstrap.LookupString(13116), idJogador);
			formRecorde.AddField(ResourceBootstrap.LookupString(13083), nomeJogador);
			formRecorde.AddField(ResourceBootstrap.LookupString(13058), pontosFinal);
			formRecorde.AddField(ResourceBootstrap.LookupString(14411), musicaId);
			formRecorde.AddField(ResourceBootstrap.LookupString(13062), estilo);
			formRecorde.AddField(ResourceBootstrap.LookupString(13066), codigoJogador);
			formRecorde.AddField(ResourceBootstrap.LookupString(13069), maiorCombo);
			formRecorde.AddField(ResourceBootstrap.LookupString(13175), notasAcertadas * 100 / chart.GetRowCount());
			formRecorde.AddField(ResourceBootstrap.LookupString(13155), notasAcertadas);
			formRecorde.AddField(ResourceBootstrap.LookupString(13161), notasAcertadasSP);
			formRecorde.AddField(ResourceBootstrap.LookupString(13141), errosDisparo);
			formRecorde.AddField(ResourceBootstrap.LookupString(13149), notasPerdidas);
			formRecorde.AddField(ResourceBootstrap.LookupString(13130), spRegistro);
			formRecorde.AddField(ResourceBootstrap.LookupString(12979), FileNameResolver.GetString(ResourceBootstrap.LookupString(12981)));
			formRecorde.AddField(ResourceBootstrap.LookupString(12962), FileNameResolver.Md5Sum(idJogador + separador + nomeJogador + separador + pontosFinal + separador + musicaId + separador + estilo + separador + codigoJogador));
			WWW envioRecorde = new WWW(urlServidor + ResourceBootstrap.LookupString(12966), formRecorde);
			yield return envioRecorde;
			
			// On failure a per-song flag is set in ScoreStore and the stored response string is
			// cleared.
			if( !string.IsNullOrEmpty(envioRecorde.error) )
			{
				Debug.Log(envioRecorde.error);
				ScoreStore.SetInt(ResourceBootstrap.LookupString(13044) + musicaId + estilo, 1);
				FileNameResolver.SetString(ResourceBootstrap.LookupString(12981), string.Empty);
			}
			else
				FileNameResolver.SetString(ResourceBootstrap.LookupString(12981), envioRecorde.text);
			
			// Without friend ids, the ranking request uses only the player's own id.
			string posicao = GameStatus.FriendIds();
			if( posicao == string.Empty )
				posicao = "" + idJogador;
			WWWForm formRanking = new WWWForm();
			formRanking.AddField(ResourceBootstrap.LookupString(13027), musicaId);
			formRanking.AddField(ResourceBootstrap.LookupString(13032), posicao);
			WWW ranking = new WWW(urlServidor + ResourceBootstrap.LookupString(13014), formRanking);
			yield return ranking;
			
			if( !string.IsNullOrEmpty(ranking.error) )
				Debug.Log(ranking.error);
			else
			{
				string arquivoRanking = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(12839) + musicaId);
				if( FolderChecker.Exists(pastaDados) )
					FileHelper.WriteAllText(pastaDados + arquivoRanking + ResourceBootstrap.LookupString(15291), ranking.text);
			}
		}
		
		WWWForm formTop = new WWWForm();
		formTop.AddField(ResourceBootstrap.LookupString(13027), musicaId);
		formTop.AddField(ResourceBootstrap.LookupString(13062), estilo);
		formTop.AddField(ResourceBootstrap.LookupString(12816), pontosFinal);
		formTop.AddField("id", idJogador);
		formTop.AddField(ResourceBootstrap.LookupString(12962), FileNameResolver.Md5Sum(idJogador + separador + pontosFinal + separador + musicaId + separador + estilo));
		WWW top = new WWW(urlServidor + ResourceBootstrap.LookupString(12827), formTop);
		yield return top;
		
		// A failed top-list submit is kept for later as id, points and month. An existing entry
		// for the same player in the same month with equal or higher points is not overwritten.
		if( !string.IsNullOrEmpty(top.error) )
		{
			Debug.Log(top.error);
			string chavePendente = ResourceBootstrap.LookupString(12905) + musicaId + estilo + "id" + idJogador;
			string pendente = FileNameResolver.GetString(chavePendente);
			bool guardar = true;
			if( pendente != string.Empty )
			{
				string[] partes = pendente.Split(new string[] { separador }, StringSplitOptions.None);
				if( partes.Length > 2 && idJogador == int.Parse(partes[0], numberFormatInfo) )
				{
					if( System.DateTime.Now.Month.ToString() == partes[2] && int.Parse(partes[1], numberFormatInfo) >= pontosFinal )
						guardar = false;
				}
			}
			if( guardar )
				FileNameResolver.SetString(chavePendente, idJogador + separador + pontosFinal + separador + System.DateTime.Now.Month.ToString());
			statusEnvio = 2;
			if( finalScreenGO.activeSelf )
				GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(12911);
			yield break;
		}
		
		string arquivoTop = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(12883) + musicaId + estilo);
		if( FolderChecker.Exists(pastaDados) )
			FileHelper.WriteAllText(pastaDados + arquivoTop + ResourceBootstrap.LookupString(15291), top.text);
		// statusEnvio becomes 1 here only when the score was not a new best; a new best waits for
		// the personal-data request below.
		if( recorde != ResourceBootstrap.LookupString(12708) )
			statusEnvio = 1;
		if( finalScreenGO.activeSelf )
		{
			if( recorde == ResourceBootstrap.LookupString(12708) )
				GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(12887);
			else
				GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(12891);
		}
		if( recorde != ResourceBootstrap.LookupString(12708) )
			yield break;
		
		WWWForm formPessoal = new WWWForm();
		formPessoal.AddField(ResourceBootstrap.LookupString(13062), estilo);
		formPessoal.AddField(ResourceBootstrap.LookupString(13116), idJogador);
		WWW pessoal = new WWW(urlServidor + ResourceBootstrap.LookupString(12894), formPessoal);
		yield return pessoal;
		
		if( !string.IsNullOrEmpty(pessoal.error) )
		{
			Debug.Log(pessoal.error);
			statusEnvio = 2;
			if( finalScreenGO.activeSelf )
				GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(11666);
			yield break;
		}
		
		string arquivoPessoal = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(11665) + estilo);
		if( FolderChecker.Exists(pastaDados) )
			FileHelper.WriteAllText(pastaDados + arquivoPessoal + ResourceBootstrap.LookupString(15291), pessoal.text);
		statusEnvio = 1;
		if( finalScreenGO.activeSelf )
			GameObject.Find(ResourceBootstrap.LookupString(14094)).guiText.text = ResourceBootstrap.LookupString(12891);
	}
	
	/// <summary>
	/// All effects share one audio source, so a new effect replaces any that is still playing.
	/// </summary>
	private void tocaSFX(int som)
	{
		audioSrc.audio.clip = sons[som];
		audioSrc.audio.Play();
	}
	
	private void tocaErro()
	{
		audioErro.audio.Play();
	}
	
	/// <summary>
	/// Game-over pause when life runs out: pauses music, movie and stickers, shows the game-over
	/// text and menu, and after 3 s brings in the restart and exit buttons.
	/// </summary>
	IEnumerator fimDeVida()
	{
		if( !forcaSai )
			mediaPlayer.Pause();
		if( stickerVA == 1 )
		{
			rodasAnim.enabled = false;
			lifeAnim.enabled = false;
			stickerLAnim.enabled = false;
			stickerRAnim.enabled = false;
		}
		toqueSolto = false;
		if( !pauseControlGO.activeSelf )
			pauseControlGO.SetActive(true);
		paused = true;
		GameObject.Find(ResourceBootstrap.LookupString(11669)).transform.localPosition = new Vector3(10f,0f,0f);
		GameObject.Find(ResourceBootstrap.LookupString(13695)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		GameObject.Find(ResourceBootstrap.LookupString(13597)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		GameObject.Find(ResourceBootstrap.LookupString(13686)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		GameObject.Find(ResourceBootstrap.LookupString(13672)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		tocaSFX(2);
		GameObject.Find(ResourceBootstrap.LookupString(12787)).guiText.enabled = true;
		GameObject.Find(ResourceBootstrap.LookupString(12787)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(12787));
		GameObject.Find(ResourceBootstrap.LookupString(13609)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(15699));
		GameObject.Find(ResourceBootstrap.LookupString(12678)).transform.localPosition = new Vector3(0f,0f,0f);
		musica.Pause();
		yield return new WaitForSeconds(3f);
		
		GameObject.Find(ResourceBootstrap.LookupString(11669)).transform.localPosition = new Vector3(0f,0f,0f);
		GameObject.Find(ResourceBootstrap.LookupString(13597)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		GameObject.Find(ResourceBootstrap.LookupString(13686)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		Screen.sleepTimeout = 60;
	}
	
	/// <summary>
	/// Pauses only when not already paused and pause is allowed. It allows screen rotation, lets
	/// the screen sleep after 60 s, and delays outside-tap handling by 0.5 s.
	/// </summary>
	private void pausar()
	{
		if( paused || !liberarPauseButtons )
			return;
		
		tocaSFX(6);
		if( !forcaSai )
			mediaPlayer.Pause();
		if( !pauseControlGO.activeSelf )
			pauseControlGO.SetActive(true);
		paused = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.sleepTimeout = 60;
		GameObject.Find(ResourceBootstrap.LookupString(13609)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(15699));
		GameObject.Find(ResourceBootstrap.LookupString(13597)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		GameObject.Find(ResourceBootstrap.LookupString(13686)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		GameObject.Find(ResourceBootstrap.LookupString(13695)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		GameObject.Find(ResourceBootstrap.LookupString(13672)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		GameObject.Find(ResourceBootstrap.LookupString(12678)).transform.localPosition = new Vector3(0f,0f,0f);
		GameObject.Find(ResourceBootstrap.LookupString(13655)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));
		if( stickerVA == 1 )
		{
			rodasAnim.enabled = false;
			lifeAnim.enabled = false;
			stickerLAnim.enabled = false;
			stickerRAnim.enabled = false;
		}
		musica.Pause();
		StartCoroutine(liberaToqueFora());
	}
	
	/// <summary>
	/// Reverses pausar's screen and menu state. It does not clear paused; the countdown or restart
	/// that follows does that.
	/// </summary>
	private void despausa()
	{
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.sleepTimeout = -1;
		if( semVida )
		{
			GameObject.Find(ResourceBootstrap.LookupString(12787)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(12794));
			semVida = false;
		}
		pausaPronta = false;
		GameObject.Find(ResourceBootstrap.LookupString(13609)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13588));
		GameObject.Find(ResourceBootstrap.LookupString(13597)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		GameObject.Find(ResourceBootstrap.LookupString(13686)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		GameObject.Find(ResourceBootstrap.LookupString(13695)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
		GameObject.Find(ResourceBootstrap.LookupString(13672)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
	}
	
	IEnumerator liberaToqueFora()
	{
		yield return new WaitForSeconds(0.5f);
		pausaPronta = true;
	}
	
	IEnumerator mostraBanner(bool mostrar)
	{
		// The flag changes at once; the banner itself follows 0.3 s later and is skipped in the
		// Windows editor.
		playerTouchESC = mostrar;
		if( Application.platform != RuntimePlatform.WindowsEditor )
		{
			yield return new WaitForSeconds(0.3f);
			BannerAd.Show(mostrar);
		}
	}
	
	/// <summary>
	/// Opens the options submenu 0.5 s after the pause buttons start animating out.
	/// </summary>
	IEnumerator abreOpcoes()
	{
		yield return new WaitForSeconds(0.5f);
		GameObject.Find(ResourceBootstrap.LookupString(12678)).transform.localPosition = new Vector3(-1f,0f,0f);
		GameObject.Find(ResourceBootstrap.LookupString(14324)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14285));
		GameObject.Find(ResourceBootstrap.LookupString(14309)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14285));
		GameObject.Find(ResourceBootstrap.LookupString(14217)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		GameObject.Find(ResourceBootstrap.LookupString(14292)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14285));
	}
	
	/// <summary>
	/// Replaces scene texts for two languages. Any other value keeps the texts already in the
	/// scene.
	/// </summary>
	private void tradutor(string lingua)
	{
		if( lingua == ResourceBootstrap.LookupString(14184) )
		{
			GameObject.Find(ResourceBootstrap.LookupString(12768)).guiText.text = ResourceBootstrap.LookupString(12777);
			GameObject.Find(ResourceBootstrap.LookupString(12757)).guiText.text = ResourceBootstrap.LookupString(12765);
			GameObject.Find(ResourceBootstrap.LookupString(12751)).guiText.text = ResourceBootstrap.LookupString(12602);
			GameObject.Find(ResourceBootstrap.LookupString(12577)).guiText.text = ResourceBootstrap.LookupString(12589);
			GameObject.Find(ResourceBootstrap.LookupString(12571)).guiText.text = ResourceBootstrap.LookupString(12545);
			GameObject.Find(ResourceBootstrap.LookupString(12553)).guiText.text = ResourceBootstrap.LookupString(12660);
			GameObject.Find(ResourceBootstrap.LookupString(14244)).guiText.text = ResourceBootstrap.LookupString(12669);
			GameObject.Find(ResourceBootstrap.LookupString(12654)).guiText.text = ResourceBootstrap.LookupString(12634);
			GameObject.Find(ResourceBootstrap.LookupString(12609)).guiText.text = ResourceBootstrap.LookupString(12622);
			GameObject.Find(ResourceBootstrap.LookupString(12453)).guiText.text = ResourceBootstrap.LookupString(12433);
			GameObject.Find(ResourceBootstrap.LookupString(12423)).guiText.text = ResourceBootstrap.LookupString(12528);
			GameObject.Find(ResourceBootstrap.LookupString(12787)).guiText.text = ResourceBootstrap.LookupString(12498);
			GameObject.Find(ResourceBootstrap.LookupString(12511)).guiText.text = ResourceBootstrap.LookupString(12491);
			GameObject.Find(ResourceBootstrap.LookupString(12344)).guiText.text = ResourceBootstrap.LookupString(12325);
		}
		else if( lingua == ResourceBootstrap.LookupString(13514) )
		{
			GameObject.Find(ResourceBootstrap.LookupString(12768)).guiText.text = ResourceBootstrap.LookupString(12318);
			GameObject.Find(ResourceBootstrap.LookupString(12757)).guiText.text = ResourceBootstrap.LookupString(12288);
			GameObject.Find(ResourceBootstrap.LookupString(12751)).guiText.text = ResourceBootstrap.LookupString(12302);
			GameObject.Find(ResourceBootstrap.LookupString(12577)).guiText.text = ResourceBootstrap.LookupString(12405);
			GameObject.Find(ResourceBootstrap.LookupString(12571)).guiText.text = ResourceBootstrap.LookupString(12387);
			GameObject.Find(ResourceBootstrap.LookupString(12553)).guiText.text = ResourceBootstrap.LookupString(12398);
			GameObject.Find(ResourceBootstrap.LookupString(14244)).guiText.text = ResourceBootstrap.LookupString(12379);
			GameObject.Find(ResourceBootstrap.LookupString(12654)).guiText.text = ResourceBootstrap.LookupString(12358);
			GameObject.Find(ResourceBootstrap.LookupString(12609)).guiText.text = ResourceBootstrap.LookupString(12364);
			GameObject.Find(ResourceBootstrap.LookupString(12453)).guiText.text = ResourceBootstrap.LookupString(13223);
			GameObject.Find(ResourceBootstrap.LookupString(12423)).guiText.text = ResourceBootstrap.LookupString(13205);
			GameObject.Find(ResourceBootstrap.LookupString(12787)).guiText.text = ResourceBootstrap.LookupString(13300);
			GameObject.Find(ResourceBootstrap.LookupString(12511)).guiText.text = ResourceBootstrap.LookupString(13283);
			GameObject.Find(ResourceBootstrap.LookupString(12344)).guiText.text = ResourceBootstrap.LookupString(13264);
		}
	}
	
	/// <summary>
	/// Moves a lane's hit flash by moving its parent to a fixed z of -10.97; an x of 50 parks an
	/// unused lane off screen.
	/// </summary>
	private void posicionaFinal(int i, float x, float y)
	{
		final[i].parent.position = new Vector3(x, y, -10.97f);
	}
	
	private void posicionaFinal(int i, float x, float y, float rot)
	{
		final[i].parent.position = new Vector3(x, y, -10.97f);
		final[i].parent.eulerAngles = new Vector3(0f, 0f, rot);
	}
	
	private void posicionaFinal(int i, float x, float y, float rot, float escala)
	{
		final[i].parent.position = new Vector3(x, y, -10.97f);
		final[i].parent.eulerAngles = new Vector3(0f, 0f, rot);
		final[i].parent.localScale = new Vector3(escala, escala, 1f);
	}
	
	/// <summary>
	/// Chooses hit-flash positions by exact comparison of the camera scale with the listed values,
	/// with one set per style. A scale matching none of them leaves the flashes where they are.
	/// </summary>
	private void atualizaPosicao(float escala, string estilo)
	{
		bool tresFrets = estilo == ResourceBootstrap.LookupString(15300);
		bool quatroFrets = estilo == ResourceBootstrap.LookupString(13709);
		
		if( escala == 1f )
		{
			if( tresFrets ) {
				posicionaFinal(0, -2.6f, 2.23f, 350f);
				posicionaFinal(1, 0.45f, 2.45f, 0f);
				posicionaFinal(2, 3.55f, 2.45f, 10f);
				posicionaFinal(3, 50f, 2.43f);
				posicionaFinal(4, 50f, 2.28f);
			} else if( quatroFrets ) {
				posicionaFinal(0, -3.12f, 1.82f, 334f);
				posicionaFinal(1, -0.51f, 2.28f, 348f);
				posicionaFinal(2, 1.48f, 2.45f, 10f);
				posicionaFinal(3, 3.85f, 2.43f, 25f);
				posicionaFinal(4, 50f, 2.28f);
			} else {
				posicionaFinal(0, -4.19f, 1.82f, 334f);
				posicionaFinal(1, -1.9f, 2.28f, 348f);
				posicionaFinal(2, 0.45f, 2.45f, 0f);
				posicionaFinal(3, 2.84f, 2.43f, 11f);
				posicionaFinal(4, 5.17f, 2.28f, 22.75f);
			}
		}
		else if( escala == 0.9f )
		{
			if( tresFrets ) {
				posicionaFinal(0, -2.45f, 2f, 352f);
				posicionaFinal(1, 0.49f, 2.1f, 0f);
				posicionaFinal(2, 3.39f, 2.19f, 6.75f);
				posicionaFinal(3, 50f, 0.41f);
				posicionaFinal(4, 50f, 0.4f);
			} else if( quatroFrets ) {
				posicionaFinal(0, -3.23f, 1.95f, 344f);
				posicionaFinal(1, -0.77f, 2.05f, 355f);
				posicionaFinal(2, 1.87f, 2.19f, 2.16f);
				posicionaFinal(3, 4.2f, 2.2f, 14f);
				posicionaFinal(4, 50f, 0.4f);
			} else {
				posicionaFinal(0, -3.8f, 1.7f, 337f);
				posicionaFinal(1, -1.6f, 2.05f, 348f);
				posicionaFinal(2, 0.45f, 2.19f, 0f);
				posicionaFinal(3, 2.75f, 2.2f, 8f);
				posicionaFinal(4, 4.98f, 2.04f, 18f);
			}
		}
		else if( escala == 0.87f )
		{
			if( tresFrets ) {
				posicionaFinal(0, -2.32f, 2f, 352f);
				posicionaFinal(1, 0.46f, 2.1f, 0f);
				posicionaFinal(2, 3.32f, 2.1f, 6.75f);
				posicionaFinal(3, 50f, 0.41f);
				posicionaFinal(4, 50f, 0.4f);
			} else if( quatroFrets ) {
				posicionaFinal(0, -3.05f, 1.8f, 344f);
				posicionaFinal(1, -0.72f, 2f, 355f);
				posicionaFinal(2, 1.84f, 2.1f, 2.16f);
				posicionaFinal(3, 4.04f, 2.1f, 14f);
				posicionaFinal(4, 50f, 0.4f);
			} else {
				posicionaFinal(0, -3.8f, 1.7f, 340f);
				posicionaFinal(1, -1.48f, 2.05f, 348f);
				posicionaFinal(2, 0.45f, 2.19f, 0f);
				posicionaFinal(3, 2.67f, 2.2f, 8f);
				posicionaFinal(4, 4.78f, 2.04f, 18f);
			}
		}
		else if( escala == 0.7f )
		{
			if( tresFrets ) {
				posicionaFinal(0, -2.17f, 0.95f, 356f, 1.3f);
				posicionaFinal(1, 0.38f, 0.95f, 0f, 1.3f);
				posicionaFinal(2, 2.89f, 1f, 4.75f, 1.3f);
				posicionaFinal(3, 50f, 0.41f);
				posicionaFinal(4, 50f, 0.4f);
			} else if( quatroFrets ) {
				posicionaFinal(0, -2.76f, 0.84f, 348f, 1.3f);
				posicionaFinal(1, -0.42f, 0.87f, 352f, 1.3f);
				posicionaFinal(2, 1.65f, 0.99f, 0f, 1.3f);
				posicionaFinal(3, 3.85f, 0.95f, 7f, 1.3f);
				posicionaFinal(4, 50f, 0.4f);
			} else {
				posicionaFinal(0, -3.58f, 0.78f, 348f, 1.3f);
				posicionaFinal(1, -1.47f, 0.85f, 352f, 1.3f);
				posicionaFinal(2, 0.39f, 0.95f, 0f, 1.3f);
				posicionaFinal(3, 2.36f, 0.98f, 7f, 1.3f);
				posicionaFinal(4, 4.39f, 0.95f, 12f, 1.3f);
			}
		}
		else if( escala == 0.6f )
		{
			if( tresFrets ) {
				posicionaFinal(0, -1.86f, 0.35f, 356f, 1.2f);
				posicionaFinal(1, 0.37f, 0.39f, 0f, 1.2f);
				posicionaFinal(2, 2.54f, 0.39f, 4.75f, 1.2f);
				posicionaFinal(3, 50f, 0.41f);
				posicionaFinal(4, 50f, 0.4f);
			} else if( quatroFrets ) {
				posicionaFinal(0, -2.31f, 0.35f, 348f, 1.2f);
				posicionaFinal(1, -0.33f, 0.39f, 352f, 1.2f);
				posicionaFinal(2, 1.5f, 0.39f, 0f, 1.2f);
				posicionaFinal(3, 3.37f, 0.41f, 7f, 1.2f);
				posicionaFinal(4, 50f, 0.4f);
			} else {
				posicionaFinal(0, -3f, 0.35f, 348f, 1.2f);
				posicionaFinal(1, -1.22f, 0.39f, 352f, 1.2f);
				posicionaFinal(2, 0.36f, 0.39f, 0f, 1.2f);
				posicionaFinal(3, 2.02f, 0.41f, 7f, 1.2f);
				posicionaFinal(4, 3.75f, 0.4f, 12f, 1.2f);
			}
		}
		else if( escala == 0.47f )
		{
			if( tresFrets ) {
				posicionaFinal(0, -1.52f, -0.33f, 358f, 1.1f);
				posicionaFinal(1, 0.35f, -0.35f, 0f, 1.1f);
				posicionaFinal(2, 2.08f, -0.33f, 5f, 1.1f);
				posicionaFinal(3, 50f, 0.41f);
				posicionaFinal(4, 50f, 0.4f);
			} else if( quatroFrets ) {
				posicionaFinal(0, -2.1f, -0.36f, 355f, 1.1f);
				posicionaFinal(1, -0.54f, -0.34f, 0f, 1.1f);
				posicionaFinal(2, 1.26f, -0.35f, 0f, 1.1f);
				posicionaFinal(3, 2.86f, -0.34f, 4f, 1.1f);
				posicionaFinal(4, 50f, 0.4f);
			} else {
				posicionaFinal(0, -2.5f, -0.4f, 351f, 1.1f);
				posicionaFinal(1, -1.03f, -0.37f, 354f, 1.1f);
				posicionaFinal(2, 0.36f, -0.34f, 0f, 1.1f);
				posicionaFinal(3, 1.83f, -0.33f, 3f, 1.1f);
				posicionaFinal(4, 3.38f, -0.35f, 5f, 1.1f);
			}
		}
	}
}
