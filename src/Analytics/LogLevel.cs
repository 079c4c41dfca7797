/*
 * Four log levels, ordered from None through CriticalOnly and Debug to All.
 */
namespace Analytics
{
	public enum LogLevel
	{
		None,
		CriticalOnly,
		Debug,
		All
	}
}
