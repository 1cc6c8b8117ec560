using UnityEngine;

/// <summary>
/// On each lane's fret: the lane colour GameController gives to the hold trails of that lane.
/// </summary>
public class Frets : MonoBehaviour {
	
	public Material cor;
}
