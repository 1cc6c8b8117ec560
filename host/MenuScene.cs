// Host scene `menu` (level L(13424)): the song list. The menu object is named L(9925): menuMus scrolls its own transform and
// reads its child L(13709) as the list end, and finds L(9925) by name for the same two things. It carries menuMus, musListX,
// FacebookLoginController, ScreenFade and an AudioSource. Around it: every object the four scripts find (ids taken from
// their GameObject.Find / transform.Find calls), made with the component each call uses, and the inspector's fields.
// GUI buttons: right column for the list's buttons, the panels' buttons inside their panel (the scripts move a panel to
// x 0 to show it, x 1 to hide it). Rows are 3D: a background with a box collider that Camera.main's ray hits.
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
	static string L(int id) { return Kit.L(id); }

	static GameObject Anim(int id, GameObject parent = null) { return Kit.Animated(L(id), parent); }

	// A GUITexture whose place is all in its pixelInset, for the ones the scripts show at position 0 and hide at x 1.
	static GameObject Placed(int id, float vx, float vy)
	{
		GameObject go = Kit.GuiButton(L(id), vx, vy);
		go.transform.localPosition = Vector3.zero;
		GUITexture t = go.guiTexture;
		t.pixelInset = new Rect(vx * Screen.width + t.pixelInset.x, vy * Screen.height + t.pixelInset.y, t.pixelInset.width, t.pixelInset.height);
		return go;
	}

	// A 3D quad the camera's ray can hit: a renderer and a box collider of that size around the object's place.
	static GameObject Box(string name, GameObject parent, Vector3 local, Vector3 size)
	{
		GameObject go = Kit.Obj(name, parent);
		go.transform.localPosition = local;
		Kit.Add<Renderer>(go);
		Kit.Add<Collider>(go).size = size;
		return go;
	}

	static T UI<T>(int id, GameObject parent) where T : Component { return Kit.Add<T>(Kit.Obj(L(id), parent)); }

	static void TextMeshes(GameObject parent, params int[] ids)
	{
		foreach (int id in ids)
			Kit.Add<TextMesh>(Kit.Obj(L(id), parent));
	}

	public static void Build()
	{
		Kit.FadeObjects();

		// The list's own GUI: buttons (listButtonReleased), the cover that keeps taps from reaching the rows, markers
		// that scroll with the list, texts.
		Kit.GuiButton(L(8617), 0.92f, 0.85f);
		Kit.GuiButton(L(8636), 0.92f, 0.7f);
		Kit.AnimatedButton(L(8202), 0.92f, 0.55f);
		Kit.AnimatedButton(L(8311), 0.92f, 0.4f);
		Kit.Add<Animator>(Placed(9761, 0.92f, 0.25f));
		Kit.GuiButton(L(8630), 0.08f, 0.9f);
		Kit.GuiButton(L(8288), 0.5f, 0.95f);
		foreach (int id in new[] { 9800, 9935, 9785 })
			Kit.Add<GUITexture>(Kit.Obj(L(id)));
		Placed(9774, 0.92f, 0.1f);
		Placed(9734, 0.08f, 0.1f);
		Kit.Add<GUITexture>(Kit.Obj(L(6730)));
		Kit.Add<Renderer>(Kit.Obj(L(9782)));
		foreach (int id in new[] { 9751, 8596, 10145, 7489, 7300, 10891, 8161, 7987, 7971, 8056, 6643 })
			Kit.GuiText(L(id));
		TextMeshes(null, 8103, 8092, 8079);
		foreach (int id in new[] { 10433, 10240, 5561, 5541, 10215 })
			Anim(id);
		Kit.Add<GUITexture>(Kit.Obj("carregandoBar")).transform.localScale = new Vector3(0f, 1f, 1f);
		Kit.GuiText("configId");

		// The message panel (downloads, coins, help, ads) and the options panel, built in place, then moved off.
		GameObject msg = Kit.Obj(L(8216));
		Kit.Add<Animator>(Kit.GuiText(L(10552), msg));
		Kit.Add<GUITexture>(Kit.Obj(L(10745), msg)).transform.localScale = new Vector3(0f, 1f, 1f);
		Anim(8194, msg);
		Anim(7614, msg);
		Kit.GuiText(L(7198), msg);
		Kit.Add<GUITexture>(Kit.Obj(L(5428), msg)).enabled = false;
		Kit.AnimatedButton(L(12061), 0.5f, 0.3f, msg);
		Kit.AnimatedButton(L(12040), 0.3f, 0.3f, msg);
		Kit.AnimatedButton(L(5553), 0.7f, 0.3f, msg);
		Kit.AnimatedButton(L(12146), 0.5f, 0.45f, msg);
		msg.transform.position = new Vector3(1f, 0f, 0f);

		GameObject opts = Kit.Obj(L(10265));
		Kit.GuiButton(L(10252), 0.5f, 0.2f, opts);
		Kit.GuiButton(L(9012), 0.35f, 0.55f, opts);
		Kit.GuiButton(L(8997), 0.65f, 0.55f, opts);
		Kit.GuiButton(L(9005), 0.35f, 0.4f, opts);
		Kit.GuiButton(L(8980), 0.65f, 0.4f, opts);
		foreach (int id in new[] { 9409, 9422, 9268, 9279 })
			Kit.GuiText(L(id), opts);
		Kit.GuiButton(L(9020), 0.82f, 0.67f, opts);
		Kit.GuiButton(L(9254), 0.82f, 0.67f, opts);
		opts.transform.position = new Vector3(1f, 0f, 0f);

		// The row panel (play / delete / keep), brought to a row's height; each choice is the parent of the quad the ray
		// hits, the quad being the highlight the script fades. Behind everything, the backdrop the ray ignores.
		GameObject rowPanel = Kit.Obj(L(8283));
		Box("bg", rowPanel, new Vector3(0f, 0f, -0.5f), new Vector3(16f, 2.4f, 0.1f));
		Box(L(9832), Kit.Obj(L(10118), rowPanel), new Vector3(-4f, 0f, -1f), new Vector3(3f, 2f, 0.1f));
		Box(L(9817), Kit.Obj(L(10159), rowPanel), new Vector3(0f, 0f, -1f), new Vector3(3f, 2f, 0.1f));
		Box(L(9852), Kit.Obj(L(10136), rowPanel), new Vector3(4f, 0f, -1f), new Vector3(3f, 2f, 0.1f));
		rowPanel.transform.position = new Vector3(0f, 1000f, 0f);
		Kit.Obj(L(8263));
		Anim(8269);
		GameObject backdrop = Anim(8296);
		backdrop.transform.position = new Vector3(0f, 0f, 6.95f);
		Kit.Add<Collider>(backdrop).size = new Vector3(40f, 20f, 0.1f);

		// The ranking panel (UI): song and overall sections with their play buttons, tabs, header, the scrolled list.
		GameObject rank = Kit.Animated("rankPainelGO");
		GameObject song = Anim(9995, rank);
		UI<Text>(7663, song);
		UI<Text>(7643, song);
		UI<Button>(10037, song);
		UI<Button>(10205, song);
		GameObject noAd = Anim(10004, rank);
		UI<Button>(10019, noAd);
		UI<Button>(10025, noAd);
		GameObject all = Anim(10103, rank);
		GameObject info = Kit.Obj(L(10079), all);
		UI<Text>(7522, info);
		UI<Text>(7531, info);
		foreach (int id in new[] { 5649, 5732, 5712 })
			UI<Text>(id, all);
		UI<RawImage>(4404, all);
		GameObject friendsTab = UI<Button>(10088, rank).gameObject, globalTab = UI<Button>(10071, rank).gameObject;
		Kit.Add<Image>(friendsTab);
		Kit.Add<Image>(globalTab);
		UI<Text>(6512, friendsTab);
		UI<Text>(6425, globalTab);
		GameObject view = UI<ScrollRect>(5726, rank).gameObject;
		view.GetComponent<RectTransform>();
		Kit.Obj(L(10083), view).GetComponent<RectTransform>();
		foreach (int id in new[] { 7773, 7762, 5706, 6454, 7779, 6547, 6501, 6465, 6329 })
			UI<Text>(id, rank);
		Kit.Obj(L(4592), rank);
		UI<Button>(10053, rank);
		Kit.Add<Image>(UI<Button>(10187, rank).gameObject);
		UI<Button>(10198, rank);
		UI<Button>(9905, rank);

		// The inspector's prefabs: a song row (name, artist, score, background), a banner row, a row's action button,
		// a ranking row (avatar, name, position, score). menuMus finds a ranking row's parts, and the banner's picture,
		// as one name: row name + L(part), a path whose separator is in the hidden text; with placeholders no object
		// has that name, so those finds give null (the parts are named by their lookups).
		GameObject row = Driver.NewPrefab("musList");
		TextMeshes(row, 13500, 9903, 12816);
		Box(L(9850), row, Vector3.zero, new Vector3(16f, 2.4f, 0.2f));
		GameObject banner = Driver.NewPrefab("musListD");
		TextMeshes(banner, 13500);
		Kit.Add<Renderer>(Kit.Obj(L(5144), banner));
		Box(L(9850), banner, new Vector3(0f, -1.25f, 0f), new Vector3(16f, 4.9f, 0.2f));
		GameObject rowButton = Driver.NewPrefab("musListBot");
		Box("bot", rowButton, new Vector3(6f, 0f, -0.5f), new Vector3(3f, 2f, 0.1f));
		GameObject rankRow = Driver.NewPrefab("rankObj");
		UI<RawImage>(4536, rankRow);
		foreach (int id in new[] { 4526, 4513, 4500 })
			UI<Text>(id, rankRow);

		GameObject click = Kit.Obj("audioSrc");
		Kit.Add<AudioSource>(click).clip = Kit.Clip("click");

		GameObject menu = Kit.Obj(L(9925));
		Kit.Obj(L(13709), menu);
		Kit.Add<AudioSource>(menu);
		Kit.Add<musListX>(menu);
		Kit.Add<FacebookLoginController>(menu);
		Kit.Add<ScreenFade>(menu);
		menuMus m = Kit.Add<menuMus>(menu);
		m.musList = row;
		m.musListD = banner;
		m.musListBot = rowButton;
		m.rankObj = rankRow;
		m.rankPainelGO = rank;
		m.audioSrc = click;
		m.rankFoto = new Texture2D(1, 1);
		m.listaES = new Texture2D(1, 1);
		m.listaEN = new Texture2D(1, 1);
	}
}
