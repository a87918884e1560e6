/*
 * Keeps a persistent singleton that counts total play time in a static field. In GUANGGAOBAO or
 * HEIBAO mode it requests an ad through ExternalAndroidController every 15 seconds. Init resets
 * the clock and starts that timer, and the T key logs the elapsed time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameTimeController : MonoBehaviour
{
    private static GameTimeController inter;//全局单例

    /// <summary>
    /// Seconds accumulated from Time.deltaTime since the last Init, read through _Time.
    /// </summary>
    private static double time;//全局时间控制
    public static GameTimeController Inter
    {
        get
        {
            if (inter == null)
            {
                GameObject obj = new GameObject();
                obj.name = "GameTimeController";
                obj.AddComponent<GameTimeController>();
                DontDestroyOnLoad(obj);
                inter = obj.GetComponent<GameTimeController>();
            }
            return inter;
        }
    }

    public void Init()
    {
        time = 0;

        // The mode must already be resolved by ExternalAndroidController.Init. Otherwise the
        // switch defaults of (1,1) yield HEIBAO.
        if ((ExternalAndroidController.Inter.G_gameType == ExternalAndroidController.GameType.GUANGGAOBAO) || (ExternalAndroidController.Inter.G_gameType == ExternalAndroidController.GameType.HEIBAO))
        {
            StartCoroutine(EveryAdTim15s());
            Debug.Log("Unity===计时广告开启");
        }
    }

    public static double _Time
    {
        get
        {
            return time;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            Debug.Log("运行时间：" + time);
        }
        time += Time.deltaTime;
    }
    /*    15秒展示一次广告  */
    public IEnumerator EveryAdTim15s()
    {
        // This local counter shadows the static time field. It is checked after each frame's yield
        // and reset to 0 on reaching 15, so an ad is requested roughly every 15 seconds of scaled
        // time.
        float time = 0.0f;
        while (true) {
            yield return null;
            if (time >= 15.0f) {
                time = 0.0f;
                ExternalAndroidController.Inter.ObAd();
            }
            time += Time.deltaTime;
        }
    }
}
