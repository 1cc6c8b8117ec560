// The game's path helper: the folder where the game keeps its data on the device.
using UnityEngine;
public static class av
{
	public static string yz()
	{
		return Application.persistentDataPath;
	}
}
