// Stand-in for the Android part of the Plugin.FirebasePushNotification package, which no registry
// serves here (the cross-platform part is stubs/FirebasePushNotification). No push service reaches
// this machine, so an intent carries a notification only when the stand-in phone puts its data in the
// extras; ProcessIntent keeps that data, as the plugin keeps a delayed response, until it is taken.
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;

namespace Plugin.FirebasePushNotification
{
	public static class FirebasePushNotificationManager
	{
		static readonly object _lock = new object();
		static IDictionary<string, object> _delayedNotificationData;

		/// <summary>The activity a tapped notification opens.</summary>
		public static Type DefaultNotificationActivityType { get; set; }

		public static void ProcessIntent(Activity activity, Intent intent, bool enableDelayedResponse = true)
		{
			DefaultNotificationActivityType = activity.GetType();

			var extras = intent?.Extras;
			if (extras == null || extras.IsEmpty)
				return;

			var data = new Dictionary<string, object>();
			foreach (var key in extras.KeySet())
			{
				var value = extras.Get(key);
				if (value != null && !data.ContainsKey(key))
					data.Add(key, value.ToString());
			}

			if (enableDelayedResponse)
				lock (_lock)
					_delayedNotificationData = data;
		}
	}
}
