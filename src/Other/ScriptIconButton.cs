/*
 * Shows one combination of three icon renderers on a button, and turns its collider on or off,
 * from a mode number 1 to 4.
 */
using UnityEngine;

public class ScriptIconButton : MonoBehaviour {
	public Renderer iconActive;
	public Renderer iconDeactive;
	public Renderer iconBuy;
	
	/// <summary>
	/// Mode 1 hides all icons and disables clicks; 2 shows only the deactive icon; 3 only the
	/// active icon; 4 the buy icon over the deactive one. Any other value changes nothing.
	/// </summary>
	void messageMode(int _mode){
		switch(_mode){
			case 1 : // destroy
				iconActive.enabled = false;
				iconDeactive.enabled = false;
				iconBuy.enabled = false;
				collider.enabled = false;
				break;
			case 2 : // active
				iconActive.enabled = false;
				iconDeactive.enabled = true;
				iconBuy.enabled = false;
				collider.enabled = true;
				break;
			case 3 : // activeOk
				iconActive.enabled = true;
				iconDeactive.enabled = false;
				iconBuy.enabled = false;
				collider.enabled = true;
				break;
			case 4 : // buy
				iconActive.enabled = false;
				iconDeactive.enabled = true;
				iconBuy.enabled = true;
				collider.enabled = true;
				break;
		}
	}
}
