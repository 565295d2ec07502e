// Stand-in for Mono.Android's Android.Preferences.PreferenceManager.
namespace Android.Preferences
{
	public static class PreferenceManager
	{
		/// <summary>The default preferences file is "<package>_preferences", as on Android.</summary>
		public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
		{
			return context.GetSharedPreferences(context.PackageName + "_preferences", Android.Content.FileCreationMode.Private);
		}
	}
}
