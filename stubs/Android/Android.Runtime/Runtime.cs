// Stand-in for Mono.Android's Android.Runtime namespace (handle ownership, JavaCast).
using System;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
	}

	public interface IJavaObject : IDisposable
	{
	}

	public static class ResourceIdManager
	{
		/// <summary>Resource ids are the values compiled into the app's Resource class; nothing to remap.</summary>
		public static void UpdateIdValues()
		{
		}
	}

	public static class Extensions
	{
		/// <summary>Plain .NET objects need no peer lookup: a cast checks the type.</summary>
		public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
		{
			if (instance == null)
				return null;
			if (instance is TResult result)
				return result;
			throw new InvalidCastException("Unable to convert instance of type '" + instance.GetType().FullName + "' to type '" + typeof(TResult).FullName + "'.");
		}
	}
}
