using UnityEngine;

/// <summary>
/// State of one pooled note, written by GameController when the note is spawned (musicaNota,
/// criaRastro) and read and updated by its loop while the note scrolls.
/// </summary>
public class Nota : MonoBehaviour {
	
	/// <summary>Lane 0 to 4.</summary>
	public int qNota;
	/// <summary>0 pending, 1 hit, 2 missed.</summary>
	public int acertada;
	/// <summary>Hold state: 0 not started, 1 holding, 2 ended or failed, 3 tap note.</summary>
	public int acertRastro;
	/// <summary>Star-power recolour: 0 normal, 1 recoloured.</summary>
	public int status;
	/// <summary>Position in a star-power run, 0 for a normal note.</summary>
	public int notaSP;
	/// <summary>Star-power role: 0 none, 1 opens, 2 middle, 3 closes, 4 single.</summary>
	public int notaSPab;
	/// <summary>Star-power sequence number.</summary>
	public int notaSPseq;
	/// <summary>Scoring pieces left in the hold.</summary>
	public int rastroQtd;
	/// <summary>z of the note at the previous hold-scoring step, 0 before the first.</summary>
	public float rastroAnt;
}
