/*
 * Drives the tyre step of the exterior appraisal: a grid of five tyre rows by three condition
 * columns of image buttons, where each row stands for one tyre category and each column for one
 * tyre condition type. On start it loads categories and conditions from local database storage,
 * labels and colours the grid, and marks each category's stored condition. It then requests both
 * lists from the service, and OnResponseSuccess caches the replies but binds them only when
 * nothing was stored locally. A tap toggles that row's condition, redraws the row and pushes the
 * categories back through ExteriorShareBusiness, which also happens on pause and on Next.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using VehicleAppraisal.Share.ShareBusiness;

namespace VehicleAppraisal.Android
{
    public class ExteriorSubFragment : BasePagerFragment
    {
        #region Variables
        private Button _btnNext;
        private ViewPager _pager;
        /// <summary>
        /// One label per tyre row; all start hidden and are shown only for rows that have a
        /// category.
        /// </summary>
        private readonly TextView[] _lblTyres = new TextView[] { null, null, null, null, null };
        /// <summary>
        /// Rows follow the button id order exterior_rf*, rd*, rr*, lr*, lf*, and columns follow the
        /// g, n, m suffix. GetTyreCategoryIndex and GetTyreConditionId decode a button id back into
        /// this row and column.
        /// </summary>
        private readonly ImageButton[,] _tyreConditionButtons = new ImageButton[5, 3];

        private List<VehicleTyreCategory> _tyreCategories;
        private List<TyreCondition> _tyreConditions;

        /// <summary>
        /// These must match the array sizes above, because LoadTyreConditions iterates by them.
        /// </summary>
        private const int NumberOfTyres = 5;
        private const int NumberOfConditionsPerTyre = 3;

        private ExteriorShareBusiness _exteriorSB;
        #endregion

        #region BaseFragment

        protected override int FragmentLayoutResId => Resource.Layout.mOS_FragmentExteriorSub;

        protected override void BindControls(View rootView)
        {
            _lblTyres[0] = rootView.FindViewById<TextView>(Resource.Id.tyre1);
            _lblTyres[1] = rootView.FindViewById<TextView>(Resource.Id.tyre2);
            _lblTyres[2] = rootView.FindViewById<TextView>(Resource.Id.tyre3);
            _lblTyres[3] = rootView.FindViewById<TextView>(Resource.Id.tyre4);
            _lblTyres[4] = rootView.FindViewById<TextView>(Resource.Id.tyre5);


            _tyreConditionButtons[0, 0] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_rfg);
            _tyreConditionButtons[0, 1] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_rfn);
            _tyreConditionButtons[0, 2] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_rfm);

            _tyreConditionButtons[1, 0] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_rdg);
            _tyreConditionButtons[1, 1] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_rdn);
            _tyreConditionButtons[1, 2] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_rdm);

            _tyreConditionButtons[2, 0] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_rrg);
            _tyreConditionButtons[2, 1] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_rrn);
            _tyreConditionButtons[2, 2] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_rrm);

            _tyreConditionButtons[3, 0] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_lrg);
            _tyreConditionButtons[3, 1] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_lrn);
            _tyreConditionButtons[3, 2] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_lrm);

            _tyreConditionButtons[4, 0] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_lfg);
            _tyreConditionButtons[4, 1] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_lfn);
            _tyreConditionButtons[4, 2] = rootView.FindViewById<ImageButton>(Resource.Id.exterior_lfm);

            _btnNext = rootView.FindViewById<Button>(Resource.Id.btnNext);
            _btnNext.Text = StringResources.ButtonNext;
            rootView.FindViewById<AndroidTextView>(Resource.Id.tvTitle).Text = StringResources.LabelTyreDepth;

            // The pager lives in the host activity's layout, not in this fragment's view.
            _pager = Activity.FindViewById<ViewPager>(Resource.Id.vp_pager);
        }

        private void SyncTyreConditions()
        {
            // Hands the current categories, with their selected condition ids, to
            // ExteriorShareBusiness; it is called on every tap, on pause and on Next.
            _exteriorSB.SyncTyreConditionList(_tyreCategories);
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();
            _exteriorSB = new ExteriorShareBusiness(this);

            // Every label starts hidden, and LoadTyreCategories reveals one per category.
            foreach (var tyreLabel in _lblTyres)
            {
                tyreLabel.Visibility = ViewStates.Gone;
            }
        }

        public override async void OnStart()
        {
            base.OnStart();
            // The lock runs before any data loads; it disables buttons, and the later loading only
            // changes their images and colours.
            LockControlsBasedOnRole();

            // The locally stored categories pass through SyncTyreCategoryList first, and the
            // returned list is what the grid binds to.
            _tyreCategories = _exteriorSB.SyncTyreCategoryList(await DatabaseStorage.GetAll<VehicleTyreCategory>());
            LoadTyreCategories();

            _tyreConditions = await DatabaseStorage.GetAll<TyreCondition>();
            LoadTyreConditions();

            // Both replies are handled in OnResponseSuccess.
            await _exteriorSB.RequestTyreCategory();
            await _exteriorSB.RequestTyreConditions();
        }

        private void LoadTyreCategories()
        {
            if (_tyreCategories == null || _tyreCategories.Count == 0)
            {
                return;
            }

            // Labels are filled in category order. With 4 categories, labels 0 to 3 become visible
            // and label 4 stays hidden; categories past the fifth are ignored.
            for (var i = 0; i < _tyreCategories.Count; i++)
            {
                if (i >= _lblTyres.Length)
                {
                    break;
                }

                _lblTyres[i].Visibility = ViewStates.Visible;
                _lblTyres[i].Text = _tyreCategories[i].Description;
            }
        }

        private void LoadTyreConditions()
        {
            // With no conditions, the grid gets no colours or marks and keeps its default look.
            if (_tyreConditions == null || _tyreConditions.Count <= 0)
            {
                return;
            }

            for (var i = 0; i < NumberOfTyres; i++)
            {
                for (var j = 0; j < NumberOfConditionsPerTyre; j++)
                {
                    var conditionButton = _tyreConditionButtons[i, j];
                    // Column j takes its colour from condition j, so every row uses the same three
                    // colours.
                    var color = GetColor(_tyreConditions[j].ColorRgb);
                    // Multiply tints the button's background drawable with the condition colour.
                    conditionButton.Background.SetColorFilter(color, PorterDuff.Mode.Multiply);

                    if (_tyreCategories?.Count > i)
                    {
                        // Resolves the button's column to the id of the condition it stands for,
                        // so the check compares ids, not positions.
                        int conditionId = GetTyreConditionId(conditionButton.Id);
                        // Row i is matched to category i; rows without a category stay unmarked.
                        var shouldCheck = _tyreCategories[i].TyreConditionId == conditionId;
                        MarkConditionCheckStatus(conditionButton, shouldCheck);
                    }
                }
            }
        }

        /// <summary>
        /// Parses a comma-separated "r,g,b" string, dropping empty entries and using the first
        /// three numbers, so "255,0,0" gives red; a null or empty string gives gray.
        /// </summary>
        private static Color GetColor(string colorRgb)
        {
            var color = Color.Gray;

            if (!string.IsNullOrEmpty(colorRgb))
            {
                var rgbs = colorRgb.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                var rgb = rgbs.Select(c => int.Parse(c)).ToArray();
                color = Color.Rgb(rgb[0], rgb[1], rgb[2]);
            }
            return color;
        }

        private void TyreConditionButtonOnClick(object sender, EventArgs e)
        {
            var button = sender as ImageButton;
            var tyreCategoryIndex = GetTyreCategoryIndex(button.Id);
            // A tap on a row that has no category does nothing.
            if (_tyreCategories == null || tyreCategoryIndex >= _tyreCategories.Count)
            {
                return;
            }
            var conditionId = GetTyreConditionId(button.Id);
            var conditionSelected = _tyreCategories[tyreCategoryIndex];
            // Toggles the selection: tapping the condition already chosen clears it to null, and
            // tapping another selects it. For example, if category 2 holds condition id 7, tapping
            // its id 7 button sets null and leaves the row unmarked, while tapping the id 9 button
            // sets 9 and marks only that button.
            conditionSelected.TyreConditionId = conditionSelected.TyreConditionId == conditionId ? (int?)null : conditionId;
            var shouldCheck = conditionSelected.TyreConditionId != null;

            // The whole row is cleared first, so at most one button per row shows the selected
            // icon.
            ClearConditionCheckStatus(tyreCategoryIndex);
            MarkConditionCheckStatus(button, shouldCheck);
            SyncTyreConditions();
        }

        /// <summary>
        /// Maps a button to its row; rf buttons and any unlisted id fall through to the default row
        /// 0.
        /// </summary>
        private int GetTyreCategoryIndex(int buttonId)
        {
            switch (buttonId)
            {
                case Resource.Id.exterior_rdg:
                case Resource.Id.exterior_rdn:
                case Resource.Id.exterior_rdm:
                    return 1;

                case Resource.Id.exterior_rrg:
                case Resource.Id.exterior_rrn:
                case Resource.Id.exterior_rrm:
                    return 2;

                case Resource.Id.exterior_lrg:
                case Resource.Id.exterior_lrn:
                case Resource.Id.exterior_lrm:
                    return 3;

                case Resource.Id.exterior_lfg:
                case Resource.Id.exterior_lfn:
                case Resource.Id.exterior_lfm:
                    return 4;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Maps a button to its column (n buttons to 1, m buttons to 2, g buttons and unlisted ids
        /// to 0). It then returns the id of the condition at that column, or 0 when fewer
        /// conditions are loaded.
        /// </summary>
        private int GetTyreConditionId(int buttonId)
        {
            int conditionIndex;
            switch (buttonId)
            {
                case Resource.Id.exterior_rfn:
                case Resource.Id.exterior_rdn:
                case Resource.Id.exterior_rrn:
                case Resource.Id.exterior_lrn:
                case Resource.Id.exterior_lfn:
                    conditionIndex = 1;
                    break;

                case Resource.Id.exterior_rfm:
                case Resource.Id.exterior_rdm:
                case Resource.Id.exterior_rrm:
                case Resource.Id.exterior_lrm:
                case Resource.Id.exterior_lfm:
                    conditionIndex = 2;
                    break;

                default:
                    conditionIndex = 0;
                    break;
            }

            return _tyreConditions?.Count > conditionIndex ? _tyreConditions[conditionIndex].Id : 0;
        }

        private void ClearConditionCheckStatus(int tyreCategoryIndex)
        {
            for (var i = 0; i < 3; i++)
            {
                ImageButton conditionButton = _tyreConditionButtons[tyreCategoryIndex, i];
                // Resource id 0 clears the image, which removes the selected icon.
                conditionButton.SetImageResource(0);
            }
        }

        private void MarkConditionCheckStatus(ImageButton button, bool shouldCheck)
        {
            button.SetImageResource(shouldCheck ? Resource.Drawable.selectedicon : 0);
        }

        private void LockControlsBasedOnRole()
        {
            // Same role rule as the condition step: a valuer may edit an appraisal that was opened
            // from pending.
            var canEdit = AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.IsOpenFromPending;
            // Salesperson-only users and users who have not taken part in this appraisal get every
            // condition button disabled, unless canEdit holds.
            if (AppInstance.CurrentUser.IsSalespersonOnly || !AppraisalInstance.Instance.HasTakenPartIn(AppInstance.CurrentUser.Username))
            {
                if (!canEdit)
                {
                    foreach (var btn in _tyreConditionButtons)
                    {
                        btn.Enabled = false;
                    }
                }
            }
        }

        #endregion

        #region Override Methods

        public override void OnResume()
        {
            base.OnResume();

            // Each button gets the same handler, which tells the buttons apart by id; OnPause
            // removes it again, so handlers are not added twice.
            foreach (var conditionButton in _tyreConditionButtons)
            {
                conditionButton.Click += TyreConditionButtonOnClick;
            }

            _btnNext.Click += BtnNextClick;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Pushes the current selections before the step is left.
            SyncTyreConditions();

            foreach (var conditionButton in _tyreConditionButtons)
            {
                conditionButton.Click -= TyreConditionButtonOnClick;
            }

            _btnNext.Click -= BtnNextClick;
        }

        #endregion

        #region IScreen

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseSuccess(sender, e);

            if (e.Tag == ServiceConstants.ServiceVehicleTyreCategoryTag)
            {
                // A non-empty reply is always cached to the database but is bound only when no
                // categories were loaded locally; binding goes through SyncTyreCategoryList as in
                // OnStart.
                if (e.ResponseObject is VehicleTyreCategoryResponseObject tyreCategoryResponse && tyreCategoryResponse.VehicleTyreCategoryList?.Count > 0)
                {
					DatabaseStorage.Populate(tyreCategoryResponse.VehicleTyreCategoryList);
					if (_tyreCategories == null || _tyreCategories.Count == 0)
					{
						_tyreCategories = _exteriorSB.SyncTyreCategoryList(tyreCategoryResponse.VehicleTyreCategoryList);
						LoadTyreCategories();
					}					
                }

			}
			else if (e.Tag == ServiceConstants.ServiceGetTyreConditionsTag) // tyre conditions
            {
                // Same rule for conditions: the reply is always cached but bound only when none
                // were loaded.
                if (e.ResponseObject is TyreConditionResponseObject tyreConditionResponse && tyreConditionResponse.TyreConditions?.Count > 0)
                {
                    DatabaseStorage.Populate(tyreConditionResponse.TyreConditions);
                    if (_tyreConditions == null || _tyreConditions.Count == 0)
                    {						
						_tyreConditions = tyreConditionResponse.TyreConditions;						
                        LoadTyreConditions();
                    }
                }
            }
        }

        #endregion

        #region Event Handlers

        private void BtnNextClick(object sender, EventArgs e)
        {
            // Selections are pushed before the page is left.
            SyncTyreConditions();
            // vp_pager
            if (_pager?.ChildCount > 0)
            {
                // Moves the pager to page index 1 with a smooth scroll, once the pager has pages.
                _pager.SetCurrentItem(1, true);
            }
        }

        #endregion
    }
}
