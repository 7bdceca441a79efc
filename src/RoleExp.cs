/// <summary>
/// 角色在目前等級內的經驗進度: ExpDividend of ExpDivisor, and their ratio (0 to 1).
/// </summary>
public class RoleExp
{
	public RoleExp(int iExpDividend, int iExpDivisor)
	{
		ExpDividend = iExpDividend;
		ExpDivisor = iExpDivisor;
	}

	public int ExpDividend { get; private set; }
	public int ExpDivisor { get; private set; }

	public float ExpPercentage
	{
		get { return ExpDivisor > 0 ? (float)ExpDividend / ExpDivisor : 1f; }
	}
}
