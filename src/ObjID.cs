/// <summary>
/// 劇情(JSONTake)用到的資源: ID is the key the loaded object is cached under, Asset its asset ID.
/// </summary>
public class ObjID
{
	public string ID;
	public string Asset;
}
