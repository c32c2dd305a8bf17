using UnityEngine;

/// <summary>
/// Menu music and button sounds, apart from GameManagerControl's song audio.
/// </summary>
public class GameSoundManager : MonoBehaviour
{
    public static GameSoundManager instance { get; set; }

    public AudioSource bgmAudio;
    public AudioSource effectAudio;
    public AudioClip bgmClip;
    public AudioClip buttonClip;
    public AudioClip cointClip;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void StartSoundBMG()
    {
        bgmAudio.clip = bgmClip;
        bgmAudio.Play();
    }

    public void StopSoundBMG()
    {
        bgmAudio.Stop();
    }

    public void ButtonEffect()
    {
        effectAudio.PlayOneShot(buttonClip);
    }

    public void CointSound()
    {
        effectAudio.PlayOneShot(cointClip);
    }

    /// <summary>
    /// The stored 0 to 10 value is divided by 10, as GameManagerControl does; 5 where none is stored.
    /// </summary>
    public void GetUpBGMEffect()
    {
        float _volume = 0.5f;
        if (PlayerPrefs.HasKey("SoundGamePlay"))
        {
            _volume = PlayerPrefs.GetFloat("SoundGamePlay") / 10;
        }
        bgmAudio.volume = _volume;
        effectAudio.volume = _volume;
    }

    public void OpenSound()
    {
        bgmAudio.mute = false;
        effectAudio.mute = false;
    }
}
