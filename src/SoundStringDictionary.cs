using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Voice clips by name (VoiceAssetScriptableObject.voiceDic); SoundSystem reads it with ContainsKey
/// and the indexer.
/// </summary>
[System.Serializable]
public class SoundStringDictionary : Dictionary<string, AudioClip>
{
}
