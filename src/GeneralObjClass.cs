/*
 * Holds generated roles, items, equipment and gemstones in separate lists, and reports how many
 * objects they hold together.
 */
using System.Collections.Generic;

public class GeneralObjClass
{
    public List<RoleMain> roleList = new List<RoleMain>(10);
    public List<Item> itemList = new List<Item>(10);
    public List<Equip> equipList = new List<Equip>(10);
    public List<Gemstone> gemList = new List<Gemstone>(10);

    /// <summary>
    /// Counts list entries, not item amounts, so an item with a large amount still adds one.
    /// </summary>
    public int GetAmount_AllObj()
    {
        return this.roleList.Count + 
            this.itemList.Count + 
            this.equipList.Count + 
            this.gemList.Count;
    }
}
