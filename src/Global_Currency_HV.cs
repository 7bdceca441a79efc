/// <summary>
/// Describe : VIP(榮譽)等級UI
/// </summary>
public class Global_Currency_HV : Global_Currency_Level
{
    protected override string TextName { get { return "Hv_Text"; } }

    /// <summary>
    /// The shown value is the player module's vip field, redrawn whenever it changes.
    /// </summary>
    protected override int Level { get { return m_playerModule.vip; } }
}
