/*
 * Logs the player in through the Facebook SDK and reads their first name, email and up to 100
 * friends. It then posts these with local counters to the game server and reconciles per-song
 * scores held in three slots, "a", "b" and "c". CallFBLogin (or testaConLogin when Unity reports
 * no network) calls FB.Login; LoginCallback leads to jogData, whose Graph reply reaches
 * UserCallBack, which starts the logaGF coroutine. Results surface only through the public flags
 * deuErro, deuErroLogin, deuErroLoginD and logCorreto. The x scale of the "carregandoBar" object
 * is the progress bar, from 0 to 1. friendsFBeGF, ptsGFArray and ptsGFdArray are filled by one
 * step and read by the next, so overlapping runs would share them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Globalization;
public class FacebookLoginController : MonoBehaviour 
{	
	/// <summary>
	/// Captured in Start; the friend cache file lives under its "/data/fb/" subfolder, so Start
	/// must run before UserCallBack.
	/// </summary>
	private string pathGF;
		
	/// <summary>
	/// Song list component on the same GameObject; logaGF uses column 5 of each row as the song key
	/// and waits on IsListLoaded and IsCheckDone.
	/// </summary>
	private musListX lista;
	/// <summary>
	/// Facebook id to friend entry, built either from the cache file as "x-y" values or from fresh
	/// first names; logaGF appends "-value" from the server, and only entries containing "-" are
	/// written back to the cache.
	/// </summary>
	private Dictionary<string, string> friendsFBeGF = new Dictionary<string, string>();
	/// <summary>
	/// Raw friend objects from the Graph "friends.data" list, cleared on each UserCallBack.
	/// </summary>
	private List<object> friendsFB = new List<object>();
	/// <summary>
	/// Own server scores keyed "m" + song + slot, kept as strings and parsed by ptsGFServer;
	/// ptsGFdArray below holds the other table, read when outroJog is true.
	/// </summary>
	private Dictionary<string, string> ptsGFArray = new Dictionary<string, string>();
	private Dictionary<string, string> ptsGFdArray = new Dictionary<string, string>();
	
	/// <summary>
	/// Scheme prefixed to both server requests; testaConLogin uses its own fixed address.
	/// </summary>
	private string protocolo = "https";
	
	/// <summary>
	/// Set by any failure in UserCallBack or logaGF and reset only at the start of jogData.
	/// </summary>
	public bool deuErro;
	public bool deuErroLogin;
	/// <summary>
	/// Set when login ends without a logged-in user or when the connectivity probe fails.
	/// </summary>
	public bool deuErroLoginD;
	/// <summary>
	/// Set by finalizaLogaGF on success and never reset here.
	/// </summary>
	public bool logCorreto;
	
	/// <summary>
	/// Invariant culture, so musInfo numbers parse the same whatever the device locale.
	/// </summary>
	private NumberFormatInfo nfi = CultureInfo.InvariantCulture.NumberFormat;
	
	private void Start() 
	{	
		pathGF = Application.persistentDataPath;
		
		lista = gameObject.GetComponent<musListX>();
	}

	/// <summary>
	/// With no reported network, testaConLogin probes the server first and only calls FB.Login if
	/// that request succeeds.
	/// </summary>
	public void CallFBLogin()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			FB.Login("public_profile,email,user_friends", LoginCallback);
		}
		else
		{
			StartCoroutine(testaConLogin());
		}
	}
	
	/// <summary>
	/// An SDK error sets deuErroLogin; no error but no logged-in user sets deuErroLoginD; otherwise
	/// FB.UserId is stored under "fbUserId" and jogData continues.
	/// </summary>
	private void LoginCallback(FBResult result) 
	{
		if (result.Error != null) 
		{
			Debug.LogError("Facebook SDK UNITY GF - Error Response:\n" + result.Error);
			
			deuErroLogin = true;
		}
		else if	(!FB.IsLoggedIn) 
		{
			Debug.Log("Sem permissão do jogador");
			
			deuErroLoginD = true;
		}
		else 
		{
			FileNameResolver.SetString("fbUserId", FB.UserId);
			
			jogData();
		}
	}

	/// <summary>
	/// Clears deuErro and empties the bar before the Graph request; the reply arrives in
	/// UserCallBack.
	/// </summary>
	public void jogData()
	{
		deuErro = false;
		
		GameObject.Find("carregandoBar").transform.localScale = new Vector3(0.0f, 1, 1);
		FB.API("me?fields=first_name,email,friends.limit(100).fields(first_name,id)", Facebook.HttpMethod.GET, UserCallBack);
	}
		
	private void UserCallBack(FBResult result)
	{
		if (result.Error != null)
		{
			deuErro = true;
		}
		else
		{
			string nome;
			string email;
			
			// A missing first_name falls back to "eu" and a missing email to an empty string.
			var dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
			
			if(dict.ContainsKey("first_name"))
			{
				nome = dict["first_name"].ToString();
			}
			else
			{
				nome = "eu";
			}
		            
			if(dict.ContainsKey("email"))
			{
				email = dict["email"].ToString();
			}
			else
			{
				email = string.Empty;
			}
			
			object friendsH;
			
			friendsFB.Clear();
		
			if (dict.TryGetValue ("friends", out friendsH))
			{
				// Graph nests friends as an object with a "data" list; only this first page,
				// capped at 100 by the query, is read.
				friendsFB.AddRange((List<object>)(((Dictionary<string, object>)friendsH) ["data"]));
			}
			
			string friendsId = string.Empty;
			string friendsName = string.Empty;
			string arqFriends = string.Empty;
	
			if(friendsFBeGF.Count > 0)
			{
				friendsFBeGF.Clear();
			}
			
			string [] arrayLists;
			string [] arrayValue;
	
			// The cache file is named by Md5Sum("friends") plus ".gf" under pathGF/data/fb.
			string arqNomeFr = FileNameResolver.Md5Sum("friends"); 
			
			if(FileHelper.Exists(string.Concat(new object[]{ pathGF, "/data/fb/", arqNomeFr, ".gf" })))
			{
				arqFriends = FileHelper.ReadAllText(string.Concat(new object[]{ pathGF, "/data/fb/", arqNomeFr, ".gf" }));
				// Cache entries are separated by "/", each "id-x-y"; only three-part entries are
				// kept, so "123-Ana-7/456-Bo-9" gives {"123":"Ana-7","456":"Bo-9"}.
				arrayLists = arqFriends.Split(new string[] { "/" }, StringSplitOptions.None);
				foreach (string s in arrayLists)
				{
					arrayValue = s.Split(new string[] { "-" }, StringSplitOptions.None);
					if(arrayValue.Length == 3)
					{
						friendsFBeGF.Add(arrayValue[0], arrayValue[1] + "-" + arrayValue[2]);
					}
				}
				
				// The cache is reused only when it has the same count and holds every Graph friend
				// id; the first missing id ends the loop by setting i to Count and clears the map.
				if(friendsFBeGF.Count == friendsFB.Count)
				{
					for(int i = 0; i < friendsFB.Count; i++)
					{
						Dictionary<string, object> friends = (Dictionary<string, object>)friendsFB[i];
						
						if(!friendsFBeGF.ContainsKey(friends["id"].ToString()))
						{
							i = friendsFB.Count;
							
							friendsFBeGF.Clear();
							friendsId = string.Empty;
						}
						else
						{
							// A fully matching cache leaves friendsId "1" instead of an id list.
							friendsId = "1";
						}
					}
				}
				else
				{
					friendsFBeGF.Clear();
				}
			}
			
			// An empty map means no usable cache, so it is rebuilt from Graph; "-" and "/" are
			// stripped from names so they cannot break the cache's delimiters. Friends 11 and 22
			// give friendsId "11,22".
			if(friendsFBeGF.Count == 0)
			{
				if(friendsFB.Count > 0)
				{
					friendsFBeGF.Clear();
					
					for(int i = 0; i < friendsFB.Count; i++)
					{
						if(friendsId != string.Empty)
						{
							friendsId += ",";
						}
						
						Dictionary<string, object> friends = (Dictionary<string, object>)friendsFB[i];
						
						friendsName = friends["first_name"].ToString();
						friendsName = friendsName.Replace("-", string.Empty);
						friendsName = friendsName.Replace("/", string.Empty);
						if(!friendsFBeGF.ContainsKey(friends["id"].ToString()))
						{
							friendsFBeGF.Add(friends["id"].ToString(), friendsName);
						}
						friendsId += friends["id"].ToString();
					}
				}
				else
				{
					// With no friends at all, friendsId is "1".
					friendsId = "1";
				}
			}
			
			if(nome != string.Empty)
			{
				FileNameResolver.SetString("fbUserName", nome);
			}
			if(email != string.Empty)
			{
				FileNameResolver.SetString("fbEmail", email);
			}
			
			StartCoroutine(logaGF(FB.UserId, email, nome, friendsId));
		}
	}
	
	/// <summary>
	/// Returns the score for key "m" + mus + dif from the own table, or from the other table when
	/// outroJog; an absent key gives 0. For example, mus "12" with dif "b" reads "m12b".
	/// </summary>
	private int ptsGFServer(bool outroJog, string mus, string dif)
	{
		if(!outroJog)
		{
			if(ptsGFArray.ContainsKey("m" + mus + dif))
			{
				return int.Parse(ptsGFArray["m" + mus + dif]);
			}
			else
			{
				return 0;
			}
		}
		else
		{
			if(ptsGFdArray.ContainsKey("m" + mus + dif))
			{
				return int.Parse(ptsGFdArray["m" + mus + dif]);
			}
			else
			{
				return 0;
			}
		}
	}
	
	/// <summary>
	/// Sends identity and counters, checks the reply, caches friends, merges scores in both
	/// directions and may post a second request. It ends in finalizaLogaGF, or sets deuErro and
	/// stops.
	/// </summary>
	private IEnumerator logaGF(string idRede, string email, string nome, string friendsId)
	{
		GameObject.Find("carregandoBar").transform.localScale = new Vector3(0.1f, 1, 1);
		
		int idGF = FileNameResolver.GetInt("idGF");
		
		WWWForm form = new WWWForm();
		
		int musLibLocal = FileNameResolver.GetInt("musLiberadas");

		form.AddField("idRede", idRede);
		form.AddField("email", email);
		form.AddField("nome", nome);
		form.AddField("rede", "fb");
		form.AddField("idGFAtual", idGF);
		form.AddField("musLib", musLibLocal);
		
		
		// When PlayerPrefs "musListAtu" is 1, an empty dataA is sent and the flag is reset;
		// otherwise the stored "idGravaG" value, saved from dataS at the end of a previous run, is
		// sent.
		if(PlayerPrefs.GetInt("musListAtu") == 1)
		{
			form.AddField("dataA", string.Empty);
			
			PlayerPrefs.SetInt("musListAtu", 0);
		}
		else
		{
			form.AddField("dataA", FileNameResolver.GetString("idGravaG"));
		}
		form.AddField("friends", friendsId);
		// Seg is the Md5Sum of the four fields joined by "-"; for example idRede "abc", an empty
		// email, idGF 0 and musLib 4 hash "abc--0-4".
		form.AddField("Seg", FileNameResolver.Md5Sum(idRede + "-" + email + "-" + idGF + "-" + musLibLocal));
		
		
		WWW requisicao = new WWW(protocolo + "://www.rhythm-game.example/mobile/asp/v1/inicial.asp", form);
		
		
		yield return requisicao;
		
		
		if(!String.IsNullOrEmpty(requisicao.error)) 
		{
			deuErro = true;
			
			yield break;		
		}
		
		GameObject.Find("carregandoBar").transform.localScale = new Vector3(0.15f, 1, 1);
		yield return null;		
		
		// The reply must be a JSON object holding all nine keys, otherwise deuErro is set.
		var dict = Facebook.MiniJSON.Json.Deserialize(requisicao.text) as IDictionary;
		
		if(dict == null)
		{
			deuErro = true;
			
			yield break;	
		}
		if(!(dict.Contains("id") && dict.Contains("musLib") && dict.Contains("ptsGF") && dict.Contains("ptsGFd") && dict.Contains("idGFAtual") && dict.Contains("dataI") && dict.Contains("friendsGF") && dict.Contains("seg") && dict.Contains("dataS")))
		{
			deuErro = true;
			
			yield break;
		}
		
		int id = int.Parse(dict["id"].ToString());
		int musLib = int.Parse(dict["musLib"].ToString());
		string ptsGF = dict["ptsGF"].ToString();
		string ptsGFd = dict["ptsGFd"].ToString();
		string friendsGF = dict["friendsGF"].ToString();
		int idGFAtual = int.Parse(dict["idGFAtual"].ToString());
		string seg = dict["seg"].ToString();
		
		int dataI = int.Parse(dict["dataI"].ToString());
		string dataS = dict["dataS"].ToString();
		
		string friendsTxt = string.Empty;
		int i = 0;
		string [] arrayLists;
		string [] arrayValue;
		
		// A friendsGF of "", "1" or "0" leaves the existing cache file untouched.
		if(friendsGF == string.Empty || friendsGF == "1" || friendsGF == "0")
		{
		}
		else
		{ 
			// Server entries are "id-value" separated by "/"; "-value" is appended to each known
			// id. With map {"11":"Ana"} and "11-5/33-2", the file becomes "11-Ana-5". This runs
			// before the seg check, so the cache is written even if that check fails.
			if(FolderChecker.EnsureExists(string.Concat(new object[]{ pathGF, "/data/fb" })))
			{
				arrayLists = friendsGF.Split(new string[] { "/" }, StringSplitOptions.None);
		        for(i = 0; i < arrayLists.Length; i++)
				{
					arrayValue = arrayLists[i].Split(new string[] { "-" }, StringSplitOptions.None);
					if(friendsFBeGF.ContainsKey(arrayValue[0]))
					{
						friendsFBeGF[arrayValue[0]] += "-" + arrayValue[1];
					}
				}
				
				foreach(KeyValuePair<string,string> entry in friendsFBeGF)
				{
					if(entry.Value.IndexOf("-") != -1)
					{
						if(friendsTxt != string.Empty)
						{
							friendsTxt += "/";
						}
						friendsTxt += entry.Key + "-" + entry.Value;
					}
				}
				
				string arqNomeFr = FileNameResolver.Md5Sum("friends"); 
				
				FileHelper.WriteAllText(string.Concat(new object[]{ pathGF, "/data/fb/", arqNomeFr, ".gf" }), friendsTxt);
			}
		}
			
		// The reply is accepted only if the Md5Sum of "id-musLib-ptsGF-ptsGFd-idGFAtual" matches
		// seg, ignoring case.
		if(FileNameResolver.Md5Sum(id + "-" + musLib + "-" + ptsGF + "-" + ptsGFd + "-" + idGFAtual).ToUpper() != seg.ToUpper())
		{
			deuErro = true;
			
			yield break;	
		}
		
		
		// dataI 1 finishes at once, with no score sync and no idGravaG update.
		if(dataI == 1)
		{
			GameObject.Find("carregandoBar").transform.localScale = new Vector3(0.4f, 1, 1);
			yield return null;
			
			finalizaLogaGF(id, musLib);
			
			yield break;	
		}
		
		GameObject.Find("carregandoBar").transform.localScale = new Vector3(0.2f, 1, 1);
		yield return null;
		
		if(ptsGFArray.Count > 0)
		{
			ptsGFArray.Clear();
		}
		
		// "0" means no scores. Otherwise each "/" entry "song-a-b-c" becomes three keys, so
		// "7-100-0-250" gives m7a=100, m7b=0, m7c=250; a song already present by its "c" key is
		// skipped.
		if(ptsGF != "0")
		{
			arrayLists = ptsGF.Split(new string[] { "/" }, StringSplitOptions.None);
	        for(i = 0; i < arrayLists.Length; i++)
			{
				arrayValue = arrayLists[i].Split(new string[] { "-" }, StringSplitOptions.None);
				
				if (!ptsGFArray.ContainsKey ("m" + arrayValue [0] + "c")) {
						ptsGFArray.Add ("m" + arrayValue [0] + "a", arrayValue [1]);
						ptsGFArray.Add ("m" + arrayValue [0] + "b", arrayValue [2]);
						ptsGFArray.Add ("m" + arrayValue [0] + "c", arrayValue [3]);
				}

			}
		}
	
		GameObject.Find("carregandoBar").transform.localScale = new Vector3(0.3f, 1, 1);
		yield return null;
		
		if(ptsGFdArray.Count > 0)
		{
			ptsGFdArray.Clear();
		}
		
		// Same parsing for the table used when outroJog is true.
		if(ptsGFd != "0")
		{
			arrayLists = ptsGFd.Split(new string[] { "/" }, StringSplitOptions.None);
	        for(i = 0; i < arrayLists.Length; i++)
			{
				arrayValue = arrayLists[i].Split(new string[] { "-" }, StringSplitOptions.None);
				
				if (!ptsGFdArray.ContainsKey ("m" + arrayValue [0] + "c")) {
						ptsGFdArray.Add ("m" + arrayValue [0] + "a", arrayValue [1]);
						ptsGFdArray.Add ("m" + arrayValue [0] + "b", arrayValue [2]);
						ptsGFdArray.Add ("m" + arrayValue [0] + "c", arrayValue [3]);
				}

			}
		}
		
		GameObject.Find("carregandoBar").transform.localScale = new Vector3(0.35f, 1, 1);
		yield return null;
		
		
		// Waits frame by frame, with no timeout, until the song list is loaded and checked.
		while(!lista.IsListLoaded() || !lista.IsCheckDone())
		{
			yield return null;	
		}
		
				
		// True when the account id returned differs from the server's current id.
		bool outroJog = id != idGFAtual;
		
		// A stored idGF of 0 counts as unset and adopts idGFAtual.
		if(ScoreStore.GetInt("idGF") == 0)
		{
			ScoreStore.SetInt("idGF", idGFAtual);
			
			ScoreStore.Save();
		}
		
		string insere = string.Empty;
		string atualiza = string.Empty;
		string insereMais = string.Empty;
		float tamanhoBar = 0.0f;
		bool musInfoBloq = false;
		int tamanho = 0;
		

		// Rows compared: musLib 0 gives 4 for the own account or every row otherwise; else the
		// smaller of musLib and the row count, so 10 with 25 rows gives 10.
		if(musLib == 0)
		{
			if(!outroJog)
			{
				tamanho = 4;
			}
			else
			{
				tamanho = lista.GetRowCount();
			}
		}
		else if(musLib < lista.GetRowCount())
		{
			tamanho = musLib;
		}
		else
		{
			tamanho = lista.GetRowCount();
		}
		
		int pontosAs;
		int pontosBs;
		int pontosCs;
		
		for(i = 0; i < tamanho; i++)
		{
			int pontosA = ScoreStore.GetInt("mus" + lista.GetCell(i, 5) + "a");
			int pontosB = ScoreStore.GetInt("mus" + lista.GetCell(i, 5) + "b");
			int pontosC = ScoreStore.GetInt("mus" + lista.GetCell(i, 5) + "c");
			
			pontosAs = ptsGFServer(outroJog, lista.GetCell(i, 5), "a");
			pontosBs = ptsGFServer(outroJog, lista.GetCell(i, 5), "b");
			pontosCs = ptsGFServer(outroJog, lista.GetCell(i, 5), "c");
			
			// Every fifth song moves the bar between 0.35 and 0.8 using an integer percentage; i=5
			// of 20 gives 500/20=25, then 0.45*25/100=0.1125, so the scale is 0.4625.
			if(i % 5 == 0)
			{
				tamanhoBar = 0.45f * ((i*100)/tamanho)/100;				
				GameObject.Find("carregandoBar").transform.localScale = new Vector3(0.35f + tamanhoBar, 1, 1);
				yield return null;
			}
			
			// Only songs whose local and server totals differ are handled.
			if(pontosA + pontosB + pontosC != pontosAs + pontosBs + pontosCs)
			{
				// Local scores with none on the server queue the song in insere as "song-a-b-c",
				// unless a slot's musInfo record fails validation.
				if((pontosA + pontosB + pontosC > 0) && (pontosAs + pontosBs + pontosCs == 0))
				{
					string musInfo;
					
					// A musInfo record has 10 ":" fields: field 0 is the song, field 1 the slot,
					// field 2 must equal the local score. A mismatch sets musInfoBloq, which skips
					// the remaining slots and the song. A match with field 5 above 0 appends the
					// record to insereMais, joined by "//". Empty or non-10-field records do not
					// block.
					if(pontosA > 0)
					{
						musInfo = FileNameResolver.GetString("musInfo" + lista.GetCell(i, 5) + "a");
					
						if(musInfo != string.Empty)
						{
							string[] arrayMusInfo = musInfo.Split(new string[] { ":" }, StringSplitOptions.None);
							
							if((arrayMusInfo).Length == 10)
							{
								if((int.Parse(arrayMusInfo[2], nfi) == pontosA) && (arrayMusInfo[0] == lista.GetCell(i, 5)) && (arrayMusInfo[1] == "a"))
								{
									if(int.Parse(arrayMusInfo[5], nfi) > 0)
									{
										if(insereMais != string.Empty)
										{
											insereMais += "//";
										}
										insereMais += musInfo;
									}
								}
								else
								{
									musInfoBloq = true;
								}
							}
						}
					}
					
					if(!musInfoBloq)
					{
						if(pontosB > 0)
						{
							musInfo = FileNameResolver.GetString("musInfo" + lista.GetCell(i, 5) + "b");
						
							if(musInfo != string.Empty)
							{
								string[] arrayMusInfo = musInfo.Split(new string[] { ":" }, StringSplitOptions.None);
								
								if((arrayMusInfo).Length == 10)
								{
									if((int.Parse(arrayMusInfo[2], nfi) == pontosB) && (arrayMusInfo[0] == lista.GetCell(i, 5)) && (arrayMusInfo[1] == "b"))
									{
										if(int.Parse(arrayMusInfo[5], nfi) > 0)
										{
											if(insereMais != string.Empty)
											{
												insereMais += "//";
											}
											insereMais += musInfo;
										}
									}
									else
									{
										musInfoBloq = true;
									}
								}
							}
						}
					}
					
					if(!musInfoBloq)
					{
						if(pontosC > 0)
						{
							musInfo = FileNameResolver.GetString("musInfo" + lista.GetCell(i, 5) + "c");
						
							if(musInfo != string.Empty)
							{
								string[] arrayMusInfo = musInfo.Split(new string[] { ":" }, StringSplitOptions.None);
								
								if((arrayMusInfo).Length == 10)
								{
									if((int.Parse(arrayMusInfo[2], nfi) == pontosC) && (arrayMusInfo[0] == lista.GetCell(i, 5)) && (arrayMusInfo[1] == "c"))
									{
										if(int.Parse(arrayMusInfo[5], nfi) > 0)
										{
											if(insereMais != string.Empty)
											{
												insereMais += "//";
											}
											insereMais += musInfo;
										}
									}
									else
									{
										musInfoBloq = true;
									}
								}
							}
						}
					}
					
					if(!musInfoBloq)
					{
						if(insere != string.Empty)
						{
							insere += "/";
						}
						
						insere += lista.GetCell(i, 5) + "-" + pontosA + "-" + pontosB + "-" + pontosC;
					}
					
					// Reset so a block applies only to the current song.
					musInfoBloq = false;
				}
				else if(pontosAs + pontosBs + pontosCs > 0)
				{
					int pontosAt = 0;
					if(pontosA > pontosAs)
					{
						pontosAt = pontosA;
					}
					else
					{
						pontosAt = pontosAs;
					}
					
					int pontosBt = 0;
					if(pontosB > pontosBs)
					{
						pontosBt = pontosB;
					}
					else
					{
						pontosBt = pontosBs;
					}
					
					int pontosCt = 0;
					if(pontosC > pontosCs)
					{
						pontosCt = pontosC;
					}
					else
					{
						pontosCt = pontosCs;
					}
					
					// Sent only if local beats the server somewhere, and musInfo is checked only
					// for slots where the local value is the new best. Local 300/0/0 against
					// server 200/50/0 gives 300/50/0; 350 > 250, only slot a is checked, and
					// atualiza gets "song-300-50-0".
					if(pontosAs + pontosBs + pontosCs < pontosAt + pontosBt + pontosCt)
					{
						string musInfo;
						
						if(pontosA > 0)
						{
							if((pontosA == pontosAt) && (pontosAs != pontosAt))
							{
								musInfo = FileNameResolver.GetString("musInfo" + lista.GetCell(i, 5) + "a");
							
								if(musInfo != string.Empty)
								{
									string[] arrayMusInfo = musInfo.Split(new string[] { ":" }, StringSplitOptions.None);
									
									if((arrayMusInfo).Length == 10)
									{
										if((int.Parse(arrayMusInfo[2], nfi) == pontosA) && (arrayMusInfo[0] == lista.GetCell(i, 5)) && (arrayMusInfo[1] == "a"))
										{
											if(int.Parse(arrayMusInfo[5], nfi) > 0)
											{
												if(insereMais != string.Empty)
												{
													insereMais += "//";
												}
												insereMais += musInfo;
											}
										}
										else
										{
											musInfoBloq = true;
										}
									}
								}
							}
						}
						
						if(!musInfoBloq)
						{
							if(pontosB > 0)
							{
								if((pontosB == pontosBt) && (pontosBs != pontosBt))
								{
									
									musInfo = FileNameResolver.GetString("musInfo" + lista.GetCell(i, 5) + "b");
								
									if(musInfo != string.Empty)
									{
										string[] arrayMusInfo = musInfo.Split(new string[] { ":" }, StringSplitOptions.None);
										
										if((arrayMusInfo).Length == 10)
										{
											if((int.Parse(arrayMusInfo[2], nfi) == pontosB) && (arrayMusInfo[0] == lista.GetCell(i, 5)) && (arrayMusInfo[1] == "b"))
											{
												if(int.Parse(arrayMusInfo[5], nfi) > 0)
												{
													if(insereMais != string.Empty)
													{
														insereMais += "//";
													}
													insereMais += musInfo;
												}
											}
											else
											{
												musInfoBloq = true;
											}
										}
									}
								}
							}
						}
						
						if(!musInfoBloq)
						{
							if(pontosC > 0)
							{
								if((pontosC == pontosCt) && (pontosCs != pontosCt))
								{
									
									musInfo = FileNameResolver.GetString("musInfo" + lista.GetCell(i, 5) + "c");
								
									if(musInfo != string.Empty)
									{
										string[] arrayMusInfo = musInfo.Split(new string[] { ":" }, StringSplitOptions.None);
										
										if((arrayMusInfo).Length == 10)
										{
											if((int.Parse(arrayMusInfo[2], nfi) == pontosC) && (arrayMusInfo[0] == lista.GetCell(i, 5)) && (arrayMusInfo[1] == "c"))
											{
												if(int.Parse(arrayMusInfo[5], nfi) > 0)
												{
													if(insereMais != string.Empty)
													{
														insereMais += "//";
													}
													insereMais += musInfo;
												}
											}
											else
											{
												musInfoBloq = true;
											}
										}
									}
								}
							}
						}
						
						if(!musInfoBloq)
						{
							if(atualiza != string.Empty)
							{
								atualiza += "/";
							}
							atualiza += lista.GetCell(i, 5) + "-" + pontosAt + "-" + pontosBt + "-" + pontosCt;
						}
					}
					
					// SALVAR MXIMOS
					
					musInfoBloq = false;
					
					// For the own account, higher server values overwrite both stores, and musInfo
					// is rebuilt as song, slot and score plus seven zeros, so it has ten fields
					// and passes the check above.
					if(!outroJog)
					{
						if(pontosAs > pontosA)
						{
							FileNameResolver.SetInt("mus" + lista.GetCell(i, 5) + "a", pontosAs);
							
							ScoreStore.SetInt("mus" + lista.GetCell(i, 5) + "a", pontosAs);
							
							string musInfo = lista.GetCell(i, 5) + ":";
							musInfo += "a:";
							musInfo += pontosAs + ":0:0:0:0:0:0:0";
							
							FileNameResolver.SetString("musInfo" + lista.GetCell(i, 5) + "a", musInfo);
						}
						
						if(pontosBs > pontosB)
						{			
							FileNameResolver.SetInt("mus" + lista.GetCell(i, 5) + "b", pontosBs);
							
							ScoreStore.SetInt("mus" + lista.GetCell(i, 5) + "b", pontosBs);
							
							string musInfo = lista.GetCell(i, 5) + ":";
							musInfo += "b:";
							musInfo += pontosBs + ":0:0:0:0:0:0:0";
							
							FileNameResolver.SetString("musInfo" + lista.GetCell(i, 5) + "b", musInfo);
						}
						
						if(pontosCs > pontosC)
						{						
							FileNameResolver.SetInt("mus" + lista.GetCell(i, 5) + "c", pontosCs);
							
							ScoreStore.SetInt("mus" + lista.GetCell(i, 5) + "c", pontosCs);
							
							string musInfo = lista.GetCell(i, 5) + ":";
							musInfo += "c:";
							musInfo += pontosCs + ":0:0:0:0:0:0:0";
							
							FileNameResolver.SetString("musInfo" + lista.GetCell(i, 5) + "c", musInfo);
						}
					}
					
					ScoreStore.Save();
				}
			 }
			pontosA = 0;
			pontosB = 0;
			pontosC = 0;
			
			pontosAs = 0;
			pontosBs = 0;
			pontosCs = 0;
			
		}
		// Empty lists become "0", so ptsApar is "0//0" when nothing changed.
		if(insere == string.Empty)
		{
			insere = "0";
		}
		if(atualiza == string.Empty)
		{
			atualiza = "0";
		}
		if(insereMais == string.Empty)
		{
			insereMais = "0";
		}
		
		string ptsApar = insere + "//" + atualiza;

		GameObject.Find("carregandoBar").transform.localScale = new Vector3(0.8f, 1, 1);
		yield return null;
		
		// The second request runs only if there is something to send and the stored idGF equals
		// idGFAtual; its reply text replaces dataS, which is then saved as idGravaG. Seg hashes
		// "idGFAtual-ptsApar-insereMais".
		if((ptsApar != "0//0") && (ScoreStore.GetInt("idGF") == idGFAtual))
		{
			WWWForm formD = new WWWForm();

			formD.AddField("idGFAtual", idGFAtual);
			formD.AddField("ptsApar", ptsApar);
			formD.AddField("ptsInsere", insereMais);
			formD.AddField("Seg", FileNameResolver.Md5Sum(idGFAtual + "-" + ptsApar + "-" + insereMais));
			
			WWW requisicaoD = new WWW(protocolo + "://www.rhythm-game.example/mobile/asp/v1/atualiza.asp", formD);
			yield return requisicaoD;
	
			if(!String.IsNullOrEmpty(requisicaoD.error)) 
			{
				deuErro = true;
				
				yield break;
			}
			
			dataS = requisicaoD.text;
		}
		
        FileNameResolver.SetString("idGravaG", dataS);
		
		// When the accounts differ or the stored idGF is not current, every row is overwritten
		// from the own server table, with missing songs set to 0. idGF then becomes id, and the
		// bar runs from 0.8 to 1.0.
		if(id != idGFAtual || ScoreStore.GetInt("idGF") != idGFAtual)
		{
			pontosAs = 0;
			pontosBs = 0;
			pontosCs = 0;
			
			tamanho = lista.GetRowCount();
			
			for(i = 0; i < tamanho; i++)
			{
				if(i % 5 == 0)
				{
					tamanhoBar = 0.2f * ((i*100)/tamanho)/100;
					GameObject.Find("carregandoBar").transform.localScale = new Vector3(0.8f + tamanhoBar, 1, 1);
					yield return null;
				}
			 
				pontosAs = ptsGFServer(false, lista.GetCell(i, 5), "a");
				pontosBs = ptsGFServer(false, lista.GetCell(i, 5), "b");
				pontosCs = ptsGFServer(false, lista.GetCell(i, 5), "c");
				
				FileNameResolver.SetInt("mus" + lista.GetCell(i, 5) + "a", pontosAs);
				ScoreStore.SetInt("mus" + lista.GetCell(i, 5) + "a", pontosAs);
				
				FileNameResolver.SetInt("mus" + lista.GetCell(i, 5) + "b", pontosBs);
				ScoreStore.SetInt("mus" + lista.GetCell(i, 5) + "b", pontosBs);
				
				FileNameResolver.SetInt("mus" + lista.GetCell(i, 5) + "c", pontosCs);
				ScoreStore.SetInt("mus" + lista.GetCell(i, 5) + "c", pontosCs);
				
				pontosAs = 0;
				pontosBs = 0;
				pontosCs = 0;
			}
			
			ScoreStore.SetInt("idGF", id);
			
			ScoreStore.Save();
		}
		
		GameObject.Find("carregandoBar").transform.localScale = new Vector3(1.0f, 1, 1);
		yield return null;
		
		finalizaLogaGF(id, musLib);
	}
	
	/// <summary>
	/// Resets the bar, shows the id on "configId" and stores id and musLib, which logaGF sends next
	/// time. It then marks "fbLogado", refreshes GameStatus, sets logCorreto and saves the current
	/// UTC time as a DateTime.ToBinary string under "attFB".
	/// </summary>
	private void finalizaLogaGF(int id, int musLib)
	{
		GameObject.Find("carregandoBar").transform.localScale = new Vector3(0.0f, 1, 1);
		
		GameObject.Find("configId").guiText.text = "ID: " + id;
		FileNameResolver.SetInt("idGF", id);
		FileNameResolver.SetInt("musLiberadas", musLib);
		FileNameResolver.SetString("fbLogado", "true");
		
		GameStatus.Refresh();
		
		logCorreto = true;
		
		PlayerPrefs.SetString("attFB", DateTime.UtcNow.ToBinary().ToString());
	}

	/// <summary>
	/// Polls the probe each frame; an error sets deuErroLoginD, otherwise login starts with the
	/// same permissions and callback.
	/// </summary>
	private IEnumerator testaConLogin()
	{
		WWW www = new WWW("http://www.rhythmgame.example/mobile/asp/on.asp");
		
		while (!www.isDone)
		{
			yield return null;
		}
		
		if(!String.IsNullOrEmpty(www.error)) 
		{
			deuErroLoginD = true;
			
			yield break;
		}
		
		FB.Login("public_profile,email,user_friends", LoginCallback);
	}
}
