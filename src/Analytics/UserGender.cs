/*
 * Gender values for a user, with None meaning unspecified.
 */
namespace Analytics
{
	public enum UserGender
	{
		None,
		Male,
		Female
	}
}
