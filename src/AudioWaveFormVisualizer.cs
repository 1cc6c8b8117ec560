/*
 * Loads an audio clip, reads stored sample positions and audio format from a data file, and draws
 * three side-by-side waveform windows into textures shown on screen. Touch input then moves the
 * user through stages that set a start offset and an end offset with a slider. Start does one of
 * two things. If a PlayerPrefs flag is still 1 from an earlier run, it shows a resume panel.
 * Otherwise it sets the flag to 1 and starts Preparar, which loads the clip, waits for the
 * musSincText loader and calls preparaTextura. preparaTextura sets the flag to 2 on failure or on
 * the first successful draw, and abortaPreparo also sets it to 2. Update and unloadR move
 * multiposs from 0 to 1 to 2, and the last stage redraws around the end position shifted by the
 * start offset.
 */
using System.Collections;
using System;
using System.Text;
using System.Globalization;
using UnityEngine;

public class AudioWaveFormVisualizer : MonoBehaviour
{
	/// <summary>
	/// Window length in seconds; each texture spans this many seconds, and the slider offset ranges
	/// over plus or minus this value. It is overwritten from the data file.
	/// </summary>
	public int duracao = 15;

	/// <summary>
	/// Sample rate and channel count in which tmpInicio and tmpFinal are expressed; the data file
	/// replaces these defaults, and preparaTextura uses them to rescale those positions when the
	/// clip differs.
	/// </summary>
	private int audioFrequency = 44100;

	private int audioChannels = 2;

	/// <summary>
	/// Start and end positions counted in interleaved samples (frames times channels), read from
	/// the data file.
	/// </summary>
	public int tmpInicio;

	public int tmpFinal;

	private int texWidth = 400;

	private int texHeight = 225;

	public Color backgroundColor = Color.black;

	public Color waveformColor = Color.red;

	/// <summary>
	/// One background pixel per texel, used to clear each texture before it is redrawn.
	/// </summary>
	private Color[] blankColorArray;

	/// <summary>
	/// preparaTextura draws the three segments before posBase into Esq, the three starting at
	/// posBase into Meio and the three after those into Dir.
	/// </summary>
	private Texture2D audioWaveFormTexEsq;

	private Texture2D audioWaveFormTexMeio;

	private Texture2D audioWaveFormTexDir;

	/// <summary>
	/// Total interleaved sample count of the clip once preparaTextura runs; the initial value is
	/// replaced before any use.
	/// </summary>
	private int viewableSampleCount = 2048;
	
	/// <summary>
	/// Read buffer of restRead samples, reallocated on each draw.
	/// </summary>
	private float[] samples;

	/// <summary>
	/// Compared with two stored strings throughout the class to pick which variant of each message
	/// is shown; Start replaces it from PlayerPrefs.
	/// </summary>
	private string sceneName = ResourceBootstrap.LookupString(15306);
	
	/// <summary>
	/// When set, the clip comes from a fixed URL and the data file is skipped. Even-indexed samples
	/// are also drawn in the upper half, and the middle texture is saved as a PNG.
	/// </summary>
	public bool geraImg;
	
	/// <summary>
	/// When set, Preparar does not wait for the loader and draws at once with gerandoXML true.
	/// </summary>
	public bool geraImgF;
	
	private string baseURL;
	
	private ScreenFade fadeSc;
	
	Vector3 firstpos;
	
	/// <summary>
	/// mousepos is the current touch position. pausepos is where the touch began; it is moved to
	/// (3000,3000) when the finger leaves a button, so the release no longer counts as a press.
	/// </summary>
	Vector3 mousepos;
	
	/// <summary>
	/// verify and verifyBtn latch once a press has been handled, so each button fires only once.
	/// verifyin is true only in the frame a touch ends.
	/// </summary>
	bool verify = false;
	
	bool verifyin = false;
	
	bool verifyBtn = false;
	
	/// <summary>
	/// True while the confirm button and hint are shown after the slider has been idle for three
	/// seconds.
	/// </summary>
	bool checktoch = false;
	
	Vector3 pausepos;
	
	/// <summary>
	/// Time of the last slider drag; it is zeroed when a touch begins above the slider area.
	/// </summary>
	float startTime;
	
	/// <summary>
	/// Set when tmpFinal lies past the end of the clip; it blocks the stage buttons and the confirm
	/// button.
	/// </summary>
	bool fail = false;
	
	/// <summary>
	/// Slider offsets in seconds, one for the start stage and one for the end stage.
	/// </summary>
	float ajusteInicio;
	
	float ajusteFinal;
	
