/// <summary>
/// Key of SettingsModuleBase.m_classFieldReferenceCache: one table (class name) and one of its
/// fields. Two keys with the same names are equal, so the index built for a table/field pair is
/// found again by a new key object.
/// </summary>
public class KeyCheckClass
{
	public string RefToTableClassName;
	public string RefToTableClassFieldName;

	public override bool Equals(object obj)
	{
		KeyCheckClass _other = obj as KeyCheckClass;
		if (_other == null)
		{
			return false;
		}

		return RefToTableClassName == _other.RefToTableClassName && RefToTableClassFieldName == _other.RefToTableClassFieldName;
	}

	public override int GetHashCode()
	{
		return (RefToTableClassName + "." + RefToTableClassFieldName).GetHashCode();
	}
}
