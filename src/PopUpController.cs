/*
 * Shows one modal window chosen by PopUpType and exposes it through the static Popup delegate.
 * Start points that delegate at this instance's OpenPopUp, so Popup is null until a
 * PopUpController has started. Opening the popup records the reward type in AdController.adType
 * and requests an ad, and confirming a video popup requests the "video" ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopUpController : MonoBehaviour
{
    #region Delegate
    /// <summary>
    /// 弹窗代理
    /// </summary>
    public delegate void PopUpDelegate(PopUpType type, bool isVideo = false);
    /// <summary>
    /// 弹窗委托实例化
    /// </summary>
    public static PopUpDelegate Popup;
    #endregion
    public Sprite[] WindowSpr;
    public Sprite[] ButtonSpr;
    public GameObject PopUp;

    /// <summary>
    /// Records whether the open popup is a video offer, so Onclick_Confrim knows whether to request
    /// a video.
    /// </summary>
    private bool onclickConfirmShowVideo = false;

    private void Start()
    {
        Popup = OpenPopUp;
        PopUp.SetActive(false);
    }
    /// <summary>
    /// 打开弹窗
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isVideo"></param>
    public void OpenPopUp(PopUpType type, bool isVideo)
    {
        PopUp.SetActive(true);
        Transform windows = PopUp.transform.Find("windows");
        for (int i = 0; i < windows.childCount; i++)
        {
            windows.GetChild(i).gameObject.SetActive(false);
        }
        // Child order under "windows" must follow PopUpType's numeric values, because the enum is
        // cast to the child index.
        windows.GetChild((int)type).gameObject.SetActive(true);

        Image ConfirmBtn = PopUp.transform.Find("btn-confrim").GetComponent<Image>();
        // ButtonSpr needs at least two sprites: index 1 for video offers and 0 otherwise.
        ConfirmBtn.sprite = ButtonSpr[isVideo ? 1 : 0];
        onclickConfirmShowVideo = isVideo;
        /**获得广告物品类型**/
        switch (type)
        {
            case PopUpType.Glod:
                AdController.adType = "Glod";
                break;
            case PopUpType.Prop:
                AdController.adType = "Prop";
                break;
        }
        //调用NAdd视频广告
        ExternalAndroidController.Inter.ObAd();
    }
    public void Onclick_Confrim()
    {
        PopUp.SetActive(false);
        if (onclickConfirmShowVideo)
        {
            ExternalAndroidController.Inter.ObAd("video");
        }
    }
    public void Onclick_close()
    {
        PopUp.SetActive(false);
    }
}
