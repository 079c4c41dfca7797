/// <summary>
/// Payment mode: Test, Real or None.
/// </summary>
public enum PayType
{
	Test,
	Real,
	None
}
