using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in each language of the Language menu, from Resources/strings.txt: a line of ids and
/// tab-separated columns, one per language, named in the first line.
/// </summary>
public static class eTranslate {
	
	public static Font activeFont;
	public static FontStyle fontStyle = FontStyle.Bold;

	static Font englishFont;
	static Font otherFont;
	static string language = "English";
	static List<string> languages = new List<string>();
	static Dictionary<string, string[]> texts = new Dictionary<string, string[]>();
	static string[] otherFontLanguages = { "Russian", "Japanese", "ChineseSimplified", "ChineseTraditional", "Korean" };
	
	public static void Initialize (Font newEnglishFont, Font newOtherFont) {
		englishFont = newEnglishFont;
		otherFont = newOtherFont;
		languages.Clear();
		texts.Clear();
		string[] lines = Resources.Load<TextAsset>("strings").text.Split('\n');
		languages.AddRange(lines[0].TrimEnd('\r').Split('\t'));
		for (int n = 1; n < lines.Length; n++) {
			string[] columns = lines[n].TrimEnd('\r').Split('\t');
			if (columns[0] != string.Empty) {
				texts[columns[0]] = columns;
			}
		}
		SetLanguage(PlayerPrefs.GetString("language", "English"));
	}
	
	/// <summary>
	/// The text in the current language, else the English one, else the id itself.
	/// </summary>
	public static string Translate (string id) {
		string[] columns;
		if (!texts.TryGetValue(id, out columns)) {
			return id;
		}
		int column = languages.IndexOf(language);
		if (column > 0 && column < columns.Length && columns[column] != string.Empty) {
			return columns[column];
		}
		column = languages.IndexOf("English");
		if (column > 0 && column < columns.Length && columns[column] != string.Empty) {
			return columns[column];
		}
		return id;
	}
	
	public static void ChangeLanguage (string newLanguage) {
		SetLanguage(newLanguage);
		PlayerPrefs.SetString("language", language);
	}
	
	static void SetLanguage (string newLanguage) {
		language = newLanguage;
		if (System.Array.IndexOf(otherFontLanguages, language) >= 0) {
			activeFont = otherFont;
			fontStyle = FontStyle.Normal;
		} else {
			activeFont = englishFont;
			fontStyle = FontStyle.Bold;
		}
	}
}
