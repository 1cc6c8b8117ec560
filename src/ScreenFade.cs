/*
 * Drives a full-screen GUITexture overlay whose alpha falls after a scene starts and rises before
 * a scene change, showing a localized loading label on certain scenes. Update acts only while
 * leveling is set: display picks the direction and fadeSpeed scales Time.deltaTime. FadeToLevel
 * raises the overlay and then loads the level, and BeginFadeIn lowers it again.
 */
using UnityEngine;
public class ScreenFade : MonoBehaviour
{
	private float alpha = 1.0f;
	private bool leveling = true;
	private bool loading;
	private bool display;
	private GUITexture black;
	private float fadeSpeed = 1f;
	private string level = string.Empty;
	private GUIText carregando;
	private bool modalBack;
	
	private string idiomaSelecionado = ResourceBootstrap.LookupString(15306);
	
	private void Start()
	{
		this.alpha = 1f;
		this.display = false;
		this.leveling = true;
		this.black = GameObject.Find(ResourceBootstrap.LookupString(11328)).guiTexture;
		this.carregando = GameObject.Find(ResourceBootstrap.LookupString(11333)).guiText;
		this.black.enabled = true;
		this.idiomaSelecionado = PlayerPrefs.GetString(ResourceBootstrap.LookupString(15180));
		if ((Application.loadedLevelName == ResourceBootstrap.LookupString(11365) || Application.loadedLevelName == ResourceBootstrap.LookupString(12215)) || Application.loadedLevelName == ResourceBootstrap.LookupString(13424))
		{
			this.carregando.enabled = true;
			if (this.idiomaSelecionado == ResourceBootstrap.LookupString(14184))
			{
				this.carregando.text = "Cargando...";
			}
			else if (this.idiomaSelecionado == ResourceBootstrap.LookupString(13514))
			{
				this.carregando.text = "Loading...";
			}
		}
	}
	
	/// <summary>
	/// When rising alpha passes 1, the level loads, unless loading is set; in that case the overlay
	/// falls back down. On scene 12215 it stays put unless modalBack is set. Falling alpha hides
	/// the label below 0.5 and disables the overlay below 0.1.
	/// </summary>
	private void Update()
	{
		if (this.leveling)
		{
			if (this.display)
			{
				if (this.alpha > 1f)
				{
					this.alpha = 1f;
					this.leveling = false;
					if (!this.loading)
					{
						if (Application.loadedLevelName == ResourceBootstrap.LookupString(13424) && this.level == ResourceBootstrap.LookupString(11365))
						{
							this.carregando.enabled = true;
							if (this.idiomaSelecionado == ResourceBootstrap.LookupString(14184))
							{
								this.carregando.text = "Cargando...";
							}
							else if (this.idiomaSelecionado == ResourceBootstrap.LookupString(13514))
							{
								this.carregando.text = "Loading...";
							}
						}
						Application.LoadLevel(this.level);
					}
					else
					{
						this.display = false;
						if (Application.loadedLevelName != ResourceBootstrap.LookupString(12215) || this.modalBack)
						{
							this.leveling = true;
						}
					}
				}
				else
				{
					this.alpha += Time.deltaTime * this.fadeSpeed;
				}
			}
			else if (Application.loadedLevelName == ResourceBootstrap.LookupString(12215) && !this.modalBack)
			{
			}
			else
			{
				if (this.carregando.enabled && this.alpha < 0.5f)
				{
					this.carregando.enabled = false;
				}
				if (this.alpha < 0.1)
				{
					this.alpha = 0f;
					this.leveling = false;
					this.black.enabled = false;
				}
				else
				{
					this.alpha -= Time.deltaTime * this.fadeSpeed;
				}
			}
			if (this.black.enabled)
			{
				this.black.color = new Color(1f, 1f, 1f, this.alpha);
			}
		}
	}
	
	/// <summary>
	/// Lowers the overlay even on scene 12215, because modalBack is set.
	/// </summary>
	public void BeginFadeIn()
	{
		this.black.enabled = true;
		this.display = false;
		this.leveling = true;
		this.modalBack = true;
	}
	
	/// <summary>
	/// One particular name raises the overlay at double speed without loading anything; any other
	/// name is stored as the level to load.
	/// </summary>
	public void FadeToLevel(string LvlName)
	{
		this.black.enabled = true;
		if (LvlName == ResourceBootstrap.LookupString(13113))
		{
			this.carregando.enabled = false;
			this.loading = true;
			this.fadeSpeed = 2f;
		}
		else
		{
			this.loading = false;
			this.level = LvlName;
			this.fadeSpeed = 1f;
		}
		this.display = true;
		this.leveling = true;
	}
}
