/*
 * The same rising, fading, 0.5-second damage text as ScriptTextShowDamage, but driving a public
 * NGUI UILabel instead of a tk2dTextMesh.
 */
using UnityEngine;

public class ScriptTextShowDamageNGUI : MonoBehaviour {
	Transform iTransform;
	public UILabel iText;
	
	void Awake(){
		iTransform=gameObject.transform;
		
		Destroy(gameObject,0.5f);
	}
	
	void setText(string txt){
		iText.text=txt;
	}
	
	void setColor(Color col){
		iText.color=col;
	}
	
	void Update(){
		iTransform.position+=Vector3.up*Time.deltaTime;
		iText.color=Color.Lerp(iText.color,Color.clear,Time.deltaTime*0.5f);
	}
}
