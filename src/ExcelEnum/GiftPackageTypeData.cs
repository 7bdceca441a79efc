namespace ExcelEnum
{
    /// <summary>
    /// Two columns; name is at 1.
    /// </summary>
    public enum GiftPackageTypeData
    {
        typeID,
        name,
    }
}
