// Stand-in for 2D Toolkit: tk2dTextMesh holds its text and colour; Commit() makes the text the one shown.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public string shownText = "";
	/// <summary>
	/// Commit here only copies text to shownText; 2D Toolkit's Commit rebuilds the mesh.
	/// </summary>
	public void Commit() { shownText = text; }
}
