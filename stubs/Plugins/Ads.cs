// Stand-in for the LunarAdmob ad plug-in: the scene's ad object; it shows nothing and only counts what was asked of it.
using UnityEngine;

public enum TYPEADSFull { Image, Video }

public class LunarAdmob : MonoBehaviour
{
	public static LunarAdmob cur;
	public bool bannerShown;
	public int fullScreenShown;
	void Awake() { cur = this; }
	public void ShowBanner() { bannerShown = true; }
	public void HideBanner() { bannerShown = false; }
	public void ShowFullScreen(TYPEADSFull type) { fullScreenShown++; }
}
