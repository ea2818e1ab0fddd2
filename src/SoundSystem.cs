/*
 * Central audio service kept across scenes, with three child AudioSources for music (0), effects
 * and UI (1) and voice (2). Awake restores the three volumes from saved files and writes defaults
 * on first run. CopySound must run before any music or effect call, because it fills the clip
 * dictionaries from DataManager. Positional effects play through pooled AudioPlay objects that
 * copy sound[1]'s settings, and the key "x" makes every play method do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundSystem : SingletonObj<SoundSystem>
{   
    public AudioSource[] sound;
    Dictionary<string, AudioClip> bgmSound;
    Dictionary<string, AudioClip> efcSound;

    [SerializeField]
    private VoiceAssetScriptableObject voiceSound;
    [SerializeField]
    private VoiceAssetScriptableObject inGamevoiceSound;

    public SoundPool soundPool;
    public bool on;
    public bool soundOn;

    public float bgmVolume;
    public float effVolume;
    public float voiceVolume;

    /// <summary>
    /// asd replaces the z of every pooled effect's position.
    /// </summary>
    public float asd;

    private void Awake()
    {
        if (!BaseSave.CommonFileExist("bgmVolume"))
        {
            // On first run, music and effects default to 0.125 and voice to 1, and each is saved
            // at once so later runs load it.
            bgmVolume = 0.125f;
            BaseSave.CommonSaveBinary("bgmVolume", bgmVolume);
        }
        else
            bgmVolume = BaseSave.CommonLoadBinary<float>("bgmVolume");

        if (!BaseSave.CommonFileExist("effVolume"))
        {
            effVolume = 0.125f;
            BaseSave.CommonSaveBinary("effVolume", effVolume);
        }
        else
            effVolume = BaseSave.CommonLoadBinary<float>("effVolume");

        if (!BaseSave.CommonFileExist("voiceVolume"))
        {
            voiceVolume = 1f;
            BaseSave.CommonSaveBinary("voiceVolume", voiceVolume);
        }
        else
            voiceVolume = BaseSave.CommonLoadBinary<float>("voiceVolume");

        // Only the first instance persists. A duplicate is destroyed, but Destroy takes effect at
        // the end of the frame, so the rest of this Awake still runs on it.
        if (FindObjectsOfType<SoundSystem>().Length == 1)
            DontDestroyOnLoad(gameObject);
        else
            Destroy(gameObject);

        // Children 0, 1 and 2 must each carry an AudioSource, in that order.
        sound = new AudioSource[3];
        sound[0] = transform.GetChild(0).GetComponent<AudioSource>();
        sound[1] = transform.GetChild(1).GetComponent<AudioSource>();
        sound[2] = transform.GetChild(2).GetComponent<AudioSource>();

        sound[0].volume = bgmVolume;
        sound[1].volume = effVolume;
        sound[2].volume = voiceVolume;

        soundOn = true;
    }

    public void CopySound()
    {
        bgmSound = Singleton<DataManager>.instence.bgmSound;
        efcSound = Singleton<DataManager>.instence.efcSound;
    }

    public void PlayUISound(string soundName)
    {
        // PlayOneShot lets UI sounds overlap on sound[1]; the key must be present in efcSound.
        if (soundName != "x")
            sound[1].PlayOneShot(efcSound[soundName], sound[1].volume);
    }

    public void PlayBGMSound(string soundName)
    {
        if (soundName != "x")
        {
          
            // An AudioSource's name is its GameObject's name, so the child is renamed to the
            // current music key, and asking again for the key already playing does not restart it.
            if (sound[0].name != soundName)
            {               
                sound[0].name = soundName;
                sound[0].clip = bgmSound[soundName];
                sound[0].Play();
            }
        }
    }

    public void PlayVoiceSound(string soundName)
    {
        // Uses PlayOneShot, so this overlaps whatever voice is already playing, unlike VoiceSound.
        if (soundName != "x")
            sound[2].PlayOneShot(inGamevoiceSound.voiceDic[soundName], sound[2].volume);
    }

    public void VoiceSound(string soundName)
    {
        if (soundName != "x")
        {
            // The current voice stops even when the new key is absent, so an unknown key just
            // silences the voice source.
            sound[2].Stop();
            if (voiceSound.voiceDic.ContainsKey(soundName))
            {
                sound[2].clip = voiceSound.voiceDic[soundName];
                sound[2].Play();
            }       
        }
    }

    public void StopVoice()
    {
        sound[2].Stop();
    }

    public void PlayEffectSound(string soundName, Transform t)
    {
        if (soundName != "x") {
            CreateAudioClip(efcSound[soundName], t.position, t);
        }
    }

    public void PlayEffectSound(string soundName, Vector3 pt)
    {
        if (soundName != "x")
        {
            CreateAudioClip(efcSound[soundName], pt);
        }
    }

    /// <summary>
    /// Each effect takes a free pooled player, places it at pt with z forced to asd, and keeps it
    /// active for clip.length seconds.
    /// </summary>
    void CreateAudioClip(AudioClip clip, Vector3 pt, Transform t)
    {
        pt.z = asd;

        AudioPlay audio_part = soundPool.Pop_Audio();
        audio_part.transform.position = pt;
        audio_part.SetObjOff(sound[1], clip, clip.length,soundOn);
    }

    void CreateAudioClip(AudioClip clip, Vector3 pt)
    {
      
        pt.z = asd;

        AudioPlay audio_part = soundPool.Pop_Audio();
        audio_part.transform.position = pt;
        audio_part.SetObjOff(sound[1], clip, clip.length, soundOn);
    }

    /// <summary>
    /// The returned source belongs to the pool; it is deactivated after the clip length and may
    /// later be handed to another sound.
    /// </summary>
    public AudioSource GetCreateAudioClip(string soundName, Vector3 pt, Transform t)
    {
        pt.z = asd;

        AudioPlay audio_part = soundPool.Pop_Audio();
        audio_part.transform.position = pt;
        audio_part.SetObjOff(sound[1], efcSound[soundName], efcSound[soundName].length, soundOn);
        return audio_part.Audio();
    }

    /// <summary>
    /// Stores the flag only; source volumes are changed by the float overload.
    /// </summary>
    public void SetVolume(bool _on)
    {
        on = _on;
    }
    /// <summary>
    /// Volumes apply to the three sources at once but reach disk only through SaveVolume; pooled
    /// effects already playing keep the volume they copied.
    /// </summary>
    public void SetVolume(float b, float e, float v)
    {
        bgmVolume = b;
        effVolume = e;
        voiceVolume = v;

        sound[0].volume = bgmVolume;
        sound[1].volume = effVolume;
        sound[2].volume = voiceVolume;
    }

    public void SaveVolume()
    {
        BaseSave.CommonSaveBinary("bgmVolume", bgmVolume);
        BaseSave.CommonSaveBinary("effVolume", effVolume);
        BaseSave.CommonSaveBinary("voiceVolume", voiceVolume);
    }
}
