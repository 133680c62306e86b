/*
 * Declares two enums: level types are numbered from 1 and status-bar behaviors from 0.
 */
namespace ChartboostSDK
{
	public enum CBLevelType
	{
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA,
		CHARACTER_LEVEL,
		OTHER_SEQUENTIAL,
		OTHER_NONSEQUENTIAL
	}
	
	public enum CBStatusBarBehavior
	{
		Ignore, RespectButtons, Respect
	}
}