	/// <summary>
	/// Ten sample positions marking the edges of nine segments of restRead samples each; allocated
	/// only while multiposs is 0 and reused afterwards.
	/// </summary>
	private int[] posIni;
	
	/// <summary>
	/// Stage counter: 0 is the first view, 1 the start adjustment, 2 the end adjustment.
	/// </summary>
	private int multiposs;
	
	private int posBase;
	
	/// <summary>
	/// Offset added to the sample index, so that reads before the start of the clip map onto a
	/// buffer filled from position 0.
	/// </summary>
	private int tamanhoReg;
	
	/// <summary>
	/// Segment length in interleaved samples, one third of duracao.
	/// </summary>
	private int restRead;
	
	private float ajusteInicioAmostras;
	
	/// <summary>
	/// Chooses what the 12061 button does: 1 restarts Preparar after the resume panel, 0 deletes
	/// the downloaded file and leaves after a failure.
	/// </summary>
	int showBar;
	
	/// <summary>
	/// First holds the URL passed to WWW, then the plain file path used for deletion.
	/// </summary>
	string linkFase;
	
	/// <summary>
	/// Invariant format, so numbers in the data file parse the same under any device culture.
	/// </summary>
	System.Globalization.NumberFormatInfo numberFormatInfo = CultureInfo.InvariantCulture.NumberFormat;
	
