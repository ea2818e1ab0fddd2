/*
 * Serializable holder for one array of item sprites; ItemManager keeps an array of these.
 */
using UnityEngine;

[System.Serializable]
public class ItemImageData 
{
    public Sprite[] itemData;
}
