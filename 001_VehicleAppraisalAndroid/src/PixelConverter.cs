/*
 * Converts density-independent pixels to screen pixels using the display metrics of the given
 * context.
 */
using Android.Content;
using Android.Util;

namespace VehicleAppraisal.Android
{
	public class PixelConverter
	{
		readonly Context mContext;

		public PixelConverter(Context context)
		{
			mContext = context;
		}

		public int FromDp(int dp)
		{
			// The cast truncates; for example, 3 dp at density 1.5 gives 4.5, returned as 4.
			return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, mContext.Resources.DisplayMetrics);
		}

		public float FromDp(float dp)
		{
			return TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, mContext.Resources.DisplayMetrics);
		}
	}
}
