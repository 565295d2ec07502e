/*
 * Shows the appraisal vehicle's warranty list on a pager page and edits entries through a dialog.
 * LoadVehicleWarranty copies AppraisalInstance.Instance.Vehicle.VehicleWarranties into the
 * adapter. Tapping a row or the add icon puts one record in
 * AppraisalInstance.Instance.VehicleWarrantyInformation and opens the warranty dialog. When that
 * dialog reports a click, OnClick merges the shared record back into the vehicle's list and
 * reloads it. The load depends on the adapter and empty label that BindControls creates.
 */
using System;
using Android.Widget;
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using System.Linq;

namespace VehicleAppraisal.Android
{
	public class WarrantyPageFragment : BasePagerFragment, IScreen
    {
		AndroidTextView _lblEmpty;
		Button _btnNext;
		AndroidRecyclerView _rvWarrantyList;

		WarrantyAdapter _adapter;
		ImageView _ivAddItem;

		public VehicleIdentificationShareBusiness VehicleSB
		{
			get;
			private set;
		}

		protected override int FragmentLayoutResId
		{
			get { return Resource.Layout.inspections_warranties_layout; }
		}

		AppDialogFragment _dialogFragment;
		global::Android.Support.V4.View.ViewPager _pager;

		protected override void BindControls(View rootView)
		{
			// The pager is looked up on the hosting activity, not on this page's view;
			// BtnNextClick uses it to change pages.
			_pager = Activity.FindViewById<global::Android.Support.V4.View.ViewPager>(Resource.Id.viewpager);
			rootView.FindViewById<AndroidTextView>(Resource.Id.lblWarrantyCode).Text = StringResources.LableWarrantyCode;
            rootView.FindViewById<AndroidTextView>(Resource.Id.lblExpiryKm).Text = StringResources.LableExpiryKm;

            // The adapter starts with an empty list, which LoadVehicleWarranty fills.
            _adapter = new WarrantyAdapter(new System.Collections.Generic.List<VehicleWarrantyInformation>(), Resource.Layout.warranty_item_layout);

			_rvWarrantyList = rootView.FindViewById<AndroidRecyclerView>(Resource.Id.rvWarrantyList);
			_rvWarrantyList.LayoutType = RecyclerViewType.ListVertical;
			_rvWarrantyList.SetAdapter(_adapter);

			_lblEmpty = rootView.FindViewById<AndroidTextView>(Resource.Id.lblEmpty);
			_lblEmpty.Text = StringResources.LableEmptyWarranty;
			// The label stays hidden until LoadVehicleWarranty finds no warranties.
			_lblEmpty.Visibility = global::Android.Views.ViewStates.Gone;

			_ivAddItem = rootView.FindViewById<ImageView>(Resource.Id.ivAddItem);

			_btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);
			_btnNext.Text = StringResources.ButtonNext;
		}

