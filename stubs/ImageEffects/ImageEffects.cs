// Stand-ins for two asset-store image-effect packs (nothing is drawn headless): the sprite grey
// filter `_2dxFX_GrayScale`, and the camera filters `CameraFilter` / `CameraFilterPack_*` with the
// members the game calls. A filter's strength fades toward on or off at one unit a second; a
// filter faded out turns itself off.
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour
{
}

public class CameraFilter : MonoBehaviour
{
    /// <summary>The filter's strength, 0..1.</summary>
    public float fade;
    float target;

    public void FadeEffect(bool on)
    {
        target = on ? 1f : 0f;
        if (on) enabled = true;
    }

    protected virtual void Update()
    {
        fade = Mathf.MoveTowards(fade, target, Time.deltaTime);
        if (fade == 0f && target == 0f) enabled = false;
    }
}

public class CameraFilterPack_3D_Snow : CameraFilter { }

public class CameraFilterPack_Atmosphere_Rain_Pro_3D : CameraFilter { }

public class CameraFilterPack_Blizzard : CameraFilter
{
    public void SetOn(bool on) => FadeEffect(on);
}

public class CameraFilterPack_Colors_Adjust_PreFilters : MonoBehaviour
{
    /// <summary>How strongly the colour filter shows, set by the game each frame.</summary>
    public float FadeFX;
}
