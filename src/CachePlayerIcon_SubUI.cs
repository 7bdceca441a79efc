/*
 * Keeps one player icon under this object, showing either the social picture or the leader role's
 * picture. The first SetPlayerIcon asks GlobalIconModule for the icon and parents it here. Later
 * calls re-initialise that same icon with the new data and type. m_iconClass always holds the
 * latest request, so an icon that arrives late can be matched against it.
 */
using System;
using UnityEngine;
using com.teldatia.game.protobuf;

/// <summary>
/// Keeps one player icon under this object, showing the player's social picture or the
/// representative role's head.
/// </summary>
public class CachePlayerIcon_SubUI : SubUIBase
{
    private IconClass m_iconClass;
    private PlayerIcon m_playerIcon;

    /// <summary>社群頭像 (沒有時為代表角色)</summary>
    public void SetSocialIcon(IconClass iIconClass)
    {
        SetPlayerIcon(iIconClass, PlayerIcon.ePlayerIconType.SOCIAL_PIC);
    }

    /// <summary>代表角色的頭像</summary>
    public void SetBehalfRole(IconClass iIconClass)
    {
        SetPlayerIcon(iIconClass, PlayerIcon.ePlayerIconType.LEADER_ROLE_PIC);
    }

    private void SetPlayerIcon(IconClass iIconClass, PlayerIcon.ePlayerIconType iePlayerIconType)
    {
        m_iconClass = iIconClass;

        if (m_playerIcon != null)
        {
            m_playerIcon.InitPlayerIcon(iIconClass, iePlayerIconType);
        }
        else
        {
            Singleton<GlobalIconModule>.Ins.GetPlayerIcon(iIconClass, iePlayerIconType, (iiIconClass, iPlayerIcon) =>
            {
                // If another request replaced this one before the icon arrived, or this holder was
                // destroyed, the icon is destroyed instead of kept. Until an icon is kept, each
                // call sends a new request.
                if (iiIconClass == m_iconClass && this)
                {
                    m_playerIcon = iPlayerIcon;
                    Utility.AddChild_OnlyMe(iPlayerIcon.gameObject, gameObject);
                }
                else Destroy(iPlayerIcon.gameObject);
            });
        }
    }
}
