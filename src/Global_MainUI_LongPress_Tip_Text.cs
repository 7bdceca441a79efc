using UnityEngine;

/// <summary>
/// Long-press tip that shows only a text, beside the pressed object: the item tip's layout with its
/// description alone. It closes when the press ends (the long-press component destroys it) or on a
/// click.
/// </summary>
public class Global_MainUI_LongPress_Tip_Text : Global_MainUI_LongPress_Tip_Item
{
    public void SetDataForTextOnlyTip(string iContent, GameObject iTarget)
    {
        SetText(eTipObj.Description, iContent);
        FollowIcon(iTarget);
        SetClickClose();
    }
}
