/*
 * Saves, reads and deletes whole text files by name under Application.persistentDataPath.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 端末への文字列の保存
/// </summary>
public class LocalSaveManager
{
	private static string getPath(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	public static void save(string fileName, string data)
	{
		// Overwrites any existing file with the same name.
		File.WriteAllText(getPath(fileName), data);
	}

	/// <summary>
	/// 保存した文字列(無ければ null)
	/// </summary>
	public static string load(string fileName)
	{
		string path = getPath(fileName);
		return File.Exists(path) ? File.ReadAllText(path) : null;
	}

	public static void delete(string fileName)
	{
		string path = getPath(fileName);
		// Deleting a file that is not there does nothing.
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}
}
