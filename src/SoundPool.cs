/*
 * Keeps a list of reusable AudioPlay objects. Start instantiates 150 inactive copies of obj_audio
 * under this transform, Pop_Audio hands out the first inactive one, and an object rejoins the free
 * set simply by being deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundPool : MonoBehaviour
{
    List<AudioPlay> audio_case;
    public AudioPlay obj_audio;

    private void Awake()
    {
        audio_case = new List<AudioPlay>();
    }

    void Start()
    {
        Audio_Create();
    }

    public void Audio_Create()
    {
        for (int i = 0; i < 150; i++)
        {
            AudioPlay audio_part = Instantiate(obj_audio);
            Push_Audio(audio_part);
        }
    }

    public void Push_Audio(AudioPlay _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(this.transform);
        audio_case.Add(_obj);
    }

    /// <summary>
    /// Pop_Audio does not activate what it returns. If every entry is active, it creates one more,
    /// appends it and returns it, so the pool only grows.
    /// </summary>
    public AudioPlay Pop_Audio()
    {
        for(int i=0; i<audio_case.Count; i++)
        {
            if (!audio_case[i].gameObject.activeInHierarchy)
                return audio_case[i];
        }
        AudioPlay audio_part = Instantiate(obj_audio);
        Push_Audio(audio_part);
        return audio_case[audio_case.Count - 1];
    }
}
