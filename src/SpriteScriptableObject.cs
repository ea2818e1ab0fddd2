/*
 * A Unity asset, created from the editor's Create menu, holding a sprite list.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

[Serializable]
[CreateAssetMenu()]
public class SpriteScriptableObject : ScriptableObject
{
    public List<Sprite> sprites;
}
