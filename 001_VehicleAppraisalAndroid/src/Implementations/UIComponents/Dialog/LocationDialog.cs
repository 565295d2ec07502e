/*
 * Lets the user tick locations in a list that includes an "all" entry, which ticks or clears every
 * row. On OK it writes the ticked state back to Locations and a summary string to LocationContent.
 * Callers must set Locations before the dialog view is built, because InitializeDialog hands that
 * list to the adapter. OnStart rebuilds the adapter rows and subscribes to item clicks, and OnStop
 * unsubscribes, so repeated starts do not stack handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Extensions;
using VehicleAppraisal.Android.Screens;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android.Implementations.UIComponents.Dialog
{
    public class LocationDialog : BaseDialog
    {
        /// <summary>
        /// Read by InitializeDialog and OnStart, and replaced by the adapter's list when OK is
        /// pressed.
        /// </summary>
        public List<Location> Locations = null;
        /// <summary>
        /// After OK this is empty when nothing is ticked, the one location's dropdown title when
        /// one is ticked, and otherwise "N locations".
        /// </summary>
        public string LocationContent = null;

        private AndroidTextViewHeavy _tvTitle;
        private AndroidRecyclerView _rvOption;
        private OptionLocationAdapter _adapter;

        public LocationDialog(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        public LocationDialog(Context context) : base(context)
        {
        }

        public LocationDialog(Context context, int theme) : base(context, theme)
        {
        }

        protected override int DialogLayoutResId => Resource.Layout.guiclaim_dialog_location;

        protected override void InitializeDialog(View dialogView)
        {
            _btnPositive = dialogView.FindViewById<Button>(Resource.Id.btn_ok);
            _btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.iv_close);
            _btnPositive.Text = StringResources.ButtonOk;
            _tvTitle = dialogView.FindViewById<AndroidTextViewHeavy>(Resource.Id.tv_title);

            // The adapter is built with whatever Locations holds at this point, which may still be
            // null.
            _adapter = new OptionLocationAdapter(this.Locations, Resource.Layout.guiclaim_item_category_option);
            _rvOption = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rv_option);
            _rvOption.LayoutType = RecyclerViewType.ListVertical;
            _rvOption.SetAdapter(_adapter);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _adapter.ItemClicked += LocationItemClicked;

            // A null or empty Locations leaves the adapter's rows as InitializeDialog set them.
            if ((this.Locations != null) && (this.Locations.Count > 0))
            {
                // Finds the entry whose name equals the localized all-category label.
                var locationAll = this.Locations.FirstOrDefault(l => l.LocationName.Equals(StringResources.LabelAllCategory));
                if(locationAll != null && locationAll.IsIncluded)
                    this.Locations = this.Locations.Where(l => l.IsIncluded = true).ToList();

                // The adapter gets copies of the Location objects, so ticks reach Locations only
                // when OK hands the copies back; closing with X leaves Locations as they were.
                _adapter.DataSource = this.Locations.Select(l => new Location { LocationId = l.LocationId, DMSLocationId = l.DMSLocationId, LocationName = l.LocationName, Status = l.Status, CompanyId = l.CompanyId, IsIncluded = l.IsIncluded }).ToList();
                _adapter.NotifyDataSetChanged();
            }
        }
        protected override void OnStop()
        {
            base.OnStop();
            _adapter.ItemClicked -= LocationItemClicked;
        }
        private void LocationItemClicked(object sender, ItemClickEventArgs<Location> e)
        {
            // Only a tap on the check button toggles a row; other taps on the row do nothing here.
            var view = sender as View;
            var id = view.Id;
            if (id == Resource.Id.ImageButton_Check)
            {
                e.Data.IsIncluded = !e.Data.IsIncluded;
                // Toggling the "all" entry copies its new state to every row, including itself,
                // and then refreshes the whole list.
                if (e.Data.LocationName.Equals(StringResources.LabelAllCategory))
                {
                    foreach (var x in _adapter.DataSource)
                    {
                        x.IsIncluded = e.Data.IsIncluded;
                    }
                    _adapter.NotifyDataSetChanged();
                }

                // Redraws the tapped row, and does so even after a full refresh.
                _adapter.NotifyItemChanged(e.Position);
            }

        }

        protected override void DialogButtonClick(object sender, EventArgs e)
        {
            var view = sender as View;
            if (_btnPositive?.Id == view.Id && _positiveButtonListener != null)
            {
                // Locations is replaced by the adapter's list before the ticked rows are counted.
                Locations = _adapter.DataSource;
                var locations = _adapter.DataSource.Where(l => l.IsIncluded).ToList();
                if (locations == null || locations.Count == 0)
                {
                    LocationContent = string.Empty;
                }
                else
                {
                    // For example, one ticked location gives its GetDropDownTitle() and three give
                    // "3 locations". A ticked "all" entry is counted like any other row.
                    LocationContent = locations.Count < 2 ? locations[0].GetDropDownTitle()
                        : string.Format("{0} locations", locations.Count);
                }

                // The base handler runs on both branches. Only an OK click that has a listener
                // updates Locations and LocationContent first.
                base.DialogButtonClick(sender, e);
            }else
                base.DialogButtonClick(sender, e);
        }
    }
}
