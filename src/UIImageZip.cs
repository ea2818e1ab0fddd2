/*
 * Singleton holding sprite lists for hero and NPC illustrations, weapon and armor items, unit
 * icons, unit sprites and quest images; each list starts empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIImageZip : Singleton<UIImageZip>
{
    public List<Sprite> hero_IllustZip = new List<Sprite>();

    public List<Sprite> npc_IllustZip = new List<Sprite>();

    public List<Sprite> itemWeapon = new List<Sprite>();

    public List<Sprite> itemArmor = new List<Sprite>();

    public List<Sprite> unitIconZip = new List<Sprite>();

    public List<Sprite> unitZip = new List<Sprite>();

    public List<Sprite> questImage = new List<Sprite>();
}
