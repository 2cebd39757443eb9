// Stand-in for the analytics (KPI) SDK: there is nowhere to send to, so the values are dropped.

public class KPIManager
{
	public static void setCohortVariable(int index, string value)
	{
	}

	public static void setUserId(long userId)
	{
	}

	public static void setUserLevel(int level)
	{
	}

	public static void trackEvent(string eventType, string extraData1, string extraData2, string extraData3)
	{
	}
}
