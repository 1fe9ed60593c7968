/*
 * Plays the background music. Instance creates a new object when no manager exists, and Unity runs
 * Awake inside AddComponent, so _instance is set before the getter returns. Awake also adds an
 * AudioSource when none is assigned. Setting EnableBGM true loops the first clip of musicList;
 * setting it false, or a missing or empty list, stops playback.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public BackgroundMusicList musicList;
    public AudioSource bgmSource;
    private static SoundManager _instance;

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                new GameObject(typeof(SoundManager).Name).AddComponent<SoundManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        if (bgmSource == null)
        {
            bgmSource = gameObject.AddComponent<AudioSource>();
        }
    }

    public bool EnableBGM
    {
        set
        {
            if (value && musicList != null && musicList.BackgroundMusic != null && musicList.BackgroundMusic.Length > 0)
            {
                bgmSource.clip = musicList.BackgroundMusic[0];
                bgmSource.loop = true;
                bgmSource.Play();
            }
            else
            {
                bgmSource.Stop();
            }
        }
    }
}
