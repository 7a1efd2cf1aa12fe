// Stand-in for the GameAnalytics Unity SDK: an analytics service that is not reachable, so events are dropped.
namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Start }

	public enum GAResourceFlowType { Source, Sink }

	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName) { }
		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) { }
		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02) { }
		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature) { }
	}
}
