// The game's saved values (kept in PlayerPrefs under the keys given) and the MD5 it uses for file names and signatures.
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;
public static class FileNameResolver
{
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}
	
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}
	
	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
	
	public static float GetFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}
	
	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
	
	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
	
	public static string Md5Sum(string input)
	{
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));
	}
}
