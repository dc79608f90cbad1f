using UnityEngine;

// A text of the scene in each language (indexed by Language); Set() shows the current one on its object's label.
public class LocalizeObject : MonoBehaviour {
	public string[] textByLanguage;
	
	void Start () {
		Set();
	}
	
	public void Set () {
		string text = textByLanguage[(int)LocalizeManager.language];
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = text;
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
		if (textMesh != null) {
			textMesh.text = text;
			textMesh.Commit();
		}
	}
}
