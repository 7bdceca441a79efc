/// <summary>
/// Describe : 玩家等級UI
/// </summary>
public class Global_Currency_LV : Global_Currency_Level
{
    protected override string TextName { get { return "Lv_Text"; } }

    /// <summary>
    /// This is read every frame by the base Update, and the label changes only on a new lv.
    /// </summary>
    protected override int Level { get { return m_playerModule.lv; } }
}
