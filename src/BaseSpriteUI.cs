/*
 * Subclass of baseui whose Start only runs the base Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseSpriteUI : baseui
{
    protected override void Start()
    {
        base.Start();
    }
}
