/// <summary>
/// The four parts of a battle path, by the names of their objects under Path_n (as the co-battle's
/// "Path_1/Part_1"): the start, then one per wave (the path array is indexed by wave number).
/// </summary>
public enum MapPathPoint
{
    Part_0 = 0,
    Part_1 = 1,
    Part_2 = 2,
    Part_3 = 3,
}
