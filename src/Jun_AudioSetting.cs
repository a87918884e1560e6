/*
 * Serializable per-sound settings: a clip, a music flag and isOnlyOnePlay, with no behaviour of
 * its own.
 */
using UnityEngine;

[System.Serializable]
public class Jun_AudioSetting
{
	public AudioClip audioClip;
	public bool isMusic;
	public bool isOnlyOnePlay;
}
