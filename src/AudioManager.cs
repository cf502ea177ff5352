/*
 * Keeps one persistent audio player: the first instance to wake becomes the shared one and
 * survives scene loads. Sound effects go through sfxSource as overlapping one-shots, and
 * background music goes through musicSource as one looping clip that the play, pause and stop
 * methods swap or halt. SharedInstance stays null until an instance has run Awake.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField]
    private AudioSource musicSource;

    [SerializeField]
    private AudioSource sfxSource;

    [SerializeField]
    private AudioClip buttonClip;

    [SerializeField]
    private AudioClip levelButtonClip;

    [SerializeField]
    private AudioClip gameOverClip;

    [SerializeField]
    private AudioClip gameCompleteClip;

    [SerializeField]
    private AudioClip menuBGClip;

    [SerializeField]
    private AudioClip gamePlayBGClip;

    private static AudioManager _instance;

    public static AudioManager SharedInstance
    {
        get
        {
            return _instance;
        }
    }

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // A later copy, such as one in a scene that is loaded again, destroys its whole GameObject
        // so the kept instance and its playing music stay in charge.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        } else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    // Play button click sound
    public void PlayButtonClickedSound()
    {
        // PlayOneShot leaves sfxSource.clip unchanged, so several effects can overlap.
        sfxSource.PlayOneShot(buttonClip);
    }

    // Play level button click sound
    public void PlayLevelButtonSound()
    {
        sfxSource.PlayOneShot(levelButtonClip);
    }

    // Play game over sound
    public void PlayGameOverSound()
    {
        sfxSource.PlayOneShot(gameOverClip);
    }

    // Play game complete sound
    public void PlayGameCompleteSound()
    {
        sfxSource.PlayOneShot(gameCompleteClip);
    }

    // Play menu background sound
    public void PlayMenuBGSound(float volume = 0f)
    {
        // Zero is the default and means keep the current volume; for example PlayMenuBGSound()
        // leaves it as is, while PlayMenuBGSound(0.6f) sets 0.6 first.
        if (volume != 0)
        {
            musicSource.volume = volume;
        }

        musicSource.clip = menuBGClip;
        musicSource.loop = true;
        musicSource.Play();
    }

    // Play gameplay background sound
    public void PlayGamePlayBGSound(float volume = 0f)
    {
        if (volume != 0)
        {
            musicSource.volume = volume;
        }
        musicSource.clip = gamePlayBGClip;
        musicSource.loop = true;
        musicSource.Play();
    }

    // Pause background sound
    public void PauseBGMusic()
    {
        musicSource.Pause();
    }

    // Stop background sound
    public void StopBGMusic()
    {
        musicSource.Stop();
    }
}
