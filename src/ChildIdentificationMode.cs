/// <summary>
/// Chooses whether child objects are identified by their order or by their name.
/// </summary>
public enum ChildIdentificationMode
{
	IDENTIFY_BY_ORDER,
	IDENTIFY_BY_NAME
}
