/*
 * Bridges the game to the Android activity through static Java calls on one AndroidJavaObject,
 * s_jo. Init fetches the activity and reads two switch values, which G_gameType maps to a build
 * mode. It then requests the channel and starts coroutines. One tracks the first load of the
 * "Level" scene. The other runs outside SHENHEBAO and shows or hides push ads as that scene is
 * entered and left. Most wrappers return early while s_jo is null, and Inter lazily creates one
 * persistent instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class ExternalAndroidController : MonoBehaviour
{
    #region Jar受调用函数
    /// <summary>
    /// Single instance returned by Inter. Start compares against it to destroy duplicates.
    /// </summary>
    private static ExternalAndroidController inter;

    string CompanyName;
    string ProductName;


    [HideInInspector]
    public static AndroidJavaObject s_jo = null;

    [HideInInspector]
    public GameObject m_target = null;

    [HideInInspector]
    public bool m_isNextCycle = false;

    /// <summary>
    /// Last resolved mode. G_gameType returns it unchanged when the switch pair matches none of its
    /// cases.
    /// </summary>
    private GameType gameType = GameType.Default;

    public enum GameType
    {
        Default,
        SHENHEBAO,//审核包
        GUANGGAOBAO,//广告包
        HEIBAO//黑包
    }
    #endregion

    #region 控制器
    /// <summary>
    /// Chances out of ten used by the ObOdds properties, so odds0 = 2 gives about a 20% chance of
    /// true.
    /// </summary>
    [SerializeField]
    private int odds0 = 2;
    [SerializeField]
    private int odds1 = 1;
    [SerializeField]
    private int odds2 = 2;
    [SerializeField]
    private int odds3 = 3;

    /// <summary>
    /// Both default to 1 until Init overwrites them with the values returned from Java.
    /// </summary>
    private int AdSwitch = 1;    //广告开关
    private int HbSwitch = 1;    //黑包开关

    /// <summary>
    /// Hold only the latest roll of each ObOdds getter, because every read recomputes them.
    /// </summary>
    private bool obAdOdds0 = false;
    private bool obAdOdds1 = false;
    private bool obAdOdds2 = false;
    private bool obAdOdds3 = false;
    /// <summary>
    /// 是否黑包
    /// </summary>
    public bool AllowShowAd
    {
        get
        {
            // True for GUANGGAOBAO and HEIBAO. Default and SHENHEBAO return false.
            if ((G_gameType == GameType.GUANGGAOBAO) || (G_gameType == GameType.HEIBAO))
            {
                return true;
            }
            return false;
        }
    }
    #region
    [HideInInspector]
    public bool ObOdds0
    {
        get {
            obAdOdds0 = false;
            // Range with int arguments excludes the upper bound, so this draws 1 to 10. With odds0
            // = 2, only 1 and 2 pass.
            int random = UnityEngine.Random.Range(1, 11);
            if (random <= odds0) {
                obAdOdds0 = true;
            }
            return obAdOdds0;
        }
    }
    [HideInInspector]
    public bool ObOdds1
    {
        get
        {
            obAdOdds1 = false;
            int random = UnityEngine.Random.Range(1, 11);
            if (random <= odds1)
            {
                obAdOdds1 = true;
            }
            return obAdOdds1;
        }
    }
    [HideInInspector]
    public bool ObOdds2
    {
        get
        {
            obAdOdds2 = false;
            int random = UnityEngine.Random.Range(1, 11);
            if (random <= odds2)
            {
                obAdOdds2 = true;
            }
            return obAdOdds2;
        }
    }
    [HideInInspector]
    public bool ObOdds3
    {
        get
        {
            obAdOdds3 = false;
            int random = UnityEngine.Random.Range(1, 11);
            if (random <= odds3)
            {
                obAdOdds3 = true;
            }
            return obAdOdds3;
        }
    }
    #endregion
    /// <summary>
    /// game类型
    /// </summary>
    public GameType G_gameType
    {
        get
        {
            // Maps (AdSwitch, HbSwitch) as follows: (0,0) gives SHENHEBAO, (1,0) gives GUANGGAOBAO
            // and (1,1) gives HEIBAO. Any other pair, such as (0,1), returns the previously stored
            // gameType, which is Default if no case has matched yet.
            if ((GetAdSwitch == 0) && (GetHbSwitch == 0))
            {
                gameType = GameType.SHENHEBAO;
                return gameType;
            }
            if ((GetAdSwitch == 1) && (GetHbSwitch == 0))
            {
                gameType = GameType.GUANGGAOBAO;
                return gameType;
            }
            if ((GetAdSwitch == 1) && (GetHbSwitch == 1))
            {
                gameType = GameType.HEIBAO;
                return gameType;
            }
            return gameType;
        }
    }

    public int SetAdSwitch
    {
        set { AdSwitch = value; }
    }
    public int GetAdSwitch
    {
        get { return AdSwitch; }
    }

    public int SetHbSwitch
    {
        set { HbSwitch = value; }
    }
    public int GetHbSwitch
    {
        get { return HbSwitch; }
    }
    #endregion

    #region 初始化
    public void Init()
    {
        // Returns early once TestFirstOpen has set InitComplete.
        if (InitComplete) {
            return;
        }
        AndroidSingle();

        // Needs s_jo from AndroidSingle. These two Java calls supply the switches that decide
        // G_gameType for every later check.
        SetAdSwitch = s_jo.CallStatic<int>("AdSwitch", string.Empty);
        SetHbSwitch = s_jo.CallStatic<int>("HbSwitch", string.Empty);
        // Passes this object's name to Java. The logs in OBTC ask for the channel to come back
        // through SetTheChannel.
        OBTC(gameObject.name);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Debug.Log("Unity====开关值_ AD：" + GetAdSwitch + "；HB：" + GetHbSwitch);

        // One true flag per build-settings scene, indexed by build index and consumed by
        // GetOnFirstOpenScene.
        for (int i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
        {
            OnFirstOpenScenes.Add(true);
        }
        StartCoroutine(TestFirstOpen());
        // Push ads are managed only when the mode is not SHENHEBAO, so the switches must be read
        // before this check.
        if (G_gameType != GameType.SHENHEBAO) {
            StartCoroutine(NTController());
        }
    }

    /// <summary>
    /// Polls each frame until the active scene is named Level, then waits one more second before it
    /// clears FirstOpenGame and sets InitComplete. If about 10 seconds of deltaTime pass without
    /// that scene, it logs an error and stops, which leaves FirstOpenGame true and InitComplete
    /// false.
    /// </summary>
    System.Collections.IEnumerator TestFirstOpen()
    {
        FirstOpenGame = true;
        float time = 0.0f;
        while (true)
        {
            yield return 0;
            if (SceneManager.GetActiveScene().name == SceneName)
            {
                break;
            }//第一次进入场景后判断，退出协程
            if (time >= 10.0f)
            {
                Debug.LogError("First loaded scene Failed !!! ");
                yield break;
            }
            time += Time.deltaTime;
        }
        yield return new WaitForSeconds(1.0f);//首次进入场景再等
        FirstOpenGame = false;
        InitComplete = true;
        Debug.Log(SceneManager.GetActiveScene().name + "===First loaded complete===");
    }

    const string SceneName = "Level";
    /// <summary>
    /// Polls every 0.2 seconds. isOn makes OBNT fire once on entering Level and CLNT fire once
    /// after leaving it, rather than on every poll. It starts true, so the first Level visit shows
    /// the push ad.
    /// </summary>
    System.Collections.IEnumerator NTController()
    {
        bool isOn = true;//防止然进入关卡
        while (true)
        {
            if (SceneManager.GetActiveScene().name == SceneName)
            {
                if (isOn)
                {
                    OBNT();
                    isOn = false;
                }
            }
            else if (isOn == false)
            {
                CLNT();
                isOn = true;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
    #endregion

    #region   内部方法
    public void ObAd()
    {
        if (s_jo == null)
        {
            return;
        }
        // Requests slot "0" when the ad switch is 1 or the mode resolved to SHENHEBAO. Otherwise
        // it only logs.
        if ((GetAdSwitch == 1) || (G_gameType == GameType.SHENHEBAO))//广告开关打开
        {
            Debug.Log("=========广告内容开启");
            s_jo.CallStatic("PlayAd", "0");
        }
        else
        {
            Debug.Log("Unity============请求广告失败； 广告开关值：" + GetAdSwitch);
        }
    }
    /// <summary>
    /// Forwards the given id to PlayAd without checking any switch.
    /// </summary>
    public void ObAd(string n)
    {
        if (s_jo == null)
        {
            return;
        }
        Debug.Log("=========启用自定义广告  编号:" + n);
        s_jo.CallStatic("PlayAd", n);
    }

    /// <summary>
    /// Calls whichever static Java method is named by n, with temp as its single argument.
    /// </summary>
    public void UserDefined(string n, string temp)
    {
        if (s_jo == null)
        {
            return;
        }
        Debug.Log("=========启用自定义Java函数  编号:" + n);
        s_jo.CallStatic(n, temp);
    }

    /// <summary>
    /// 离比支付
    /// </summary>
    public void OBLB(string i)
    {
        if (s_jo == null)
        {
            return;
        }
        s_jo.CallStatic("offical_pay", i);
    }
    public void OBQR(string i)
    {
        if (s_jo == null)
        {
            return;
        }
        s_jo.CallStatic("readly_pay", i);
    }

    public void OBNT()
    {
        if (s_jo == null)
        {
            return;
        }
        Debug.Log("Unity展示内推");
        s_jo.CallStatic("showPushAd");
    }
    public void CLNT()
    {
        Debug.Log("Unity关闭内推");
        s_jo.CallStatic("hidePushAd");
    }

    public void Exit()
    {
        Debug.Log("Unity退出游戏");
        // If the Java ExitGame call throws, Unity quits directly and the exception is rethrown to
        // the caller.
        try
        {
            s_jo.CallStatic("ExitGame");
        }
        catch (Exception)
        {
            Application.Quit();
            throw;
        }
    }
    /// <summary>
    /// 获取渠道号
    /// </summary>
    void OBTC(string id)
    {
        if (s_jo == null)
        {
            return;
        }
        Debug.Log("Unity====Start get The Channel");
        Debug.Log("Unity====Please SendMassage to 《SetTheCannel(channel)》");
        try
        {
            // A failed call is logged and rethrown, so the exception propagates out of Init.
            s_jo.CallStatic("GetTheChannel", id);
        }
        catch (Exception)
        {
            Debug.LogError("Unity====Not get The Channel  ? ");
            throw;
        }
    }
    /// <summary>
    /// 接受渠道号
    /// </summary>
    public string SetTheChannel(string channel)
    {
        Debug.LogWarning("Unity====Get The Channel  type = " + channel);
        // TheChannel keeps "default" until this is called.
        TheChannel = channel;
        return TheChannel;
    }
    //日期刷新
    public static bool isNewDay(string type)
    {
        // PlayerPrefs under the key type holds a '/'-joined list of long-format dates. If today's
        // date text is not found, it is appended and true is returned, so per key the first call
        // each day returns true and later calls return false.
        if (!PlayerPrefs.GetString(type).Contains(DateTime.Now.ToLongDateString()))
        {
            string dates = PlayerPrefs.GetString(type);
            PlayerPrefs.SetString(type, dates + '/' + DateTime.Now.ToLongDateString());
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 返回第一次进入场景
    /// </summary>
    /// <param name="sceneIndex"> 场景编号 </param>
    /// <returns></returns>
    public bool GetOnFirstOpenScene(int sceneIndex)
    {
        // For the active scene, the flag is read and then cleared, so only the first call returns
        // true. Any other index returns its flag without clearing it. For example, with scene 2
        // active, calls with 2 then 2 give true then false, while a call with 3 returns true and
        // leaves the flag set.
        if (sceneIndex == SceneManager.GetActiveScene().buildIndex)
        {
            if (OnFirstOpenScenes[sceneIndex])
            {
                OnFirstOpenScenes[sceneIndex] = false;
                Debug.Log("Unity==场景首次运行");
                return true;
            }
            Debug.Log("Unity==场景场景已经运行");
            return false;
        }
        Debug.Log("Unity==场景编号不匹配");
        return OnFirstOpenScenes[sceneIndex];
    }
    public List<bool> OnFirstOpenScenes = new List<bool>();
    #endregion

    #region Jar部分
    public void AndroidSingle()
    {
        if (s_jo == null)
        {
            // Reads the current activity from Unity's Android player class. s_jo stays null if
            // that fails.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            s_jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (s_jo == null)
            {
                Debug.LogError("get static object fail***");
            }
            else
            {
                Debug.Log("jni init finish");
            }
        }
    }



    #endregion

    public bool FirstOpenGame = false;
    public bool InitComplete = false;
    private void Start()
    {
        // Any instance other than the one created by Inter is destroyed along with its GameObject.
        if (inter != this)
        {
            Destroy(this.gameObject);
        }
    }

    public static ExternalAndroidController Inter {
        get {
            // Creates the instance only when none exists and InitController.IsRun is true.
            // Otherwise a missing instance comes back as null.
            if (inter == null && InitController.IsRun)
            {
                GameObject obj = new GameObject();
                obj.name = "ExternalACR";
                inter = obj.AddComponent<ExternalAndroidController>();
                DontDestroyOnLoad(obj);
            }
            return inter;
        }
    }

	public string TheChannel = "default";

    private static bool isRun = false;
}
