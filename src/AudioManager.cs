/*
 * Persistent audio singleton with separate sources for looping music, one-shot effects and a
 * looping walk sound. The first instance survives scene loads and later copies destroy themselves.
 * It starts the music in Start and, after each scene load, restarts it if it has stopped. The
 * inspector volume fields reach the sources only through UpdateVolumes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    [Header("Audio Sources")]
    public AudioSource musicSource;
    public AudioSource sfxSource;
    public AudioSource walkSoundSource;
    [Header("System Sounds And Musics")]
    public AudioClip musicClip;
    [Header("Volume Settings")]
    [Range(0, 1)]
    public float musicVolume = 1f;
    [Range(0, 1)]
    public float sfxVolume = 1f;
    [Range(0, 1)]
    public float walkSoundVolume = 1f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        UpdateVolumes();
        PlayMusic(musicClip);
    }
    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (!musicSource.isPlaying)
        {
            PlayMusic(musicClip);
        }
    }

    public void PlayMusic(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }

        // Returning early when the same clip is already playing keeps repeated calls, such as the
        // one after each scene load, from restarting the track.
        if (musicSource.isPlaying && musicSource.clip == clip)
        {
            return;
        }

        musicSource.clip = clip;
        musicSource.loop = true;
        musicSource.Play();
    }
    public void PlaySFX(AudioClip clip)
    {
        if (clip == null) return;

        if (sfxSource.isPlaying && sfxSource.clip == clip)
        {
            return;
        }

        // The source volume set in UpdateVolumes already applies sfxVolume.
        sfxSource.PlayOneShot(clip);
    }

    public void StartWalkingSound(AudioClip clip)
    {
        // The player controller calls this every frame while walking, so this check keeps the loop
        // running instead of restarting it each frame.
        if (walkSoundSource.isPlaying && walkSoundSource.clip == clip)
        {
            return;
        }

        walkSoundSource.clip = clip;
        walkSoundSource.loop = true;
        walkSoundSource.Play();
    }

    public void StopWalkingSound()
    {
        if (walkSoundSource.isPlaying)
        {
            walkSoundSource.Stop();
            // Clearing the clip means the next StartWalkingSound assigns the clip and plays it
            // again.
            walkSoundSource.clip = null;
        }
    }
    public void UpdateVolumes()
    {
        musicSource.volume = musicVolume;
        sfxSource.volume = sfxVolume;
        walkSoundSource.volume = walkSoundVolume;
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }
}
