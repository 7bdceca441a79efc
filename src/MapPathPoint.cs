/// <summary>
/// The four parts of a battle path, by the names of their objects under Path_n: the start, then
/// one per wave (the path array is indexed by wave number).
/// </summary>
public enum MapPathPoint
{
    Start = 0,
    Wave1 = 1,
    Wave2 = 2,
    Wave3 = 3,
}
