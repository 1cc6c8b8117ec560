// The game's folder helpers: make a folder (with its parents), test it, list its files by pattern.
using System;
using System.IO;
public static class FolderChecker
{
	public static bool EnsureExists(string path)
	{
		Directory.CreateDirectory(path);
		return Directory.Exists(path);
	}
	
	public static bool Exists(string path)
	{
		return Directory.Exists(path);
	}
	
	public static void Create(string path)
	{
		Directory.CreateDirectory(path);
	}
	
	public static string[] GetFiles(string path, string searchPattern)
	{
		if (!Directory.Exists(path))
		{
			return new string[0];
		}
		string[] files = Directory.GetFiles(path, searchPattern);
		Array.Sort(files, StringComparer.Ordinal);
		return files;
	}
}
