// Host scene `game` (level L(11365)): GameController with Chart, Musica and ScreenFade; the highway (frets, lane lines,
// buttons, lane ends); the note, trail, end-message and movie prefabs; the HUD, pause/options panel and results screen;
// blank art for every array GameController indexes.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	static string L(int id) { return Kit.L(id); }

	static GameObject Part(string name, GameObject parent, Vector3 local)
	{
		GameObject go = Kit.Obj(name, parent);
		go.transform.localPosition = local;
		return go;
	}

	static T[] Art<T>(int n, Func<int, T> make) where T : UnityEngine.Object
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++)
			a[i] = make(i);
		return a;
	}

	static Material Mat(string name) { return new Material { name = name }; }

	static Text UiText(string name, GameObject canvas)
	{
		return Kit.Add<Text>(Kit.Obj(name, canvas));
	}

	public static void Build()
	{
		Kit.FadeObjects();

		// The highway. The fixed camera is orthographic: the highway sits below the middle of the screen and is widened
		// so that each button's screen point falls in its lane of GameController's touch zones (world x -12..12, y < 0),
		// as the perspective camera of the game makes it.
		float[] botaoX = { -5f, -2.5f, 0f, 2.5f, 5f };
		GameObject pista = Kit.Obj("pista");
		pista.transform.position = new Vector3(0f, -5f, 0f);
		pista.transform.localScale = new Vector3(1.5f, 1f, 1f);
		Material[] corFret = Art(5, i => Mat("fret" + (i + 1)));
		int[] botoes = { 14928, 14939, 14914, 14917, 14924 }, pressionados = { 13751, 13759, 13735, 13743, 13719 };
		for (int i = 0; i < 5; i++)
		{
			GameObject fret = Part(L(15031) + (i + 1), pista, new Vector3(botaoX[i], 0f, 1.5f));
			Kit.Add<Frets>(fret).cor = corFret[i];
			GameObject brilho = Kit.Obj(L(15011), fret);
			Kit.Add<Renderer>(brilho);
			Kit.Add<ParticleSystem>(brilho);
			GameObject particulas = Kit.Obj(L(15018), fret);
			Kit.Add<ParticleSystem>(particulas);
			Kit.Add<Renderer>(particulas);
			Kit.Add<SpriteRenderer>(Part(L(15032) + (i + 1), pista, new Vector3(botaoX[i], 0.032f, -12f)));
			Kit.Add<SpriteRenderer>(Part(L(botoes[i]), pista, new Vector3(botaoX[i], 0.031f, -12f)));
			Kit.Add<SpriteRenderer>(Part(L(pressionados[i]), pista, new Vector3(botaoX[i], 0.032f, -12f)));
			// The lane-end effect; GameController places its parent.
			Kit.Animated(L(15020) + (i + 1) + L(14993), Kit.Obj("final" + (i + 1)));
		}
		foreach (int id in new[] { 14869, 14877, 14853, 14861, 14965, 14973, 14949 })
			Kit.Add<Renderer>(Kit.Obj(L(id), pista));
		Kit.Obj(L(13727));
		Kit.Obj(L(13700));

		// Scenery and HUD objects GameController finds. The two stickers sit in the upper corner zones that start star
		// power when touched.
		Kit.Animated(L(13609));
		GameObject fundo = Kit.Obj(L(15078));
		Kit.Add<Renderer>(fundo).material = Mat("fundo");
		Kit.Obj(L(15196));
		Kit.Animated(L(15084));
		Kit.Add<Renderer>(Kit.Animated(L(15066)));
		Kit.Animated(L(15040)).transform.position = new Vector3(-6f, 1.3f, 0f);
		Kit.Animated(L(15054)).transform.position = new Vector3(6f, 1.5f, 0f);
		foreach (int id in new[] { 13816, 13794, 13802, 13778, 14990, 13844, 13825 })
			Kit.Obj(L(id));
		GameObject msgCombo = Kit.Obj(L(14981));
		Kit.Add<TextMesh>(msgCombo);
		Kit.Add<Animation>(msgCombo);
		GameObject textos = Kit.Obj("textos");
		foreach (int id in new[] { 12768, 12757, 12751, 12577, 12571, 12553, 12654, 12609, 12453, 12423, 12511, 12344 })
			Kit.GuiText(L(id), textos);

		// The UI canvas: score texts, multiplier and performance images, the pause button, the star-power gauge.
		GameObject canvas = Kit.Obj("Canvas");
		Kit.Add<Image>(Kit.Obj(L(15003), canvas));
		Kit.Add<Image>(Kit.Obj(L(15097), canvas));
		Kit.Add<Button>(Kit.Obj(L(15699), canvas));
		GameObject rodas = Kit.Obj(L(15088), canvas);
		Kit.Add<RectTransform>(rodas);
		Kit.Add<Animator>(rodas);
		Kit.Add<Image>(rodas);

		// The pause panel: a sliding page holding the pause buttons (in the group the out-of-life message moves away)
		// and, one screen to the right, the options with the sync offset buttons.
		AudioSource som = Kit.Add<AudioSource>(Kit.Obj("audioSrc"));
		GameObject pausa = Kit.Obj("pauseControl");
		Kit.Add<Animator>(Kit.GuiText(L(12787), pausa));
		Kit.Animated(L(13655), pausa);
		GameObject pagina = Kit.Obj(L(12678), pausa);
		GameObject botoesPausa = Kit.Obj(L(11669), pagina);
		Kit.AnimatedButton(L(13695), 0.5f, 0.8f, botoesPausa);
		Kit.AnimatedButton(L(13597), 0.5f, 0.62f, botoesPausa);
		Kit.AnimatedButton(L(13686), 0.5f, 0.44f, botoesPausa);
		Kit.AnimatedButton(L(13672), 0.5f, 0.26f, botoesPausa);
		foreach (int id in new[] { 14324, 14309, 14292 })
			Kit.Animated(L(id), pagina);
		Kit.AnimatedButton(L(14237), 1.3f, 0.8f, pagina);
		Kit.GuiText(L(13761), pagina);
		Kit.AnimatedButton(L(14274), 1.7f, 0.8f, pagina);
		Kit.GuiText(L(14889), pagina);
		Kit.GuiText("valor sinc", pagina);
		foreach (bool mais in new[] { false, true })
		{
			botaoSinc b = Kit.Add<botaoSinc>(Kit.AnimatedButton(mais ? "botaoSincMais" : "botaoSincMenos", mais ? 1.7f : 1.3f, 0.5f, pagina));
			b.mais = mais;
			b.audioSrc = som.gameObject;
			b.som = Kit.Clip("sinc");
		}
		Kit.AnimatedButton(L(14217), 1.5f, 0.2f, pagina);
		Kit.AnimatedButton(L(14136), 1.2f, 0.2f, pagina);

		// The results screen: its texts in the group GameController slides in, and its buttons (placed by the game).
		GameObject fim = Kit.Obj("finalScreen");
		GameObject resultado = Part(L(13836), fim, new Vector3(10f, 0f, 0f));
		foreach (int id in new[] { 14096, 14083, 14094, 13944, 13921, 13934, 13910, 13917, 13897, 12727 })
			Kit.GuiText(L(id), resultado);
		Kit.GuiText(L(14244), fim).transform.position = new Vector3(0.73f, 0.8f, 0.6f);
		Kit.AnimatedButton(L(13391), 1.73f, 0.58f, fim);
		Kit.AnimatedButton(L(14261), 0.73f, 0.58f, fim);
		Kit.AnimatedButton(L(13637), 1.73f, 0.65f, fim);
		Kit.AnimatedButton(L(13494), 1.73f, 0.65f, fim);

		// Prefabs: the note with its head, the hold trail, the end-of-song message, the background movie.
		Mesh[] notaMesh = { new Mesh { name = "nota" }, new Mesh { name = "notaSP" } };
		GameObject nota = Driver.NewPrefab("nota");
		Kit.Add<Nota>(nota);
		GameObject cabeca = Kit.Obj(L(13466), nota);
		Kit.Add<MeshFilter>(cabeca).mesh = notaMesh[0];
		Kit.Add<Renderer>(cabeca);
		GameObject rastro = Driver.NewPrefab("rastro");
		Kit.Add<Renderer>(rastro);
		GameObject msgFinal = Driver.NewPrefab("msgFinal");
		Kit.GuiText(L(13259), msgFinal);
		GameObject filme = Driver.NewPrefab("scrMedia");
		MediaPlayerCtrl player = Kit.Add<MediaPlayerCtrl>(filme);
		player.m_strFileName = SmallScenes.SampleVideo();
		player.m_iDuration = 80000;

		GameObject erro = Kit.Obj("audioErro");
		Kit.Add<AudioSource>(erro).clip = Kit.Clip("erro");

		GameObject go = Kit.Obj("GameController");
		Kit.Add<AudioSource>(go);
		Kit.Add<Chart>(go);
		Kit.Add<Musica>(go);
		Kit.Add<ScreenFade>(go);
		GameController gc = Kit.Add<GameController>(go);
		gc.nota = nota;
		gc.notaMesh = notaMesh;
		gc.rastroGC = rastro;
		gc.multiplicador = UiText("multiplicador", canvas);
		gc.combo = UiText("combo", canvas);
		gc.pontos = UiText("pontos", canvas);
		gc.regressiva = UiText("regressiva", canvas);
		gc.texto = UiText("texto", canvas);
		gc.msgFinal = msgFinal;
		gc.cinza = Mat("cinza");
		gc.cinzaEsc = Mat("cinzaEsc");
		gc.starPowerMaterial = Mat("starPower");
		// Lane colours 0-4, star-power notes 5-9, then 10 (notes in star power), 11 and 12 (particles), 13 and 14
		// (multiplier text).
		gc.notaCor = Art(15, i => Mat("notaCor" + i));
		gc.audioSrc = som.gameObject;
		gc.audioErro = erro;
		// Effects 0 to 6 (tocaSFX plays 0, 1, 2, 4 and 6).
		gc.sons = Art(7, i => Kit.Clip("som" + i));
		// Multiplier progress 0 to 10; performance marks 0 to 2; fret buttons 0-4 pressed and 5 released.
		gc.multTxtr = Art(11, i => new Sprite { name = "mult" + i });
		gc.marcaTxtr = Art(3, i => new Sprite { name = "marca" + i });
		gc.listaTextura = Art(3, i => (Texture)new Texture2D(8, 8));
		gc.fretBt = Art(6, i => new Sprite { name = "fretBt" + i });
		gc.finalScreenGO = fim;
		gc.pauseControlGO = pausa;
		gc.canvasGO = canvas;
		gc.scrMediaGO = filme;
	}
}
