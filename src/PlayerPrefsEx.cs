/*
 * Keeps every value as a string in an in-memory Hashtable. Init loads the file, which holds one
 * key and value per line separated by a tab. Get and Set parse and format with the invariant
 * culture. Only Save writes the file, so a Set without a later Save is lost when the process ends.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The save store: keys and values in one file under Application.persistentDataPath.
/// </summary>
public class PlayerPrefsEx
{
	static Hashtable m_values = new Hashtable();

	static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "PlayerPrefsEx.txt"); }
	}

	public static void Init()
	{
		m_values.Clear();
		if (!File.Exists(FilePath))
			return;

		foreach (string line in File.ReadAllLines(FilePath)) {
			string[] pair = line.Split('\t');
			// A line without a tab, even an empty one, throws IndexOutOfRangeException. A repeated
			// key keeps its last value.
			m_values[pair[0]] = pair[1];
		}
	}

	public static int GetInt(string key, int defaultValue)
	{
		// A stored value that is not an integer throws FormatException rather than giving the
		// default.
		return m_values.ContainsKey(key) ? int.Parse((string)m_values[key], CultureInfo.InvariantCulture) : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		return m_values.ContainsKey(key) ? float.Parse((string)m_values[key], CultureInfo.InvariantCulture) : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		m_values[key] = value.ToString(CultureInfo.InvariantCulture);
	}

	public static void SetFloat(string key, float value)
	{
		// The "R" format round-trips, so GetFloat reads back the same float.
		m_values[key] = value.ToString("R", CultureInfo.InvariantCulture);
	}

	public static void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		ArrayList lines = new ArrayList();
		foreach (DictionaryEntry entry in m_values)
			lines.Add(entry.Key + "\t" + entry.Value);
		File.WriteAllLines(FilePath, (string[])lines.ToArray(typeof(string)));
	}

	public static void DeleteAll()
	{
		// Clears memory only; the file keeps its contents until the next Save overwrites it.
		m_values.Clear();
	}
}
