/*
 * Wraps one AudioSource that plays a clip. Play records the start time and reactivates the object.
 * For a non-music sound, Update deactivates the object once the clip's length has passed, and
 * OnDisable then raises onPlayFinish so a listener can take the object back for reuse. Music loops
 * and is never deactivated by Update.
 */
using UnityEngine;

/// <summary>
/// 播放一个音效的对象，由 Jun_AudioManager 回收复用
/// </summary>
public class Jun_AudioObject : MonoBehaviour
{
	public delegate void PlayFinishDelegate(Jun_AudioObject audioObject);
	public event PlayFinishDelegate onPlayFinish;

	public bool isMusice;
	/// <summary>
	/// 开始播放的时间
	/// </summary>
	public float time;

	AudioSource audioSource;

	public AudioClip audioClip {
		get { return audioSource.clip; }
		set { audioSource.clip = value; }
	}

	void Awake() {
		audioSource = gameObject.AddComponent<AudioSource> ();
	}

	public void Play() {
		gameObject.SetActive (true);
		time = Time.time;
		audioSource.Play ();
	}

	public void Play(AudioClip clip, bool isMusice) {
		this.isMusice = isMusice;
		audioSource.loop = isMusice;
		audioClip = clip;
		Play ();
	}

	public void Stop() {
		audioSource.Stop ();
	}

	void Update() {
		//音效播完后隐藏，回到对象池
		if (!isMusice && Time.time - time >= audioClip.length) {
			gameObject.SetActive (false);
		}
	}

	void OnDisable() {
		if (onPlayFinish != null) {
			onPlayFinish (this);
		}
	}
}