	void Start()
	{
		// Must be read before menTxt and every later text choice, since they all compare against
		// sceneName.
		sceneName = PlayerPrefs.GetString(ResourceBootstrap.LookupString(15180));
		menTxt(sceneName);
		fadeSc = this.GetComponent<ScreenFade>();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The three textures must exist before any draw; preparaTextura clears them with
		// blankColorArray, which is filled here from backgroundColor.
		audioWaveFormTexEsq = new Texture2D(texWidth, texHeight);
		audioWaveFormTexMeio = new Texture2D(texWidth, texHeight);
		audioWaveFormTexDir = new Texture2D(texWidth, texHeight);
		GameObject.Find(ResourceBootstrap.LookupString(2163)).guiTexture.texture = audioWaveFormTexEsq;
		guiTexture.texture = audioWaveFormTexMeio;
		GameObject.Find(ResourceBootstrap.LookupString(2174)).guiTexture.texture = audioWaveFormTexDir;
		blankColorArray = new Color[texWidth * texHeight];
		for (int i = 0; i < blankColorArray.Length; ++i)
		{
			blankColorArray[i] = backgroundColor;
		}
		string menTmp = string.Empty;
		menTmp = ResourceBootstrap.LookupString(2149);
		if(sceneName == ResourceBootstrap.LookupString(14184))
		{
			menTmp = ResourceBootstrap.LookupString(2994);
		}
		else if(sceneName == ResourceBootstrap.LookupString(13514))
		{
			menTmp = ResourceBootstrap.LookupString(2970);
		}
		GameObject.Find(ResourceBootstrap.LookupString(3070)).guiText.text = menTmp;
		// The flag is set to 1 below before preparation and set to 2 only by preparaTextura or
		// abortaPreparo. A 1 here therefore means an earlier run set it and never reached either,
		// so the resume panel is shown and the 12061 button later calls Preparar.
		if(PlayerPrefs.GetInt(ResourceBootstrap.LookupString(3047)) == 1)
		{
			// Devices reporting under 550 MB of memory also get a message that includes the
			// reported size.
			if(SystemInfo.systemMemorySize < 550)
			{
				menTmp = ResourceBootstrap.LookupString(3052);
				if(sceneName == ResourceBootstrap.LookupString(14184))
				{
					menTmp = ResourceBootstrap.LookupString(2838);
				}
				else if(sceneName == ResourceBootstrap.LookupString(13514))
				{
					menTmp = ResourceBootstrap.LookupString(2907);
				}
				GameObject.Find(ResourceBootstrap.LookupString(2715)).guiText.text = menTmp + ResourceBootstrap.LookupString(2690) + SystemInfo.systemMemorySize + ResourceBootstrap.LookupString(2698);				
			}
			menTmp = ResourceBootstrap.LookupString(2702);
			if(sceneName == ResourceBootstrap.LookupString(14184))
			{
				menTmp = ResourceBootstrap.LookupString(2583);
			}
			else if(sceneName == ResourceBootstrap.LookupString(13514))
			{
				menTmp = ResourceBootstrap.LookupString(1446);
			}
			GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = menTmp;
			// Makes the 12061 button restart Preparar in Update.
			showBar = 1;
			menTmp = ResourceBootstrap.LookupString(1500);
			if(sceneName == ResourceBootstrap.LookupString(14184))
			{
				menTmp = ResourceBootstrap.LookupString(1479);
			}
			else if(sceneName == ResourceBootstrap.LookupString(13514))
			{
				menTmp = ResourceBootstrap.LookupString(1484);
			}
			GameObject.Find(ResourceBootstrap.LookupString(1334)).guiText.text = menTmp;
			GameObject.Find(ResourceBootstrap.LookupString(8216)).transform.position = new Vector3(0,0,0);
			GameObject.Find(ResourceBootstrap.LookupString(8194)).GetComponent<Animator>().Play("pauseEsc");
			GameObject.Find(ResourceBootstrap.LookupString(10552)).GetComponent<Animator>().Play("sairShow");
			GameObject.Find(ResourceBootstrap.LookupString(12061)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
		}
		else
		{
			// Saved before loading starts, so the value persists even if preparation never
			// completes.
			PlayerPrefs.SetInt(ResourceBootstrap.LookupString(3047),1);
			PlayerPrefs.Save();
			StartCoroutine(Preparar());
		}
	}
	
	private IEnumerator Preparar()
	{
		// Clears the press latches so buttons respond again when this runs after the resume panel.
		verifyin = false;
		verify = false;
		if(!geraImg)
		{
			baseURL = Application.persistentDataPath;
			// baseURL is the data path with one substring removed. The WWW URL adds a prefix to
			// it, while linkFase keeps the path without the prefix for FileHelper.
			baseURL = baseURL.Replace(ResourceBootstrap.LookupString(11750),string.Empty);
			string nomeArquivo = FileNameResolver.GetString(ResourceBootstrap.LookupString(11569));
			linkFase = ResourceBootstrap.LookupString(15274) + baseURL + ResourceBootstrap.LookupString(11577) + nomeArquivo;
			WWW reader = new WWW(linkFase);
			linkFase = baseURL + ResourceBootstrap.LookupString(11577) + nomeArquivo;
			// Polls once per frame until the download ends; the clip is then read as MPEG, not
			// streamed.
			while (!reader.isDone) {
				yield return null;
			}
			audio.clip = reader.GetAudioClip(false,false,AudioType.MPEG);
		}
		else
		{
			WWW reader = new WWW(ResourceBootstrap.LookupString(1578));
			GameObject.Find(ResourceBootstrap.LookupString(1381)).transform.position = new Vector3(100,100,0);
			GameObject.Find(ResourceBootstrap.LookupString(11083)).transform.position = new Vector3(100,100,0);
			
			while (!reader.isDone) {
				yield return null;
			}
			audio.clip = reader.GetAudioClip(false,false,AudioType.MPEG);
		}
		string txtTh = ResourceBootstrap.LookupString(1539);
		if(sceneName == ResourceBootstrap.LookupString(14184))
		{
			txtTh = ResourceBootstrap.LookupString(1659);
		}
		else if(sceneName == ResourceBootstrap.LookupString(13514))
		{
			txtTh = ResourceBootstrap.LookupString(1618);
		}
		GameObject.Find(ResourceBootstrap.LookupString(3070)).guiText.text = txtTh;
		// With geraImgF set, the loader is reloaded and the draw runs with gerandoXML true;
		// otherwise the draw waits for load state 1 and runs with gerandoXML false.
		if(geraImgF)
		{
			GameObject.Find(ResourceBootstrap.LookupString(1381)).GetComponent<musSincText>().ReloadArt();
			preparaTextura(audio.clip, true);
		}
		else
		{
			// Waits for the loader to reach state 1. State 3 aborts through abortaPreparo,
			// which removes the data file and leaves the screen.
			while(GameObject.Find(ResourceBootstrap.LookupString(1381)).GetComponent<musSincText>().GetLoadState() != 1)
			{
				if(GameObject.Find(ResourceBootstrap.LookupString(1381)).GetComponent<musSincText>().GetLoadState() == 3)
				{
					abortaPreparo(FileNameResolver.GetInt(ResourceBootstrap.LookupString(13500)));
					yield break;
				}
				yield return null;
			}
			preparaTextura(audio.clip, false);
		}
	}
	
	void preparaTextura(AudioClip clip, bool gerandoXML)
	{
		// Clears all three textures in memory; nothing changes on screen until Apply near the end.
		audioWaveFormTexEsq.SetPixels(blankColorArray,0);
		audioWaveFormTexMeio.SetPixels(blankColorArray,0);
		audioWaveFormTexDir.SetPixels(blankColorArray,0);
		if(!geraImg)
		{
			// The data file name is an MD5 of the level number wrapped in two stored strings; its
			// records are key and value pairs, each split on one character.
			string nomeArquivo = FileNameResolver.Md5Sum(string.Concat(ResourceBootstrap.LookupString(14411), FileNameResolver.GetInt(ResourceBootstrap.LookupString(13500)), ResourceBootstrap.LookupString(14415)));
			string conteudo = FileHelper.ReadAllText(Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + nomeArquivo + ResourceBootstrap.LookupString(15291));
			string[] registros = conteudo.Split(ResourceBootstrap.LookupString(7590)[0]);
			string[] campos;
			// Records whose first field matches no key are ignored, and a later record with the
			// same key overwrites an earlier one.
			for(int i = 0; i < registros.Length; ++i)
			{
				campos = registros[i].Split(ResourceBootstrap.LookupString(7560)[0]);
				if(campos[0] == ResourceBootstrap.LookupString(1323))
				{
					tmpFinal = int.Parse(campos[1],numberFormatInfo);
				}
				if(campos[0] == ResourceBootstrap.LookupString(9375))
				{
					tmpInicio = int.Parse(campos[1],numberFormatInfo);
				}
				if(campos[0] == ResourceBootstrap.LookupString(1325))
				{
					audioFrequency = int.Parse(campos[1],numberFormatInfo);
				}
				if(campos[0] == ResourceBootstrap.LookupString(1302))
				{
					audioChannels = int.Parse(campos[1],numberFormatInfo);
				}
				// duracao comes from one key when gerandoXML is false and from another when it is
				// true.
				if(!gerandoXML)
				{
					if(campos[0] == ResourceBootstrap.LookupString(1310))
					{
						duracao = int.Parse(campos[1],numberFormatInfo);
					}
				}
				else if(campos[0] == ResourceBootstrap.LookupString(1281))
				{
					duracao = int.Parse(campos[1],numberFormatInfo);
				}
			}
		}
		
		// Both counts are in interleaved samples. For a 30-second stereo clip at 44100 Hz,
		// viewableSampleCount is 2,646,000, and with duracao 15 pointTimeIni is 1,323,000.
		viewableSampleCount = clip.samples * clip.channels;
		int pointTimeIni = duracao * clip.channels * clip.frequency;
		if(geraImg)
		{
			Debug.Log(ResourceBootstrap.LookupString(1288) + viewableSampleCount + ResourceBootstrap.LookupString(1398) + pointTimeIni + ResourceBootstrap.LookupString(1378) + clip.frequency);
		}
		
		// Positions are stored for audioChannels and audioFrequency, so a differing clip converts
		// them to seconds and back. For example, tmpInicio 882000 at 44100 Hz stereo is 10 s,
		// which becomes 220500 for a 22050 Hz mono clip.
		if(
			clip.channels != audioChannels
			||
			clip.frequency != audioFrequency
		)
		{
			float tm = 0;
			tm = (float)tmpInicio / (float)audioChannels / audioFrequency;
			tm = tm * clip.channels * clip.frequency;
			tmpInicio = (int)tm;
			
			tm = 0;
			tm = (float)tmpFinal / (float)audioChannels / audioFrequency;
			tm = tm * clip.channels * clip.frequency;
			tmpFinal = (int)tm;
		}
		if(gerandoXML)
		{
			// Converts the start-stage slider offset from seconds to interleaved samples.
			ajusteInicioAmostras = ajusteInicio * clip.frequency * clip.channels;
		}
		// An end position past the clip cannot be drawn. The screen switches to the failure panel,
		// fail and showBar 0 make the 12061 button delete the file, and the flag is set to 2.
		if(tmpFinal > viewableSampleCount)
		{
			GameObject.Find(ResourceBootstrap.LookupString(1381)).SetActive(false);
			GameObject.Find(ResourceBootstrap.LookupString(1363)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
			GameObject.Find(ResourceBootstrap.LookupString(1370)).guiText.text = string.Empty;
			GameObject.Find(ResourceBootstrap.LookupString(1372)).SetActive(false);
			GameObject.Find(ResourceBootstrap.LookupString(11083)).SetActive(false);
			fail = true;
			showBar = 0;
			string menTmp = ResourceBootstrap.LookupString(1351);
			if(sceneName == ResourceBootstrap.LookupString(14184))
			{
				menTmp = ResourceBootstrap.LookupString(1232);
			}
			else if(sceneName == ResourceBootstrap.LookupString(13514))
			{
				menTmp = ResourceBootstrap.LookupString(1124);
			}
			GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = menTmp;
			menTmp = ResourceBootstrap.LookupString(2035);
			if(sceneName == ResourceBootstrap.LookupString(14184))
			{
				menTmp = ResourceBootstrap.LookupString(8068);
			}
			else if(sceneName == ResourceBootstrap.LookupString(13514))
			{
				menTmp = ResourceBootstrap.LookupString(7075);
			}
			GameObject.Find(ResourceBootstrap.LookupString(1334)).guiText.text = menTmp;
			GameObject.Find(ResourceBootstrap.LookupString(8216)).transform.position = new Vector3(0,0,0);
			GameObject.Find(ResourceBootstrap.LookupString(8194)).GetComponent<Animator>().Play("pauseEsc");
			GameObject.Find(ResourceBootstrap.LookupString(10552)).GetComponent<Animator>().Play("sairShow");
			GameObject.Find(ResourceBootstrap.LookupString(12061)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
			PlayerPrefs.SetInt(ResourceBootstrap.LookupString(3047),2);
			PlayerPrefs.Save();
		}
		else
		{
			// For example, duracao 15 at 44100 Hz stereo gives restRead 441000: five seconds per
			// segment, three segments per texture.
			restRead = duracao * clip.frequency * clip.channels/3;
			if(multiposs == 0)
			{	
				posIni = new int[10];
			}
			// With gerandoXML false, the middle texture starts at tmpInicio; with it true, the
			// middle texture starts at tmpFinal minus the start offset in samples.
			if(gerandoXML == false)
			{
				posBase = tmpInicio;
			}
			else
			{
				posBase = tmpFinal - (int)ajusteInicioAmostras;
			}
			// posIni runs from posBase - 3*restRead to posBase + 6*restRead. With posBase 882000
			// and restRead 441000, the values are -441000, 0, 441000, and so on up to 3528000.
			for(int k = -3; k < 7; ++k)
			{
				posIni[k+3] = (restRead * k) + posBase;
			}
			samples = new float[restRead];
			// Segments are drawn only from the first nine boundaries; the tenth only marks where
			// the last segment ends.
			int tamanhoLeitura = posIni.Length - 1;
			int adify;
			// Each waveform occupies heights 0 to metadeY (112); in image mode, maisMetade lifts
			// even-indexed samples by the same amount.
			int metadeY = texHeight/2;
			int maisMetade=0;
			bool tapouM = false;
			int ytotal = 0;
			// ttap is 0.1 s and ftap 2 s of interleaved samples; both are used to stop drawing at
			// trailing silence near the clip's end.
			int ttap = (int)(0.1F * clip.frequency * clip.channels);
			int ftap = (2 * clip.frequency * clip.channels);
			if(geraImg)
			{
				maisMetade = metadeY;
			}
			Texture2D aux;
			for(int ic = 0; ic < posIni.Length; ++ic)
			{
				// A segment starting before 0 fills the buffer from the clip start and sets
				// tamanhoReg to its negative start, so the index tc - posIni + tamanhoReg equals
				// tc. A segment starting past the end reads nothing, and its points are drawn
				// flat.
				if((posIni[ic] < 0 || posIni[ic] > viewableSampleCount))
				{
					tamanhoReg = posIni[ic];
					if(posIni[ic] < viewableSampleCount)
					{
						clip.GetData(samples, 0);
					}
				}
				else
				{
					tamanhoReg = 0;
					// GetData takes an offset in frames while posIni counts interleaved samples,
					// so the position is divided by the channel count.
					clip.GetData(samples, posIni[ic]/clip.channels);
				}
				// adify is the segment's offset within its texture (0, restRead or 2*restRead), so
				// three segments fill the full width; with the numbers above, offset 441000 maps
				// to x 133.
				if(ic < tamanhoLeitura)
				{
					if(ic < 3)
					{
						adify = ic*restRead;
					}
					else if(ic < 6)
					{
						adify = (ic-3) * restRead;
					}
					else
					{
						adify = (ic-6)*restRead;
					}
					if(ic < 3)
					{
						aux = audioWaveFormTexEsq;
					}
					else if(ic < 6)
					{
						aux = audioWaveFormTexMeio;
					}
					else
					{
						aux = audioWaveFormTexDir;
					}
					for(int tc = posIni[ic]; tc < posIni[ic+1]; ++tc)
					{
						// Points outside the clip, or after silence has been detected, are drawn
						// as a flat line at height metadeY/2.
						if(tc > 0 && tc < viewableSampleCount && tapouM == false)
						{
							// Within the last two seconds, more than ttap consecutive samples
							// below 0.01 set tapouM, which flattens the rest of this draw; any
							// sample at or above 0.01 resets the count.
							if(tc > viewableSampleCount - ftap)
							{
								if(samples[tc - posIni[ic] + tamanhoReg] < 0.01F)
								{
									++ytotal;
									if(ytotal > ttap)
									{
										tapouM = true;
									}
								}
								else
								{
									ytotal = 0;
								}
							}
							// An even index is drawn with the maisMetade offset, and the extra
							// increment skips the next sample, so consecutive points step by two;
							// for stereo data that is one channel.
							if(tc%2==0)
							{
								aux.SetPixel(((texWidth * (tc - posIni[ic] + adify))/pointTimeIni) , (int)(metadeY * (samples[tc - posIni[ic] + tamanhoReg] + 1) / 2) + maisMetade, waveformColor);
								++tc;
							}
							else
							{
								aux.SetPixel(((texWidth * (tc - posIni[ic] + adify))/pointTimeIni) , (int)(metadeY * (samples[tc - posIni[ic] + tamanhoReg] + 1) / 2), waveformColor);
							}
						}
						else
						{
							aux.SetPixel(texWidth * (tc - posIni[ic] + adify)/pointTimeIni , (int)(metadeY/2f), waveformColor);
						}
					}
				}
			}

			// Uploads the pixel changes; until then the cleared and drawn pixels exist only in
			// memory.
			audioWaveFormTexEsq.Apply();
			audioWaveFormTexMeio.Apply();
			audioWaveFormTexDir.Apply();
			if(geraImg)
			{
				FileHelper.WriteAllBytes(ResourceBootstrap.LookupString(2042), audioWaveFormTexMeio.EncodeToPNG());
			}
			// Only the first draw sets the flag to 2 and fades the screen in; redraws in later
			// stages leave both alone.
			if(multiposs == 0)
			{
				PlayerPrefs.SetInt(ResourceBootstrap.LookupString(3047),2);
				PlayerPrefs.Save();
				fadeSc.BeginFadeIn();
			}
		}
	}
	
	void Update()
	{
		Touch touch = new Touch();
		// Every handler below runs only while exactly one touch is down.
		if(Input.touchCount == 1)
		{
			touch = Input.GetTouch(0);
			mousepos = (Vector3)touch.position;
			if(touch.phase == TouchPhase.Began)
			{
				pausepos = mousepos;
			}
			if(touch.phase == TouchPhase.Ended)
			{
				verifyin = true;
			}
			// A button fires when the touch began on it and ends while still over it; sliding off
			// moves pausepos away, so that touch is ignored.
			if (verify == false)
			{
				if(GameObject.Find(ResourceBootstrap.LookupString(12061)).guiTexture.HitTest(pausepos))
				{
					if(!GameObject.Find(ResourceBootstrap.LookupString(12061)).guiTexture.HitTest(mousepos))
					{
						pausepos = new Vector3(3000,3000,0);
					}
					if(verifyin)
					{
						verify = true;
						// showBar 0 removes the downloaded file at linkFase and leaves the screen;
						// showBar 1 hides the resume panel and restarts Preparar.
						if(showBar == 0)
						{
							Debug.Log(ResourceBootstrap.LookupString(2021) + linkFase);
							if(FileHelper.Exists(linkFase))
							{
								FileHelper.Delete(linkFase);
							}
							GameObject.Find(ResourceBootstrap.LookupString(12061)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14229));
							fadeSc.FadeToLevel(ResourceBootstrap.LookupString(13424));
						}
						else if(showBar == 1)
						{
							Debug.Log(ResourceBootstrap.LookupString(2007));
							GameObject.Find(ResourceBootstrap.LookupString(2715)).guiText.text = string.Empty;
							GameObject.Find(ResourceBootstrap.LookupString(8216)).transform.position = new Vector3(1,0,0);
							GameObject.Find(ResourceBootstrap.LookupString(8194)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13588));
							GameObject.Find(ResourceBootstrap.LookupString(10552)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(11105));
							GameObject.Find(ResourceBootstrap.LookupString(12061)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
							StartCoroutine(Preparar());
						}
					}
				}
			}
			if(fail == false)
			{
				if(multiposs == 0)
				{
					if(verify == false)
					{
						if(GameObject.Find(ResourceBootstrap.LookupString(1987)).guiTexture.HitTest(pausepos))
						{
							if(!GameObject.Find(ResourceBootstrap.LookupString(1987)).guiTexture.HitTest(mousepos))
							{
								pausepos = new Vector3(3000,3000,0);
							}
							if(verifyin)
							{
								verify = true;
								GameObject.Find(ResourceBootstrap.LookupString(1987)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14229));
								StartCoroutine(unloadR());
							}
						}
					}
				}
				else if(multiposs == 1 || multiposs == 2)
				{
					// Touches below world y 0 drag the slider; touches above go to the confirm
					// button.
					Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(mousepos.x,mousepos.y,10));
					if(worldPos.y < 0)
					{
						startTime = Time.realtimeSinceStartup;
						float mdelt = touch.deltaPosition.x;
						float sliderX = GameObject.Find(ResourceBootstrap.LookupString(1995)).transform.position.x;
						// Moves the slider by 0.0005 world units per pixel of horizontal movement,
						// clamped to the range -0.5 to 1.5.
						GameObject.Find(ResourceBootstrap.LookupString(1995)).transform.position = new Vector3(sliderX+(mdelt*0.0005f),0,0);
						if(GameObject.Find(ResourceBootstrap.LookupString(1995)).transform.position.x < -0.5)
						{
							GameObject.Find(ResourceBootstrap.LookupString(1995)).transform.position = new Vector3(-0.5f,0,0);
						}
						else if(GameObject.Find(ResourceBootstrap.LookupString(1995)).transform.position.x > 1.5)
						{
							GameObject.Find(ResourceBootstrap.LookupString(1995)).transform.position = new Vector3(1.5f,0,0);
						}
						// ajuste equals duracao * x - duracao / 2 seconds: with duracao 15, x 0.5
						// gives 0, x -0.5 gives -15 and x 1.5 gives 15.
						float ajuste = (duracao/2f) * ((GameObject.Find(ResourceBootstrap.LookupString(1995)).transform.position.x * 100)/0.5f)/100 - (duracao/2f);
						if(multiposs == 1)
						{
							ajusteInicio = ajuste;
						}
						else if(multiposs == 2)
						{
							ajusteFinal = ajuste;
						}
					}
					else
					{
						if(verifyBtn == false)
						{
							if(GameObject.Find(ResourceBootstrap.LookupString(1363)).guiTexture.HitTest(pausepos))
							{
								if(!GameObject.Find(ResourceBootstrap.LookupString(1363)).guiTexture.HitTest(mousepos))
								{
									pausepos = new Vector3(3000,3000,0);
								}
								if(verifyin)
								{
									// Stage 1 moves on through unloadR. Stage 2 stores both
									// offsets, writes them with a stored string to a text file
									// under baseURL, and leaves the screen.
									if(multiposs == 1)
									{
										verifyBtn = true;
										GameObject.Find(ResourceBootstrap.LookupString(1363)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14229));
										StartCoroutine(unloadR());
									}
									else if(multiposs == 2)
									{
										verifyBtn = true;
										GameObject.Find(ResourceBootstrap.LookupString(1363)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14229));
										FileNameResolver.SetFloat(ResourceBootstrap.LookupString(13629),ajusteInicio);
										FileNameResolver.SetFloat(ResourceBootstrap.LookupString(11538),ajusteFinal);
										string ajustesTxt = ResourceBootstrap.LookupString(1841) + ajusteInicio +
										ResourceBootstrap.LookupString(1851) + ajusteFinal + 
										ResourceBootstrap.LookupString(1827) + FileNameResolver.GetString(ResourceBootstrap.LookupString(7570));
										FileHelper.WriteAllText(baseURL + ResourceBootstrap.LookupString(11577) + FileNameResolver.GetString(ResourceBootstrap.LookupString(7582)) + ResourceBootstrap.LookupString(9879),ajustesTxt);
										fadeSc.FadeToLevel(ResourceBootstrap.LookupString(11365));
									}
								}
							}
						}
						// A touch beginning above the slider zeroes startTime, so the idle check
						// below can show the confirm button at once.
						if(touch.phase == TouchPhase.Began)
						{
							startTime = 0;
						}
					}
				}
			}
			// Cleared on every touch frame, so a release counts only in the frame it happens.
			verifyin = false;
		}
		if(multiposs == 1 || multiposs == 2)
		{
			// After three seconds without a slider drag, the confirm button and hint appear; a new
			// drag hides them again. checktoch keeps each switch from repeating every frame.
			if(startTime + 3 < Time.realtimeSinceStartup)
			{
				if(checktoch == false)
				{
					if(fail == false)
					{
					GameObject.Find(ResourceBootstrap.LookupString(1363)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
					GameObject.Find(ResourceBootstrap.LookupString(1370)).guiText.enabled = true;
					GameObject.Find(ResourceBootstrap.LookupString(1372)).guiTexture.enabled = true;
					}
					checktoch = true;
				}
			}
			else
			{
				if(checktoch == true)
				{
					GameObject.Find(ResourceBootstrap.LookupString(1363)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
					GameObject.Find(ResourceBootstrap.LookupString(1370)).guiText.enabled = false;
					GameObject.Find(ResourceBootstrap.LookupString(1372)).guiTexture.enabled = false;
					checktoch = false;
				}
			}
		}
	}
	
	IEnumerator unloadR()
	{
		string msgTxt = ResourceBootstrap.LookupString(1614);
		if(sceneName == ResourceBootstrap.LookupString(14184))
		{
			msgTxt = ResourceBootstrap.LookupString(437);
		}
		else if(sceneName == ResourceBootstrap.LookupString(13514))
		{
			msgTxt = ResourceBootstrap.LookupString(419);
		}
		GameObject.Find(ResourceBootstrap.LookupString(3070)).guiText.text = msgTxt;
		fadeSc.FadeToLevel(ResourceBootstrap.LookupString(13113));
		// After this wait, stage 0 hides object 11083 and moves to stage 1. Stage 1 moves to stage
		// 2, reloads the loader and redraws with gerandoXML true once it reports state 2, aborting
		// on state 3.
		yield return new WaitForSeconds(0.3F);
		if(multiposs == 0)
		{
			GameObject.Find(ResourceBootstrap.LookupString(11083)).SetActive(false);
			multiposs = 1;
			verifyBtn = false;
		}
		else if(multiposs == 1)
		{
			msgTxt = ResourceBootstrap.LookupString(427);
			if(sceneName == ResourceBootstrap.LookupString(14184))
			{
				msgTxt = ResourceBootstrap.LookupString(384);
			}
			else if(sceneName == ResourceBootstrap.LookupString(13514))
			{
				msgTxt = ResourceBootstrap.LookupString(483);
			}
			multiposs = 2;
			verifyBtn = false;
			GameObject.Find(ResourceBootstrap.LookupString(1370)).guiText.enabled = true;
			GameObject.Find(ResourceBootstrap.LookupString(1372)).guiTexture.enabled = true;
			GameObject.Find(ResourceBootstrap.LookupString(1370)).guiText.text = msgTxt;
			// x 0.5 maps to an offset of 0, so the end stage starts unshifted.
			GameObject.Find(ResourceBootstrap.LookupString(1995)).transform.position = new Vector3(0.5f,0,0);
			GameObject.Find(ResourceBootstrap.LookupString(1381)).GetComponent<musSincText>().ReloadArt();
			while(GameObject.Find(ResourceBootstrap.LookupString(1381)).GetComponent<musSincText>().GetLoadState() != 2)
			{
				if(GameObject.Find(ResourceBootstrap.LookupString(1381)).GetComponent<musSincText>().GetLoadState() == 3)
				{
					abortaPreparo(FileNameResolver.GetInt(ResourceBootstrap.LookupString(13500)));
					yield break;
				}
				yield return null;
			}
			preparaTextura(audio.clip, true);
		}
	}
	
	void abortaPreparo(int num)
	{
		string nomeArquivo;
		int maxGer = 1000;
		// Numbers below 1000 hash the prefix and number alone; from 1000 on, the suffix is added
		// as well, as preparaTextura always does.
		if(num < maxGer)
		{
			nomeArquivo = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + num);
		}
		else
		{
			nomeArquivo = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + num + ResourceBootstrap.LookupString(14415));
		}
		string arquivoDeletar = Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + nomeArquivo + ResourceBootstrap.LookupString(15291);
		if(FileHelper.Exists(arquivoDeletar))
		{
			FileHelper.Delete(arquivoDeletar);
		}
		// Sets the flag to 2 so the next Start does not show the resume panel.
		PlayerPrefs.SetInt(ResourceBootstrap.LookupString(3047),2);
		PlayerPrefs.Save();
		fadeSc.FadeToLevel(ResourceBootstrap.LookupString(13424));
	}
	
	void menTxt(string sName)
	{
		// Only the two recognised values change these three labels; any other value leaves the
		// scene's texts unchanged.
		if(sName == ResourceBootstrap.LookupString(14184))
		{
			GameObject.Find(ResourceBootstrap.LookupString(1834)).guiText.text = ResourceBootstrap.LookupString(1839);
			GameObject.Find(ResourceBootstrap.LookupString(1370)).guiText.text = ResourceBootstrap.LookupString(1714);
			GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = ResourceBootstrap.LookupString(1232);
		}
		else if(sName == ResourceBootstrap.LookupString(13514))
		{
			GameObject.Find(ResourceBootstrap.LookupString(1834)).guiText.text = ResourceBootstrap.LookupString(1682);
			GameObject.Find(ResourceBootstrap.LookupString(1370)).guiText.text = ResourceBootstrap.LookupString(1736);
			GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = ResourceBootstrap.LookupString(1124);
		}
	}
}
