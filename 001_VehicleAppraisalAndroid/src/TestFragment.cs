/*
 * Fragment that shows the empty-state task layout and binds no controls from it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace VehicleAppraisal.Android
{
	public class TestFragment : BaseFragment
	{
		protected override int FragmentLayoutResId { get { return Resource.Layout.task_empty_state; } }

		protected override void BindControls(View rootView)
		{
		}
	}
}
