// Stand-in for Easy Save 2, a paid asset that no registry serves: one file per identifier under
// Application.persistentDataPath, an array as one line of numbers, so progress outlives a restart.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
	static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier);

	public static bool Exists(string identifier) => File.Exists(PathOf(identifier));

	public static void Save<T>(T[] data, string identifier)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(PathOf(identifier), string.Join(" ", data));
	}

	public static T[] LoadArray<T>(string identifier)
	{
		return File.ReadAllText(PathOf(identifier)).Split(' ').Select(s => (T)Convert.ChangeType(s, typeof(T))).ToArray();
	}
}
