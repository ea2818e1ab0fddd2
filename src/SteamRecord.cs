using UnityEngine;
using UnityEngine.UI;

public class SteamRecord : baseui
{
    protected override void Start()
    {
        base.Start();
    }

    public void SetInfo(SteamUsers steamUsers)
    {
        // GetSteamImageAsTexture2D returns null when the avatar is not available; the record then
        // keeps its image. The pivot is the sprite's centre.
        if (steamUsers.texture2D != null)
            images[0].sprite = Sprite.Create(steamUsers.texture2D, new Rect(0f, 0f, steamUsers.texture2D.width, steamUsers.texture2D.height), new Vector2(0.5f, 0.5f));
        texts[0].text = steamUsers.name;
        // Uses thousands separators from the current culture, e.g. 1234567 becomes "1,234,567".
        texts[1].text = string.Format("{0:n0}", steamUsers.score);
        texts[2].text = steamUsers.rank.ToString();
    }
}
