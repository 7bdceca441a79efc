/*
 * Describes one private-chat partner: the player ID, guild name, last speak time, a new-message
 * flag and an icon.
 */
using com.teldatia.game.protobuf;

public class ChatMember
{
    public int m_playerID;
    public string m_guildName;
    public long m_speakTime;
    private IconClass m_playerIcon;

    public bool m_bHasNewMessage { get; set; }

    public IconClass playerIcon
    {
        get
        {
            // Reading the icon rewrites a non-positive roleMainID on the stored object to a fixed
            // fallback, so the change persists; a null icon is returned unchanged.
            if (m_playerIcon != null && m_playerIcon.roleMainID <= 0)
            {
                m_playerIcon.roleMainID = 130000101;
            }
            return m_playerIcon;
        }
        set
        {
            m_playerIcon = value;
        }
    }
}
