// The game's file helpers: existence test, read and write of text and bytes, delete.
using System.IO;
public static class FileHelper
{
	public static bool Exists(string path)
	{
		return File.Exists(path);
	}
	
	public static string ReadAllText(string path)
	{
		return File.ReadAllText(path);
	}
	
	public static void WriteAllText(string path, string contents)
	{
		File.WriteAllText(path, contents);
	}
	
	public static void WriteAllBytes(string path, byte[] bytes)
	{
		File.WriteAllBytes(path, bytes);
	}
	
	public static void Delete(string path)
	{
		File.Delete(path);
	}
}