		protected override async void InitializeFragment()
		{
            base.InitializeFragment();
			VehicleSB = new VehicleIdentificationShareBusiness(this);

            // A salesperson who has taken part in this appraisal is written in as its salesperson,
            // replacing any earlier name and phone.
            if(AppInstance.CurrentUser.IsSalesperson && AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username))
            {
                AppraisalInstance.Instance.Salesperson = AppInstance.CurrentUser.Username;
                AppraisalInstance.Instance.SalespersonName = AppInstance.CurrentUser.FullName;
                AppraisalInstance.Instance.SalespersonPhone = AppInstance.CurrentUser.PhoneNumber;
            }
            LoadVehicleWarranty();
        }

        public override void OnResume()
		{
			base.OnResume();
			// Handlers are attached here and removed in OnPause, so each resume adds exactly one
			// subscription and a click never fires a handler twice.
			_btnNext.Click += BtnNextClick;
			_adapter.ItemClicked += WarrantyItemClicked;
			_ivAddItem.Click += AddItem_Click;
		}

		private void AddItem_Click(object sender, EventArgs e)
		{
			// The new NewId is one more than that of the last list entry, or 1 when the list is
			// null or empty; for example, a last NewId of 4 gives 5.
			var newId = 1;
			if (AppraisalInstance.Instance.Vehicle.VehicleWarranties!=null && AppraisalInstance.Instance.Vehicle.VehicleWarranties.Count > 0) {
				var model = AppraisalInstance.Instance.Vehicle.VehicleWarranties[AppraisalInstance.Instance.Vehicle.VehicleWarranties.Count - 1];
				newId = model.NewId + 1;
			}
			// Adding reuses the row-click path with a blank record flagged IsAdd.
			WarrantyItemClicked(sender, new ItemClickEventArgs<VehicleWarrantyInformation>() {Data = new VehicleWarrantyInformation(){NewId = newId,IsAdd=true } });
        }

		void WarrantyItemClicked(object sender, ItemClickEventArgs<VehicleWarrantyInformation> e)
		{
			// The dialog reads the record to edit from the shared appraisal instance rather than
			// from arguments.
			AppraisalInstance.Instance.VehicleWarrantyInformation = e.Data;
            // A new dialog is created only when CheckVisibleDiaglog returns false for this tag, so
            // repeated taps do not stack dialogs.
            if(!this.CheckVisibleDiaglog(_dialogFragment, "VehicleWarrantyDialog"))
            {
                _dialogFragment = AppDialogFragment.InitDialogFragment("VehicleWarrantyDialog", "");
                ShowDialogFragment(_dialogFragment, "VehicleWarrantyDialog");
            }
		}

		public override void OnPause()
		{
			base.OnPause();
			_btnNext.Click -= BtnNextClick;
			_adapter.ItemClicked -= WarrantyItemClicked;
			_ivAddItem.Click -= AddItem_Click;
		}

		async void BtnNextClick(object sender, EventArgs e)
		{
			if (_pager != null && _pager.ChildCount > 0)
			{
				// Moves to page index 3, the fourth page, only when the pager has child views.
				_pager.SetCurrentItem(3, true);
            }
		}

        public override void PageSelected()
        {
			// Reloading on selection shows changes made while this page was off screen.
			LoadVehicleWarranty();
        }

        void LoadVehicleWarranty()
		{
			// The empty label is shown when the vehicle is null, or its warranty list is null or
			// empty.
			if (AppraisalInstance.Instance.Vehicle != null && AppraisalInstance.Instance.Vehicle.VehicleWarranties != null
												&& AppraisalInstance.Instance.Vehicle.VehicleWarranties.Count > 0)
			{
				// Clearing before AddRange keeps repeated loads from duplicating rows in the
				// adapter's own list.
				_adapter.DataSource.Clear();
				_adapter.DataSource.AddRange(AppraisalInstance.Instance.Vehicle.VehicleWarranties);
				_adapter.NotifyDataSetChanged();
				
				_lblEmpty.Visibility = global::Android.Views.ViewStates.Gone;
			}
			else
			{
				_adapter.DataSource.Clear();
				_adapter.NotifyDataSetChanged();
		
				_lblEmpty.Visibility = global::Android.Views.ViewStates.Visible;
			}

		}

		protected override async void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
		{
			DismissProgressDialog();
			base.OnResponseSuccess(sender, e);
			// Only the warranty service reply is handled here; stored VehicleWarranty rows are
			// replaced only when the reply has at least one entry, so an empty reply keeps the old
			// rows.
			if (e.Tag == "ServiceVehicleWarrantyTag")
			{
				var vehicleWarrantyResponse = e.ResponseObject as VehicleWarrantyResponseObject;
				if (vehicleWarrantyResponse?.WarrantyList?.Count > 0)
				{
					await DatabaseStorage.DeleteAll<VehicleWarranty>();
					await DatabaseStorage.InsertAll(vehicleWarrantyResponse.WarrantyList);
				}
			}
		}

		protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
		{
			base.OnResponseFailed(sender, e);
			DismissProgressDialog();

			// Re-enables Next after a failed request.
			_btnNext.Enabled = true;
		}

		public override void OnClick(global::Android.Content.IDialogInterface dialog, int which)
		{
			base.OnClick(dialog, which);
			// Clicks from other dialogs go only to the base handler.
			if(dialog is VehicleWarrantyDialog)
			{
				VehicleWarrantyInformation vehicleWarranty = AppraisalInstance.Instance.VehicleWarrantyInformation;
				// A null record means nothing to merge, so the list is just reloaded.
				if (vehicleWarranty == null)
				{
					LoadVehicleWarranty();
					return;
				}
				// Records with a positive Id are matched by Id; the rest are matched by NewId.
				if (vehicleWarranty.Id > 0)
				{
					var currentWarranty = AppraisalInstance.Instance.Vehicle.VehicleWarranties.Find(f => f.Id == vehicleWarranty.Id);
					if (currentWarranty != null)
					{
						currentWarranty = vehicleWarranty;
					}

				}
                else
				{
					// A null list is created holding just this record.
					if (AppraisalInstance.Instance.Vehicle.VehicleWarranties == null) {
						AppraisalInstance.Instance.Vehicle.VehicleWarranties = new System.Collections.Generic.List<VehicleWarrantyInformation>();

						AppraisalInstance.Instance.Vehicle.VehicleWarranties.Add(vehicleWarranty);
					} else {
						var currentWarranty = AppraisalInstance.Instance.Vehicle.VehicleWarranties.FirstOrDefault(f => f.NewId == vehicleWarranty.NewId);
						if (currentWarranty != null)
						{
							currentWarranty = vehicleWarranty;
						}
						else
						{
							// A record whose NewId is not yet in the list is appended.
							AppraisalInstance.Instance.Vehicle.VehicleWarranties.Add(vehicleWarranty);
						}

					}


				}
				// Reloads so the merged list is shown.
				LoadVehicleWarranty();
			}
		}
	}
}
