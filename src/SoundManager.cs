/*
 * Audio controller. The first instance stores itself in the static instance field, and later ones
 * destroy their GameObject. It plays effect clips on sfxSource, either a given clip or a random
 * one at a random pitch. It applies music and effects volumes to the AudioMixer parameters
 * musicVol and sfxVol and saves them to PlayerPrefs. Each volume setter also updates the matching
 * slider on the other panel, options or pause, so both panels show the same value.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {
    public AudioSource musicSource;
    public AudioSource sfxSource;
    public AudioMixer mainMixer;

    public Slider musicSliderOptions;
    public Slider sfxSliderOptions;

    public Slider musicSliderPause;
    public Slider sfxSliderPause;

    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;

    public static SoundManager instance = null;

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
        // musicSource is taken from the AudioSource on this GameObject, replacing any value set in
        // the Inspector.
        musicSource = GetComponent<AudioSource>();

        var musicVol = PlayerPrefs.GetFloat("musicVol", 0f);
        var sfxVol = PlayerPrefs.GetFloat("sfxVol", 0f);

        SetMusicLevel(musicVol);
        SetSfxLevel(sfxVol);
    }

    //Used to play single sound clips.
    public void PlaySingle(AudioClip clip)
    {
        sfxSource.clip = clip;
        sfxSource.Play();
    }

    //a variety of sound clips and choses one out of random
    public void RandomizeSfx(params AudioClip[] clips)
    {
        // The int overload of Random.Range excludes the maximum, so with three clips the index is
        // 0, 1 or 2.
        int randomIndex = Random.Range(0, clips.Length);

        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        sfxSource.pitch = randomPitch;
        sfxSource.clip = clips[randomIndex];
        sfxSource.Play();
    }

    public void SetMusicLevel(float musicLvl)
    {

        mainMixer.SetFloat("musicVol",musicLvl);
        PlayerPrefs.SetFloat("musicVol", musicLvl);

        musicSliderPause.value = musicLvl;
    }

    public void SetSfxLevel(float sfxLevel)
    {
        mainMixer.SetFloat("sfxVol", sfxLevel);
        PlayerPrefs.SetFloat("sfxVol", sfxLevel);

        sfxSliderPause.value = sfxLevel;
    }

    public void SetMusicLevelFromPause(float musicLvl)
    {

        mainMixer.SetFloat("musicVol", musicLvl);
        PlayerPrefs.SetFloat("musicVol", musicLvl);

        musicSliderOptions.value = musicLvl;
    }

    public void SetSfxLevelFromPause(float sfxLevel)
    {
        mainMixer.SetFloat("sfxVol", sfxLevel);
        PlayerPrefs.SetFloat("sfxVol", sfxLevel);

        sfxSliderOptions.value = sfxLevel;
    }
}
