/*
 * Initializes the Android bridge and the game timer once per process; the static flag makes every
 * later Awake, as when Start is loaded again, return early.
 */
using UnityEngine;

/// <summary>
/// 首个场景中的启动器，启动游戏的各项服务
/// </summary>
public class InitController : MonoBehaviour
{
    public static bool IsRun = false;

    private void Awake()
    {
        if (IsRun)
        {
            return;
        }
        IsRun = true;
        ExternalAndroidController.Inter.Init();
        GameTimeController.Inter.Init();
    }
}
