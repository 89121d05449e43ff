using UnityEngine;

/// <summary>
/// Translates UI keys for the current language. keys and texts are index-aligned, and a key with no
/// entry is shown as it is.
/// </summary>
public class Localization : Singleton<Localization>
{
	public Font defaultFont;
	public string[] keys = new string[0];
	public string[] texts = new string[0];

	public string Translate(string key)
	{
		int index = System.Array.IndexOf(keys, key);
		if (index < 0)
		{
			return key;
		}
		return texts[index];
	}
}
