/*
 * A search dialog offers three cascading drop-downs, make, year and family, above a result list.
 * LoadData fetches makes; each level shows its first item and asks MenuShareBusiness for the next
 * level. The awaited calls for years, families and appraisals return nothing used here; the public
 * LoadYears, LoadFamilies and ShowAppraisalList methods are where those lists arrive. Picking an
 * item in a drop-down reruns the chain from that level down, and LoadFamilies ends it by searching
 * appraisals.
 */
using Android.App;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
	public class SearchAppraisalDialog : BaseDialog
	{
		private AutoCompleteSmallTextField _tfMake;
		private AutoCompleteSmallTextField _tfYear;
		private AutoCompleteSmallTextField _tfFamily;
		private AndroidRecyclerView _appraisalResultView;

		private AppraisalAdapter _adapter;
		private MenuShareBusiness _menuShareBusiness;

		protected override int DialogLayoutResId
		{
			get
			{
				return Resource.Layout.dialog_search_appraisal;
			}
		}

		public SearchAppraisalDialog(Context context, int theme) : base(context, theme)
		{
		}

		/// <summary>
		/// Finds the views and sets localized texts; _btnPositive and _btnClose are inherited
		/// fields assigned here.
		/// </summary>
		protected override void InitializeDialog(View dialogView)
		{
			_appraisalResultView = dialogView.FindViewById<AndroidRecyclerView>(Resource.Id.rvAppraisals);
			_appraisalResultView.LayoutType = RecyclerViewType.ListVertical;
			_appraisalResultView.Scrollable = false;

			// Starts empty; ShowAppraisalList refills this list in place.
			_adapter = new AppraisalAdapter(new List<AppraisalSearchResult>(), Resource.Layout.item_appraisal_search_result);
			_appraisalResultView.SetAdapter(_adapter);

			_tfMake = dialogView.FindViewById<AutoCompleteSmallTextField>(Resource.Id.tfMake);
			_tfYear = dialogView.FindViewById<AutoCompleteSmallTextField>(Resource.Id.tfYear);
			_tfFamily = dialogView.FindViewById<AutoCompleteSmallTextField>(Resource.Id.tfFamily);

			_btnPositive = dialogView.FindViewById<Button>(Resource.Id.btnSearch);
			_btnClose = dialogView.FindViewById<ImageButton>(Resource.Id.ibtnClose);

			dialogView.FindViewById<AndroidTextView>(Resource.Id.labelCustomerName).Text = StringResources.LabelCustomerName;
			dialogView.FindViewById<AndroidTextView>(Resource.Id.labelRego).Text = StringResources.LabelRego;
			_btnPositive.Text = StringResources.ButtonOk;
			dialogView.FindViewById<AndroidTextView>(Resource.Id.tvTitle).Text = StringResources.DiaLogSearchAppraisal;
			dialogView.FindViewById<AndroidTextView>(Resource.Id.labelMake).Text = StringResources.LabelMake;
			dialogView.FindViewById<AndroidTextView>(Resource.Id.labelYear).Text = StringResources.LabelYear;
			dialogView.FindViewById<AndroidTextView>(Resource.Id.labelFamily).Text = StringResources.LabelFamily;
		}

		protected override void OnStart()
		{
			base.OnStart();

			// Attached on start and detached on stop, so a stopped dialog ignores picks and
			// restarts keep one subscription.
			this._tfMake.ItemClick += OnItemClick;
			this._tfYear.ItemClick += OnItemClick;
			this._tfFamily.ItemClick += OnItemClick;
		}

		protected override void OnStop()
		{
			base.OnStop();

			this._tfMake.ItemClick -= OnItemClick;
			this._tfYear.ItemClick -= OnItemClick;
			this._tfFamily.ItemClick -= OnItemClick;
		}

		/// <summary>
		/// Async void: the caller cannot await it, and it returns at the first await.
		/// </summary>
		public async void LoadData(MenuShareBusiness menuShareBusiness)
		{
			_menuShareBusiness = menuShareBusiness;
			var makes = await _menuShareBusiness.GetMakes();
			LoadMakes(makes);
		}

		private async void LoadMakes(List<IDropDownItem> makes)
		{
			// The cast yields null for items that are not RedbookMake, and then no years are
			// requested.
			var firstValue = makes.FirstOrDefault() as RedbookMake;
			// Setting Input raises no ItemClick, so the next level is requested explicitly below.
			_tfMake.Input = firstValue?.GetDropDownTitle();
			_tfMake.SetAdapter(makes);

			if (firstValue != null)
			{
				await _menuShareBusiness.GetYearByMakeId(firstValue.MakeId);
			}
		}

		public async void LoadYears(List<IDropDownItem> years)
		{
			var firstValue = years.FirstOrDefault() as RedbookYear;
			_tfYear.Input = firstValue?.GetDropDownTitle();
			_tfYear.SetAdapter(years);

			if (firstValue != null)
			{
				// SelectedItemPosition is derived from the make text, so that text must match one
				// of the make items here.
				await _menuShareBusiness.GetFamilies(((RedbookMake)_tfMake.DataSource[_tfMake.SelectedItemPosition]).MakeId, firstValue.Year.ToString());
			}

		}

		public void LoadFamilies(List<IDropDownItem> families)
		{
			// Null when there are no families.
			_tfFamily.Input = families.FirstOrDefault()?.GetDropDownTitle();
			_tfFamily.SetAdapter(families);

			//autoload
			GetAppraisals(((RedbookMake)_tfMake.DataSource[_tfMake.SelectedItemPosition]).MakeId, _tfFamily.Input);
		}

		private async void OnItemClick(object sender, DropDownItemClickEventArgs e)
		{
			View view = sender as View;
			if (view != null)
			{
				// The sender's view Id tells which level was picked.
				switch (view.Id)
				{
					case Resource.Id.tfMake:
						_tfMake.Error = null;
						var make = e.Item as RedbookMake;
						if (make != null)
						{
							await _menuShareBusiness.GetYearByMakeId(make.MakeId);
						}
						break;
					case Resource.Id.tfYear:
						// Guarded: a make text matching no item skips the request.
						var selectedMake = _tfMake.SelectedItemPosition >= 0 ? _tfMake.DataSource[_tfMake.SelectedItemPosition] as RedbookMake : null;
						var selectedYear = e.Item as RedbookYear;
						if (selectedYear != null && selectedMake != null)
						{
							await _menuShareBusiness.GetFamilies(selectedMake.MakeId, selectedYear.Year.ToString());
						}
						break;
					case Resource.Id.tfFamily:
						//autoload
						if (_tfMake.SelectedItemPosition >= 0)
							GetAppraisals(((RedbookMake)_tfMake.DataSource[_tfMake.SelectedItemPosition]).MakeId, _tfFamily.Input);
						break;
				}
			}
		}

		private async void GetAppraisals(int make, string family)
		{
			// The returned task carries no data used here.
			await _menuShareBusiness.SearchAppraisalByMakeFamily(make, family);
		}

		public void ShowAppraisalList(List<AppraisalSearchResult> appraisals)
		{
			// Clears and refills the adapter's own list so it keeps the same reference; a null
			// DataSource skips both.
			this._adapter.DataSource?.Clear();
			this._adapter.DataSource?.AddRange(appraisals);
			this._adapter.NotifyDataSetChanged();
		}
	}
}
