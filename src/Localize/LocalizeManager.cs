using UnityEngine;

// The language the texts are shown in; it starts from the one the main menu saved.
public static class LocalizeManager {
	public static Language language = (Language)PlayerPrefs.GetInt("Language");
}
