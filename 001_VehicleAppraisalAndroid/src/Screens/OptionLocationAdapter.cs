/*
 * Shows a list of locations as rows with a check button and a name, styled by whether each
 * location is included. The adapter stamps each bound row's views with its position, and connects
 * the check button's click to OnItemClicked only while the row is attached to the window. The
 * holder looks up its two controls once, then restyles the whole row from the item's IsIncluded
 * flag on every load.
 */
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using System.Collections.Generic;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android.Screens
{
    public class OptionLocationAdapter : BaseRecyclerAdapter<OptionLocationItemViewHolder, Location>
    {
        #region Constructor

        public OptionLocationAdapter(List<Location> dataSource, int itemLayoutResId)
            : base(dataSource, itemLayoutResId)
        { }

        #endregion


        #region Methods

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as OptionLocationItemViewHolder;
            // The Tag values are reset on every bind because a recycled holder can move to a new
            // position; a stale tag would point a later tap at the wrong item.
            base.OnBindViewHolder(holder, position);

            if (viewHolder != null)
            {
                viewHolder._btnCheck.Tag = position;
                viewHolder._tvLocationName.Tag = position;
            }
        }


        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);

            var viewHolder = holder as OptionLocationItemViewHolder;
            if (viewHolder != null)
            {
                // Subscribing here and unsubscribing on detach keeps one handler per attached row;
                // without the detach step, a reattached holder would run OnItemClicked once per
                // earlier attachment for a single tap.
                viewHolder._btnCheck.Click += OnItemClicked;
            }
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);

            var viewHolder = holder as OptionLocationItemViewHolder;
            if (viewHolder != null)
            {
                viewHolder._btnCheck.Click -= OnItemClicked;
            }
        }

        #endregion
    }

    public class OptionLocationItemViewHolder : BaseViewHolder<Location>
    {
        #region Binding Controls

        public readonly ImageButton _btnCheck;
        public readonly TextView _tvLocationName;

        #endregion 

        #region Constructor

        public OptionLocationItemViewHolder(View view)
            : base(view)
        {
            _btnCheck = view.FindViewById<ImageButton>(Resource.Id.ImageButton_Check);
            _tvLocationName = view.FindViewById<TextView>(Resource.Id.TextView_LocationName);
        }

        #endregion
        
        #region Methods

        public override void LoadData(Location data)
        {
            var colorActive = ColorUtil.GetColor(ItemView.Context, Resource.Color.color_highlight);
            // Clearing the image first means a recycled row never briefly shows the previous
            // item's icon before the branch below sets it.
            _btnCheck.SetImageDrawable(null);

            // Both branches set all four properties, so a recycled row keeps none of the previous
            // item's styling. Included rows get a highlight background with white text; others get
            // a transparent background with highlight-coloured text.
            if (data.IsIncluded)
            {
                ItemView.SetBackgroundColor(colorActive);
                _btnCheck.SetImageResource(Resource.Drawable.ic_check);
                _tvLocationName.SetTextColor(Color.White);
                _tvLocationName.SetBackgroundColor(colorActive);
            }
            else
            {
                ItemView.SetBackgroundColor(Color.Transparent);
                _btnCheck.SetImageResource(Resource.Drawable.ic_check_box);
                _tvLocationName.SetTextColor(colorActive);
                _tvLocationName.SetBackgroundColor(Color.Transparent);
            }

            _tvLocationName.Text = data.GetDropDownTitle();
        }

        #endregion
    }
}
