/*
 * Binds home menu options to list rows. The adapter only passes its data and row layout to the
 * base class. The view holder finds its image and title views once, then picks an icon for each
 * option.
 */
using System.Collections.Generic;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
	public class LandingMenuAdapter : BaseRecyclerAdapter<LandingMenuItemViewHolder, ApplicationOption>
	{
        public LandingMenuAdapter (List<ApplicationOption> dataSource, int itemLayoutResId) : 
			base(dataSource, itemLayoutResId) 
		{
		}
	}

	public class LandingMenuItemViewHolder : BaseViewHolder<ApplicationOption>
	{
		private readonly ImageView _ivImage;
		private readonly TextView _tvTitle;

		public LandingMenuItemViewHolder(global::Android.Views.View view) : base (view) 
		{
			_ivImage = view.FindViewById<ImageView>(Resource.Id.ivImage);
			_tvTitle = view.FindViewById<TextView>(Resource.Id.tvTitle);
		}

		public override void LoadData(ApplicationOption data)
		{
			// The icon is chosen by OptionId, cast from the AppConstants.HomeMenu values.
			switch(data.OptionId)
			{
				case (int)AppConstants.HomeMenu.AppraisalVehicle:
					_ivImage.SetImageResource(Resource.Drawable.icon_appraisal);
					break;

				case (int)AppConstants.HomeMenu.ConductRoadTest:
					_ivImage.SetImageResource(Resource.Drawable.icon_road_test);

					break;

				case (int)AppConstants.HomeMenu.VehicleCheckIn:
					_ivImage.SetImageResource(Resource.Drawable.icon_vehicle_check_in);

					break;

				case (int)AppConstants.HomeMenu.ScrapVehicle:
					_ivImage.SetImageResource(Resource.Drawable.icon_scrap_vehicle);

					break;

				case (int)AppConstants.HomeMenu.ReportInformation:
					_ivImage.SetImageResource(Resource.Drawable.icon_report_information);

					break;

				default:
					// An unrecognized option gets a light gray background instead of an icon.
					_ivImage.SetBackgroundColor(global::Android.Graphics.Color.LightGray);
					break;
			}
			// The title is set for every option, known or not.
			_tvTitle.Text = data.Description;
		}
	}
}
