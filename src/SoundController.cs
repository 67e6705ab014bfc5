/*
 * Keeps one sound player alive across scene loads and plays background music and effect clips.
 * Start-up music and every effect are gated by the stored sound-on preference.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public AudioClip buttonClicked;
	public AudioClip SoundBallBroken;
	public AudioClip SoundBallInto;
	public AudioClip SoundBallShoot;
	public AudioClip SoundAim;

	public static SoundController data;

	private AudioSource thisAudio;

    void Awake ()
    {
        // Any later instance destroys itself, so data keeps the first one, which is kept across
        // loads.
        if (data != null && data != this) {
            Destroy(gameObject);
            return;
        }
        data = this;
        DontDestroyOnLoad(gameObject);
    }
	
	void Start () 
	{
		data = this;
		thisAudio = GetComponent<AudioSource> ();
		// A missing or zero preference counts as sound off, so the music is stopped.
		if (PlayerPrefs.GetInt (Constants.SOUND_OPEN) > 0) {
            thisAudio.Play();
		} else {
            thisAudio.Stop();
        }
	}

	void PlayOneShot(AudioClip clip)
	{
		// Effects check the preference on every call, while MusicPlay and MusicStop ignore it.
		if (PlayerPrefs.GetInt(Constants.SOUND_OPEN) > 0)
			thisAudio.PlayOneShot(clip);
	}

	//背景音乐播放
	public void MusicPlay()
	{
		thisAudio.Play ();
	}

	//停止背景音乐
	public void MusicStop()
	{
		thisAudio.Stop ();
	}

	//点击按钮声音
	public void PlayButtonClicked()
	{
		PlayOneShot (buttonClicked);
	}

	//球正确打碎
	public void PlayBallBroken()
	{
		PlayOneShot (SoundBallBroken);
	}

	//球碰撞障碍物
	public void PlayBallHit()
	{
		
	}
		
	//球进入桶内
	public void PlayBallInto()
	{
		PlayOneShot (SoundBallInto);
	}

	//球发射
	public void PlayBallShoot()
	{
		PlayOneShot (SoundBallShoot);
	}

	//球瞄准
	public void PlayBallAim()
	{
		PlayOneShot (SoundAim);
	}
}
