/*
 * Drives a stat popup. A mode number picks which of the active, buy or cash buttons is visible.
 * The detail label's text and colour can be set separately. A name string selects one description
 * object from five per-stat arrays after all of them are hidden.
 */
using UnityEngine;

public class ScriptPopupMenu : MonoBehaviour {
	public Transform btActive;
	public Transform btBuy;
	public Transform btCash;
	public UILabel textShowDetail;
	public GameObject[] showDesAtk;
	public GameObject[] showDesDef;
	public GameObject[] showDesCombo;
	public GameObject[] showDesAgi;
	public GameObject[] showDesSkill;
	
	/// <summary>
	/// Modes 1 to 3 hide the cash button's renderer and collider, show at most one of btActive or
	/// btBuy, and reset the label to green. Mode 4 shows only the cash button and leaves the label
	/// colour as it was.
	/// </summary>
	void messageMode(int _mode){
		if(_mode == 1){ // destroy
			btActive.gameObject.active = false;
			btBuy.active = false;
			btCash.renderer.enabled = false;
			btCash.collider.enabled = false;
			messageColor(Color.green);
		}else if(_mode == 2){ // active
			btActive.gameObject.active = true;
			btBuy.active = false;
			btCash.renderer.enabled = false;
			btCash.collider.enabled = false;
			messageColor(Color.green);
		}else if(_mode == 3){ // buy
			btActive.gameObject.active = false;
			btBuy.active = true;
			btCash.renderer.enabled = false;
			btCash.collider.enabled = false;
			messageColor(Color.green);
		}else if(_mode == 4){ // destroy to buy cash
			btActive.gameObject.active = false;
			btBuy.active = false;
			btCash.renderer.enabled = true;
			btCash.collider.enabled = true;
		}
	}
	
	void messageColor(Color _color){
		textShowDetail.color = _color;
	}
	
	void messageShow(string _text){
		textShowDetail.text = _text;
	}
	
	/// <summary>
	/// The second character of _name picks the array ('t' atk, 'e' def, 'o' combo, 'g' agility, 'k'
	/// skill). The last character, parsed as a single digit, is the index, so "atk3" shows
	/// showDesAtk[3]. _name needs at least two characters and must end in a digit below that
	/// array's length. A second character that matches none leaves every description hidden.
	/// </summary>
	void messageShowDes(string _name){
		unshowAll();
		if(_name[1] == 't'){ // atk
			int min = int.Parse(_name[_name.Length-1].ToString());
			showDesAtk[min].SetActiveRecursively(true);
		}else if(_name[1] == 'e'){ // def
			int min = int.Parse(_name[_name.Length-1].ToString());
			showDesDef[min].SetActiveRecursively(true);
		}else if(_name[1] == 'o'){ // combo
			int min = int.Parse(_name[_name.Length-1].ToString());
			showDesCombo[min].SetActiveRecursively(true);
		}else if(_name[1] == 'g'){ // agility
			int min = int.Parse(_name[_name.Length-1].ToString());
			showDesAgi[min].SetActiveRecursively(true);
		}else if(_name[1] == 'k'){ // skill
			int min = int.Parse(_name[_name.Length-1].ToString());
			showDesSkill[min].SetActiveRecursively(true);
		}
	}
	
	// hide Status 
	void unshowAll(){
		// Runs at the start of messageShowDes so at most one description stays active at a time.
		foreach(GameObject _gam in showDesAtk){_gam.gameObject.SetActiveRecursively(false);}
		foreach(GameObject _gam in showDesDef){_gam.gameObject.SetActiveRecursively(false);}
		foreach(GameObject _gam in showDesCombo){_gam.gameObject.SetActiveRecursively(false);}
		foreach(GameObject _gam in showDesAgi){_gam.gameObject.SetActiveRecursively(false);}
		foreach(GameObject _gam in showDesSkill){_gam.gameObject.SetActiveRecursively(false);}
	}
}
