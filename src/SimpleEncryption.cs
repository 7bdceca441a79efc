using System.Collections.Generic;

/// <summary>
/// A key/value store for the values a running battle (or screen) must keep from memory editing
/// (BattleCenter's *_AES values). Here it keeps the values as they are, like the anti-cheat
/// obscured types. Add keeps the latest value of a key (LibraryType sets its values again and again).
/// </summary>
public class SimpleEncryption<TKey, TValue> : Dictionary<TKey, TValue>
{
    public new void Add(TKey iKey, TValue iValue)
    {
        this[iKey] = iValue;
    }
}
