/*
 * Stores a sound key and plays it as a UI effect through SoundSystem when SoundOn is called.
 */
using UnityEngine;

public class AniFrameSound : MonoBehaviour
{
    private string soundName;

    public void SetAniSound(string aniName)
    {
        soundName = aniName;
    }

    public void SoundOn()
    {
        SingletonObj<SoundSystem>.instence.PlayUISound(soundName);
    }
}
