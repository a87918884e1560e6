/*
 * Routes reward popups and grants rewards after a video ad, keyed by the static adType string that
 * PopUpController.OpenPopUp sets. GetBad opens the popup in video mode, and ShowVideoGetReturn
 * later reads adType to decide what to give.
 */
using UnityEngine;

public class AdController : MonoBehaviour
{
    public static string adType = string.Empty;
    public virtual void Awake()
    {

    }
    public virtual void Start()
    {
        gameObject.name = "AdController";
    }

    // Update is called once per frame
    public virtual void Update()
    {

    }

    /// <summary>
    /// Only "Glod" and "Prop" open a popup, both with isVideo set to true. Any other string does
    /// nothing.
    /// </summary>
    public virtual void GetBad(string type)
    {
        switch (type)
        {
            case "Glod":
                PopUpController.Popup(PopUpType.Glod, true);
                break;
            case "Prop":
                PopUpController.Popup(PopUpType.Prop, true);
                break;
        }
    }
    /// <summary>
    /// "Prop" adds one to each of three booster counts in PlayerPrefs, where a missing key reads as
    /// 0. It then reloads the active scene before it shows the getProp popup.
    /// </summary>
    public virtual void ShowVideoGetReturn()
    {
        switch (adType)
        {
            case "Glod":
                PlayerDataManager.inter.gold += 3000;
                PopUpController.Popup(PopUpType.getGlod);
                break;
            case "Prop":
                PlayerPrefs.SetInt("BoosterCountClearWind", PlayerPrefs.GetInt("BoosterCountClearWind") + 1);
                PlayerPrefs.SetInt("BoosterCountMaxZoom", PlayerPrefs.GetInt("BoosterCountMaxZoom") + 1);
                PlayerPrefs.SetInt("BoosterCountScoreBouns", PlayerPrefs.GetInt("BoosterCountScoreBouns") + 1);
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                PopUpController.Popup(PopUpType.getProp);
                break;
        }
    }
}
