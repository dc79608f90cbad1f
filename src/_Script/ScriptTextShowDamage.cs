/*
 * Floating damage text on a tk2dTextMesh that rises 1 unit per second, fades toward clear and is
 * destroyed after 0.5 s; each change is followed by Commit.
 */
using UnityEngine;

public class ScriptTextShowDamage : MonoBehaviour {
	Transform iTransform;
	tk2dTextMesh iText;
	
	void Awake(){
		iTransform=gameObject.transform;
		iText=iTransform.GetComponent<tk2dTextMesh>();
		
		Destroy(gameObject,0.5f);
	}
	
	void setText(string txt){
		iText.text=txt;
		iText.Commit();
	}
	
	void setColor(Color col){
		iText.color=col;
		iText.Commit();
	}
	
	void Update(){
		iTransform.position+=Vector3.up*Time.deltaTime;
		iText.color=Color.Lerp(iText.color,Color.clear,Time.deltaTime*0.5f);
		iText.Commit();
	}
}
