using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The notes of the chosen song and style, read from the chart file that menuMus's download saved
/// (built-in songs are installed under the same name). The file is text: the first line is the
/// text the results screen shows, then one row per line with four numbers separated by spaces in
/// the invariant culture: hit time (s), hold length (s, 0 for a tap), lane (0 to 4) and the
/// star-power flag (1 or 0), ordered by time.
/// </summary>
public class Chart : MonoBehaviour {
	
	private List<float[]> linhas = new List<float[]>();
	private string titulo = string.Empty;
	private float fim;
	private bool carregado;
	private bool falhou;
	
	/// <summary>
	/// Loads the chart at once, so GameController's loop can start on its next fixed step. The
	/// file is named like the one menuMus saves for each style: song number followed by the style
	/// string. kind is not needed here: downloaded, built-in and bonus songs are read the same way.
	/// </summary>
	public void Load(int musica, string estilo, int tipo)
	{
		linhas.Clear();
		titulo = string.Empty;
		fim = 0f;
		carregado = false;
		falhou = false;
		
		string arquivo = Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + musica + estilo) + ResourceBootstrap.LookupString(15291);
		if( !FileHelper.Exists(arquivo) )
		{
			Debug.LogError("Chart: no chart file " + arquivo);
			falhou = true;
			return;
		}
		try {
			string[] texto = FileHelper.ReadAllText(arquivo).Split('\n');
			titulo = texto[0].TrimEnd('\r');
			for( int i = 1; i < texto.Length; i++ )
			{
				string linha = texto[i].Trim();
				if( linha == string.Empty )
					continue;
				string[] campos = linha.Split(' ');
				float[] valores = new float[4];
				for( int c = 0; c < 4; c++ )
					valores[c] = float.Parse(campos[c], CultureInfo.InvariantCulture);
				linhas.Add(valores);
				if( valores[0] + valores[1] > fim )
					fim = valores[0] + valores[1];
			}
		} catch (System.Exception e) {
			Debug.LogException(e);
			linhas.Clear();
		}
		// A chart without rows cannot be played (the results divide by the row count).
		if( linhas.Count == 0 )
		{
			falhou = true;
			return;
		}
		carregado = true;
	}
	
	public int GetRowCount()
	{
		return linhas.Count;
	}
	
	/// <summary>
	/// Column 0 hit time (s), 1 hold length (s), 2 lane, 3 star-power flag.
	/// </summary>
	public float GetCell(int linha, int coluna)
	{
		return linhas[linha][coluna];
	}
	
	/// <summary>
	/// The time the chart ends: the latest hit time plus its hold.
	/// </summary>
	public float GetEndTime()
	{
		return fim;
	}
	
	public string GetTitle()
	{
		return titulo;
	}
	
	public bool IsLoaded()
	{
		return carregado;
	}
	
	public bool HasFailed()
	{
		return falhou;
	}
}
