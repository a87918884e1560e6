/*
 * A shared instance whose gold reads and writes the "Gold" PlayerPrefs integer directly, so
 * nothing is cached and an unset key reads 0.
 */
using UnityEngine;

public class PlayerDataManager
{
    public static PlayerDataManager inter = new PlayerDataManager();

    /// <summary>
    /// 金币，存在 PlayerPrefs 中
    /// </summary>
    public int gold
    {
        get { return PlayerPrefs.GetInt("Gold"); }
        set { PlayerPrefs.SetInt("Gold", value); }
    }
}
