/*
 * Loads a cached image from persistent storage into the attached GUITexture, taking the image id
 * from a stored string lookup. The result of each load is recorded in loadState for callers to
 * poll.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUITexture))]
public class musSincText : MonoBehaviour {

	Texture2D tex;
	/// <summary>
	/// 0 means nothing loaded yet, 1 a first load succeeded, 2 a forced reload succeeded, and 3 an
	/// error or an 8 by 8 texture.
	/// </summary>
	int loadState = 0;

	// Use this for initialization
	void Start () {

		int	artId = FileNameResolver.GetInt (ResourceBootstrap.LookupString (13500));
		
		// Ids of zero or less skip loading and leave loadState at 0.
		if(artId > 0)
			StartCoroutine(WaitAndGetArt(artId, false));
	
	}

	IEnumerator WaitAndGetArt(int artId, bool forceReload) {
				
		string variant = string.Empty;

		if(forceReload)
			variant = "music/";

		// On a forced reload the variant follows ".png" before hashing, so a different cache file
		// name is read.
		string cacheFileName = FileNameResolver.Md5Sum ("mask/" + artId + ".png" + variant);


		WWW request = new WWW("file://" + Application.persistentDataPath + "/" + cacheFileName + ".png"); // the path to the file on your device

		yield return request;
		
		if(!string.IsNullOrEmpty(request.error))
		{    
			Debug.Log("Error getting image: " + request.error); 
			loadState = 3;
		}
		else if (request.texture.width == 8 && request.texture.height == 8)
		{
			loadState = 3;
		}
		else
		{
			if(!forceReload)
				loadState = 1;
			else
				loadState = 2;
		}
		Debug.Log ("got texture with " + request.texture.width);
		guiTexture.texture = request.texture;
	
	}

	public void ReloadArt() {

		int artId = FileNameResolver.GetInt (ResourceBootstrap.LookupString (13500));
		
		if(artId > 0)
			StartCoroutine(WaitAndGetArt(artId, true));
	}

	public int GetLoadState() {

		return loadState;
	}
}
