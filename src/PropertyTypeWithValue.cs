/*
 * Property id, name and integer value, ordered by id for sorted merging.
 */
using System;

public class PropertyTypeWithValue : IComparable<PropertyTypeWithValue>
{
    public int id;
    public string name;
    public int value;

    #region IComparable
    /// <summary>
    /// Compares only id, so equal ids match whatever their values.
    /// </summary>
    int IComparable<PropertyTypeWithValue>.CompareTo(PropertyTypeWithValue other)
    {
        return this.id.CompareTo(other.id);
    }
    #endregion

    public static PropertyTypeWithValue[] ZeroArry()
    {
        return new PropertyTypeWithValue[] { };
    }
}
