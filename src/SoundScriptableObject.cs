/*
 * Two editor-creatable assets: one holds a set of audio clips, the other a voice dictionary.
 */
using UnityEngine;
[System.Serializable]
[CreateAssetMenu]
public class SoundScriptableObject : ScriptableObject
{
    public AudioClip[] audioClips;
}



[System.Serializable]
[CreateAssetMenu]
public class VoiceAssetScriptableObject : ScriptableObject
{
    public SoundStringDictionary voiceDic;
}
