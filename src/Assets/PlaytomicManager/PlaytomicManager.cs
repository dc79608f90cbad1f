/*
 * Provides static entry points grouped into regions, which take level names, item IDs or float
 * measurements, and a MonoBehaviour with Unity lifecycle hooks. Apart from getTimer, every method
 * body has no statements, so calls return without effect. The only state is the static timer,
 * shared by all instances and read through getTimer.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class PlaytomicManager : MonoBehaviour {

    /// <summary>
    /// Static, so one value is shared by every instance and survives scene changes; it starts at 0,
    /// and no method here assigns it.
    /// </summary>
    private static float timer = 0;

    /// <summary>
    /// Unity calls these lifecycle methods by name on the component; with empty bodies, attaching
    /// the component adds no startup, pause or per-frame work.
    /// </summary>
    void Awake()
    {

    }
    void Start()
    {
        
    }
    void OnApplicationPause()
    {

    }
    void Update()
    {

    }
    /// <summary>
    /// Its body does not touch timer, so getTimer returns the same value before and after a call.
    /// </summary>
    public static void resetTimer()
    {

    }
    /// <summary>
    /// Reads the static field directly, so it works without any instance of this component existing
    /// in the scene.
    /// </summary>
    public static float getTimer()
    {
        return timer;
    }
    #region P1
    /// <summary>
    /// These methods are static, so callers reach them through the class name with no scene object
    /// needed; each returns void.
    /// </summary>
    public static void ClickAchievement()
    {

    }
    public static void ClickCredit()
    {

    }
    public static void ClickPlayGame()
    {

    }
    public static void ClickSoundOnOff()
    {

    }
    #endregion
    #region P2
    public static void ClickPlayTutorail()
    {

    }
    public static void ClickPlayMission1()
    {

    }
    public static void ClickPlayMission2()
    {

    }
    public static void ClickPlayMission3()
    {

    }
    public static void ClickPlayArena()
    {

    }
    #endregion
    #region P3
    public static void ClickContinue() {

    }
    public static void ClickActiveAtkLv1() {

    }
    public static void ClickActiveAtkLv2()
    {

    }
    public static void ClickActiveAtkLv3()
    {

    }
    public static void ClickActiveAtkLv4()
    {

    }
    public static void ClickActiveAtkLv5()
    {

    }
    public static void ClickActiveDefLv1() {

    }
    public static void ClickActiveDefLv2()
    {

    }
    public static void ClickActiveDefLv3()
    {

    }
    public static void ClickActiveDefLv4()
    {

    }
    public static void ClickActiveDefLv5()
    {

    }
    public static void ClickActiveComboLv1()
    {

    }
    public static void ClickActiveComboLv2()
    {

    }
    public static void ClickActiveComboLv3()
    {

    }
    public static void ClickActiveComboLv4()
    {

    }
    public static void ClickActiveComboLv5()
    {

    }
    public static void ClickActiveAgiLv1()
    {

    }
    public static void ClickActiveAgiLv2()
    {

    }
    public static void ClickActiveAgiLv3()
    {

    }
    public static void ClickActiveAgiLv4()
    {

    }
    public static void ClickActiveAgiLv5()
    {

    }
    public static void ClickActiveSkillLv1()
    {

    }
    public static void ClickActiveSkillLv2()
    {

    }
    public static void ClickActiveSkillLv3()
    {

    }
    public static void ClickActiveSkillLv4()
    {

    }
    public static void ClickActiveSkillLv5()
    {

    }
    #endregion
    #region 4
    /// <summary>
    /// The levelName argument is never read, so null or empty strings are accepted without any
    /// check.
    /// </summary>
    public static void ClickSkipCutScene(string levelName)
    {

    }
    public static void seeAllCutScene(string levelName)
    {

    }
    #endregion
    #region 5
    public static void buyInAppPurchase(string itemID)
    {

    }
    #endregion
    #region 6
    /// <summary>
    /// The float values are taken as given with no range check, so negative or NaN inputs raise no
    /// error.
    /// </summary>
    public static void timePlayFinishMission(string levelName, float timePlayFinishMission)
    {

    }
    public static void deadAtMissionPercent(string levelName, float percenMission)
    {

    }
    public static void exitGameAtMissionPercent(string levelName, float percenMission)
    {

    }
    public static void timePlayToWinBoss(string levelName, float timeWinBoss)
    {

    }
    public static void deadAtBossHP(string levelName, float bossHP)
    {

    }
    public static void bossDeadPlayerHPLeft(string levelName, float playerHP)
    {

    }
    public static void deadCount(string levelName)
    {

    }
    public static void timePlayToExit(string levelName, float timePlayToExit)
    {

    }
    public static void deadAtMonCount(string levelName, float monCount)
    {

    }
    public static void retryPlay(string levelName)
    {

    }
    #endregion
	#region 8
		/// <summary>
		/// Like the earlier regions, these methods accept their arguments and discard them.
		/// </summary>
		public static void P8_1_GetGame(string namegame)
	    {

	    }
	   
	    public static void P8_2_TimeToSeeMoreGames(float time)
	    {

	    }
	#endregion
 #region 10
	    public static void P10_2_Closeit()
	    {

	    }
	    public static void P10_1_Getit()
	    {

	    }
	#endregion
}
