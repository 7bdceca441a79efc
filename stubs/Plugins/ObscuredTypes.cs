// Stand-in of the Anti-Cheat Toolkit plug-in (namespace CodeStage.AntiCheat.ObscuredTypes): each
// obscured type keeps its value as it is and converts to and from its plain type, so the plain
// type's operators apply. (The game's files name the namespace with `using` only.)
namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// The plug-in's ObscuredInt keeps its value encrypted under a key and can report a change made
	/// to it in memory. Here m_Value sits in memory as it is, and every obscured type in this file
	/// does the same.
	/// </summary>
	public struct ObscuredInt
	{
		readonly int m_Value;
		ObscuredInt(int iValue) { m_Value = iValue; }
		public static implicit operator ObscuredInt(int iValue) { return new ObscuredInt(iValue); }
		public static implicit operator int(ObscuredInt iValue) { return iValue.m_Value; }
		public static ObscuredInt operator ++(ObscuredInt iValue) { return iValue.m_Value + 1; }
		public static ObscuredInt operator --(ObscuredInt iValue) { return iValue.m_Value - 1; }
		public override string ToString() { return m_Value.ToString(); }
	}

	public struct ObscuredLong
	{
		readonly long m_Value;
		ObscuredLong(long iValue) { m_Value = iValue; }
		public static implicit operator ObscuredLong(long iValue) { return new ObscuredLong(iValue); }
		public static implicit operator long(ObscuredLong iValue) { return iValue.m_Value; }
		public static ObscuredLong operator ++(ObscuredLong iValue) { return iValue.m_Value + 1; }
		public static ObscuredLong operator --(ObscuredLong iValue) { return iValue.m_Value - 1; }
		public override string ToString() { return m_Value.ToString(); }
	}

	public struct ObscuredFloat
	{
		readonly float m_Value;
		ObscuredFloat(float iValue) { m_Value = iValue; }
		public static implicit operator ObscuredFloat(float iValue) { return new ObscuredFloat(iValue); }
		public static implicit operator float(ObscuredFloat iValue) { return iValue.m_Value; }
		public override string ToString() { return m_Value.ToString(); }
	}

	public struct ObscuredDouble
	{
		readonly double m_Value;
		ObscuredDouble(double iValue) { m_Value = iValue; }
		public static implicit operator ObscuredDouble(double iValue) { return new ObscuredDouble(iValue); }
		public static implicit operator double(ObscuredDouble iValue) { return iValue.m_Value; }
		public override string ToString() { return m_Value.ToString(); }
	}

	public struct ObscuredBool
	{
		readonly bool m_Value;
		ObscuredBool(bool iValue) { m_Value = iValue; }
		public static implicit operator ObscuredBool(bool iValue) { return new ObscuredBool(iValue); }
		public static implicit operator bool(ObscuredBool iValue) { return iValue.m_Value; }
		public override string ToString() { return m_Value.ToString(); }
	}

	public sealed class ObscuredString
	{
		readonly string m_Value;
		ObscuredString(string iValue) { m_Value = iValue; }
		public static implicit operator ObscuredString(string iValue) { return iValue == null ? null : new ObscuredString(iValue); }
		public static implicit operator string(ObscuredString iValue) { return iValue == null ? null : iValue.m_Value; }
		public override string ToString() { return m_Value; }
	}
}
