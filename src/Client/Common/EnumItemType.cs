namespace Client.Common
{
    /// <summary>
    /// The tools; their values are the item ids of the data table.
    /// </summary>
    public enum EnumItemType
    {
        ItemInvalid = 0,
        ItemChangeColor = 101,
        ItemClear = 102,
        ItemSwitchPosition = 103,
        ItemReSpawn = 104,
    }
}
