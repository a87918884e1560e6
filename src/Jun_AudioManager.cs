/*
 * Plays music and sound effects from Resources through a pool of Jun_AudioObject children under a
 * persistent singleton. Each clip is loaded from Music/ or Sound/, and a free object is taken from
 * hideAudios or created. That object stays in playAudios until its onPlayFinish event moves it
 * back. The mute flags are loaded from PlayerPrefs on first access and saved when the object is
 * disabled or destroyed, or when the app quits.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 复制这三行到要调用的位置上
/// 下面为播放背景音乐和游戏音效
/// Jun_AudioManager.inter.Play("background");
/// Jun_AudioManager.inter.Play("Win");
/// 此行为静音关闭
/// Jun_AudioManager.musiceOff = !Jun_AudioManager.musiceOff;
/// 此行为音效关闭
/// Jun_AudioManager.soundOff = !Jun_AudioManager.soundOff;
/// </summary>
public class Jun_AudioManager : MonoBehaviour
{
	private static Jun_AudioManager _inter;
	
	#region 配置参数
	/// <summary>
	/// Backing fields for the static musiceOff and soundOff properties. Load overwrites them from
	/// PlayerPrefs.
	/// </summary>
	[SerializeField]
	bool _musiceOff;
	[SerializeField]
	bool _soundOff;

	const string musiceSaveID = "AudionSetting_MusiceOff";
	const string soundSaveID = "AudionSetting_SoundOff";
	#endregion

	/// <summary>
	/// 单例
	/// </summary>
	public static Jun_AudioManager inter {
		get {
			// Load runs only here, when the instance is created, so the stored mute settings apply
			// from the first access.
			if (_inter == null) {
				var obj = new GameObject();
				obj.name = "Jun_AudioManger";
				obj.AddComponent<Jun_AudioManager> ();
				DontDestroyOnLoad (obj);
				_inter = obj.GetComponent<Jun_AudioManager>();
				_inter.Load ();
				return _inter;
			} else {
				return _inter;
			}
		}
	}

	/// <summary>
	/// 音乐关状态
	/// </summary>
	public static bool musiceOff {
		set {
			// Only a real change acts. Turning music on replays the current music object and
			// turning it off stops it, and then the flag is stored.
			if (inter._musiceOff != value) {

				if (musicAudioObject != null) {
					if (value == false) {
						musicAudioObject.Play ();
					} else {
						musicAudioObject.Stop ();
					}
				}
				inter._musiceOff = value;
			}
		}
		get { return inter._musiceOff; }
	}



	public static bool soundOff {
		// Unlike musiceOff, changing this does not stop sounds already playing.
		set { inter._soundOff = value; }
		get { return inter._soundOff; }
	}

    /// <summary>
    /// 读取音乐播放对象
    /// </summary>
    static Jun_AudioObject musicAudioObject {
		get {
			// The first playing object flagged isMusice serves as the music channel. The result is
			// null when none is playing.
			for (int i = 0; i < playAudios.Count; i++) {
				if (playAudios [i].isMusice)
					return playAudios [i];
			}
			return null;
		}
	}

	public Jun_AudioObject Play(Jun_AudioSetting audioSetting) {
		return Play (audioSetting.audioClip, audioSetting.isMusic, audioSetting.isOnlyOnePlay);
	}

    /// <summary>
    /// 播放音效指定名字的音效
    /// </summary>
    /// <returns></returns>
    public Jun_AudioObject Play(string audionName) {
        return Play(audionName, false, false);
    }
    /// <summary>
    /// 播放指定名字的音效
    /// </summary>
    /// <returns></returns>
    public Jun_AudioObject Play(string audionName, bool isMusice)
    {
        return Play(audionName, isMusice, false);
    }

	/// <summary>
	/// 播放指定名字的音效
	/// </summary>
	/// <returns>The play.</returns>
	/// <param name="audionName">Audion name.</param>
	public Jun_AudioObject Play(string audionName, bool isMusice, bool isOnlyOne) {
		AudioClip audionClip;
		try {
			// The name is prefixed with a folder, so Play("Win") loads Resources/Sound/Win and
			// Play("background", true) loads Resources/Music/background.
			if (isMusice) {
				audionName = "Music/" + audionName;
			} else {
				audionName = "Sound/" + audionName;
			}
			// A missing clip comes back as null from Resources.Load, and the clip overload then
			// returns null.
			audionClip = Resources.Load (audionName) as AudioClip;
		} catch {
			Debug.Log ("Not Found Audion:" + audionName);
			return null;
		}
				
		return Play (audionClip, isMusice, isOnlyOne);
	}


	/// <summary>
	/// 播放指定的音效
	/// </summary>
	/// <returns>The play.</returns>
	/// <param name="audionClip">Audion clip.</param>
	public Jun_AudioObject Play(AudioClip audionClip, bool isMusice, bool isOnlyOne) {
		return Play (audionClip, isMusice, isOnlyOne, 0);
	}

	public Jun_AudioObject Play(AudioClip audionClip, bool isMusice, bool isOnlyOne, float waitTime) {
        
        if (audionClip == null)
			return null;

		Jun_AudioObject usingAudioObject = null;
		// Music reuses the existing music object by swapping its clip, and a new object is taken
		// only when none is playing. When music is muted, nothing plays and null is returned.
		if (isMusice) {
			if (musiceOff) {
				return null;
			}
			usingAudioObject = musicAudioObject;
            //播放指定的音效
            if (usingAudioObject != null){
                usingAudioObject.audioClip = audionClip;
				usingAudioObject.Play();
			}else{
                usingAudioObject = GetAudioObject();
				usingAudioObject.Play (audionClip, true);
			}
		} else {
			if (soundOff) {
				return null;
			}

			// With isOnlyOne, a clip already in playAudios restarts on its existing object instead
			// of getting a second one.
			if (isOnlyOne) {
				usingAudioObject = PlayListHaveAudio(audionClip);
				if (usingAudioObject != null) {
					usingAudioObject.Play (audionClip, false);
				}
			}
			if (usingAudioObject == null) {
				usingAudioObject = GetAudioObject ();
				usingAudioObject.Play (audionClip, false);
			}
		}

		return usingAudioObject;
	}

	public Jun_AudioObject PlayListHaveAudio(AudioClip clip) {
		for (int i = 0; i < playAudios.Count; i++) {
			if (playAudios [i].audioClip == clip)
				return playAudios [i];
		}
		return null;
	}

	public Jun_AudioObject GetAudioObject() {
		Jun_AudioObject aud = null;
		// When the pool is empty, a new child is created, added to hideAudios and subscribed to
		// onPlayFinish once. The last hidden object is then moved to playAudios.
		if (hideAudios.Count <= 0) {
			GameObject child = new GameObject ();
			child.transform.parent = gameObject.transform;
			aud = child.AddComponent<Jun_AudioObject> ();
			hideAudios.Add (aud);
			aud.onPlayFinish += OnAudioPlayFinish;
		}
		aud = hideAudios[hideAudios.Count-1];
		hideAudios.Remove (aud);

		playAudios.Add (aud);
		return aud;
	}

	void OnAudioPlayFinish(Jun_AudioObject finishAudio) {
		// The Contains checks stop a repeated finish event from adding the object to hideAudios
		// twice.
		if (playAudios.Contains (finishAudio))
			playAudios.Remove (finishAudio);
		if (!hideAudios.Contains (finishAudio))
			hideAudios.Add (finishAudio);
	}

	/// <summary>
	/// 停止指定音效对象
	/// </summary>
	/// <param name="audionObj">Audion auto.</param>
	public void Stop(Jun_AudioObject audionObj) {
		// Stop only records Time.time and deactivates the object. It does not move the object
		// between the lists.
		audionObj.time = Time.time;	//重置一下播放计时时间
		audionObj.gameObject.SetActive (false);
	}

	/// <summary>
	/// 停止背景音乐
	/// </summary>
	public void StopMusice() {
		if (musicAudioObject != null) {
			Stop (musicAudioObject);
		}
	}

	void Load(){
		// Anything other than the exact string "True", including a missing key, means unmuted.
		if (PlayerPrefs.GetString (musiceSaveID) == "True") {
			_musiceOff = true;
		} else {
			_musiceOff = false;
		}

		if (PlayerPrefs.GetString (soundSaveID) == "True") {
			_soundOff = true;
		} else {
			_soundOff = false;
		}
	}

	void Save(){
		if (musiceOff) {
			PlayerPrefs.SetString (musiceSaveID, "True");
		} else {
			PlayerPrefs.SetString (musiceSaveID, "False");
		}

		if (soundOff) {
			PlayerPrefs.SetString (soundSaveID, "True");
		} else {
			PlayerPrefs.SetString (soundSaveID, "False");
		}
    }

	void OnApplicationQuit(){
		Save();
	}

	/// <summary>
	/// Saving on disable and on destroy as well writes the settings even without a normal quit.
	/// </summary>
	void OnDisable(){
		Save();
	}

	void OnDestroy(){
		Save ();
	}

	/// <summary>
	/// 播放中的音效
	/// </summary>
	static List<Jun_AudioObject> playAudios = new List<Jun_AudioObject>();
	/// <summary>
	/// 隐藏的音效
	/// </summary>
	static List<Jun_AudioObject> hideAudios = new List<Jun_AudioObject>();
}
