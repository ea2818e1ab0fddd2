/*
 * Runs one pooled sound at a time. SetObjOff copies playback settings from a template source,
 * activates the object and plays the clip. Update then counts elapsed time and deactivates the
 * object once offTime has passed, which puts it back in SoundPool's free set.
 */
using UnityEngine;

public class AudioPlay : MonoBehaviour
{
    AudioSource audioSource;
    float delay = 0f;
    float offTime;
    private void Awake()
    {       
        audioSource = GetComponent<AudioSource>();
    }

    
    void Update()
    {
        delay += Time.deltaTime;
        // The comparison is strict, so a 1.2-second clip stays active until the first frame whose
        // accumulated time exceeds 1.2.
        if (delay > offTime)
        {
            delay = 0f;
            gameObject.SetActive(false);
        }
    }

    public AudioSource Audio()
    {
        return audioSource;
    }

    public void SetObjOff(AudioSource audio, AudioClip clip, float _offTime, bool soundOn = true)
    {
        audioSource.clip = clip;

        // With soundOn false only the clip is assigned; the object is not activated, so Pop_Audio
        // can hand it out again at once.
        if (soundOn)
        {
            audioSource.volume = audio.volume;
            audioSource.dopplerLevel = audio.dopplerLevel;
            audioSource.spread = audio.spread;
            audioSource.spatialBlend = audio.spatialBlend;
            audioSource.minDistance = audio.minDistance;
            audioSource.maxDistance = audio.maxDistance;
            audioSource.rolloffMode = audio.rolloffMode;
        
            offTime = _offTime;
            delay = 0.0f;
            gameObject.SetActive(true);
            audioSource.PlayOneShot(clip);
        }

    }
}
