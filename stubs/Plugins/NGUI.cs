// Stand-in for NGUI (the UI asset): UILabel and UITexture as plain components holding their state; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UITexture : MonoBehaviour
{
}
