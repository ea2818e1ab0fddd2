/*
 * A world popup that closes itself when its World toggle is switched off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class WorldPopup : baseui
{
	protected override void Start()
	{
		base.Start();

	}

    protected override void ToggleFuntion(string togglename, string tagname, bool ison)
    {
        // All other toggles are ignored.
        if(togglename == "World"  && ison == false)
        {
            SetClosePopUp(0);
        }
    }
}
