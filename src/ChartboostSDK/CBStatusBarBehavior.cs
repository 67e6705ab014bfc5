/*
 * Three status bar behaviours, valued 0, 1 and 2 in declaration order.
 */
namespace ChartboostSDK {

	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect
	}
}
