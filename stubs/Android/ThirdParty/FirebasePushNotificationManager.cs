// Stand-in for the Android part of the Plugin.FirebasePushNotification package, which no registry
// serves here (the cross-platform part is stubs/FirebasePushNotification). No push service reaches
// this machine, so no intent carries a notification: ProcessIntent only notes the activity a tapped
// notification would open.
using System;

using Android.App;
using Android.Content;

namespace Plugin.FirebasePushNotification
{
	public static class FirebasePushNotificationManager
	{
		/// <summary>The activity a tapped notification opens.</summary>
		public static Type DefaultNotificationActivityType { get; set; }

		public static void ProcessIntent(Activity activity, Intent intent, bool enableDelayedResponse = true)
		{
			DefaultNotificationActivityType = activity.GetType();
		}
	}
}
