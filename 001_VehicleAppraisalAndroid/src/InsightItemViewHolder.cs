/*
 * Shows one insight whose description holds two sides joined by a comparison separator. It splits
 * the description into two labels and shows the separator in a label of its own.
 */
using System;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Global;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class InsightItemViewHolder : BaseViewHolder<InsightReport>
    {
        private AndroidTextView _lblInsightText1;

        private AndroidTextView _lblInsightText2;

        private AndroidTextView _lblVS;

        #region Constructor

        public InsightItemViewHolder(View itemView) : base(itemView)
        {
            _lblInsightText1 = itemView.FindViewById<AndroidTextView>(Resource.Id.lblInsightText1);
            _lblInsightText2 = itemView.FindViewById<AndroidTextView>(Resource.Id.lblInsightText2);
            _lblVS = itemView.FindViewById<AndroidTextView>(Resource.Id.lblVS);
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// The description must contain the separator; otherwise IndexOf returns -1 and
        /// Substring(0, -1) throws. Text before the first match goes to the first label, and the
        /// second part starts two characters past the match. For example, a match at index 5 yields
        /// characters 0–4, then everything from index 7.
        /// </summary>
        public override void LoadData(InsightReport data)
        {
            _lblVS.Text = StringResources.LabelInsightVS;

            var index = data.Description.IndexOf(StringResources.LabelInsightVS, StringComparison.Ordinal);
            string first = data.Description.Substring(0, index);
            string second = data.Description.Substring(data.Description.IndexOf(StringResources.LabelInsightVS, StringComparison.Ordinal) + 2);

            _lblInsightText1.Text = first;
            _lblInsightText2.Text = second;
        }

        #endregion
    }
}
