/*
 * On Start, reads whether ExternalAndroidController reports the first game load in GUANGGAOBAO
 * mode. Reading Inter also creates that controller when allowed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstOpenGameUI : MonoBehaviour
{
    private void Start()
    {
        if (ExternalAndroidController.Inter.FirstOpenGame)
        {
            if (ExternalAndroidController.Inter.G_gameType == ExternalAndroidController.GameType.GUANGGAOBAO) {
            }
        }
    }

}
