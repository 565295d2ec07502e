/*
 * Draws a list of VIN link rows (release date, family, description) with a header, a footer and a
 * placeholder for when there is nothing to show. The adapter reports one item when its data is
 * empty or null. It then uses the empty-view layout id as that item's view type, so
 * OnCreateViewHolder builds a VinLinkEmptyViewHolder instead of a normal row. SetVinLinkSelected
 * marks one item and rebinds everything, and the item holder turns that flag into highlight colour
 * and font.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
    public class VinLinkItemViewHolder : BaseViewHolder<VinLink>
    {
        readonly AndroidTextView _tvReleaseDate;
        readonly AndroidTextView _tvFamily;
        readonly AndroidTextView _tvDescription;

        public VinLinkItemViewHolder(View view)
            : base(view)
        {
            _tvReleaseDate = view.FindViewById<AndroidTextView>(Resource.Id.TextView_ReleaseDate);
            _tvFamily = view.FindViewById<AndroidTextView>(Resource.Id.TextView_Family);
            _tvDescription = view.FindViewById<AndroidTextView>(Resource.Id.TextView_Description);
        }

        public override void LoadData(VinLink data)
        {
            if (data != null)
            {
                // Styling is applied on every bind, so recycled rows lose the previous item's
                // highlight. A null item only clears the text and keeps whatever style the view
                // had.
                ChangeTextViewDisplay(_tvReleaseDate, data.IsSelected);
                ChangeTextViewDisplay(_tvFamily, data.IsSelected);
                ChangeTextViewDisplay(_tvDescription, data.IsSelected);

                // ToShortDateString follows the current culture's format, and a null date shows as
                // empty.
                _tvReleaseDate.Text = data.ReleasedDate?.ToShortDateString() ?? "";
                _tvFamily.Text = data.Model;
                _tvDescription.Text = data.Description;
            }
            else
            {
                _tvReleaseDate.Text = string.Empty;
                _tvFamily.Text = string.Empty;
                _tvDescription.Text = string.Empty;
            }
        }

        void ChangeTextViewDisplay(AndroidTextView textView, bool shouldHighlight)
        {
            Color color;
            Typeface typeface;

            // Selected rows use the highlight colour in bold italic, and other rows use the normal
            // text colour in the regular font.
            if (shouldHighlight)
            {
                color = ColorUtil.GetColor(ItemView.Context, Resource.Color.color_highlight);
                typeface = FontUtil.LoadFont(ItemView.Context, FontType.BoldItalic);
            }
            else
            {
                color = ColorUtil.GetColor(ItemView.Context, Resource.Color.color_normal_text);
                typeface = FontUtil.LoadFont(ItemView.Context, FontType.Regular);
            }

            textView.SetTextColor(color);
            textView.Typeface = typeface;
        }
    }

    public class VinLinkHeaderView : FrameLayout
    {
        /// <summary>
        /// This constructor wraps an existing Java-side instance, so it does not inflate the layout
        /// again.
        /// </summary>
        protected VinLinkHeaderView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        public VinLinkHeaderView(Context context) : base(context)
        {
            InitializeView(context);
        }

        public VinLinkHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitializeView(context);
        }

        public VinLinkHeaderView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            InitializeView(context);
        }

        void InitializeView(Context context)
        {
            // Passing this as the root attaches the inflated layout as a child of this
            // FrameLayout. The labels below can then be found on the view itself.
            Inflate(context, Resource.Layout.VinLinkHeader, this);

            FindViewById<AndroidTextView>(Resource.Id.TextView_Label_ReleasedDate).Text = StringResources.LabelReleasedDate;
            FindViewById<AndroidTextView>(Resource.Id.TextView_Label_Family).Text = StringResources.LabelFamily;
            FindViewById<AndroidTextView>(Resource.Id.TextView_Label_Description).Text = StringResources.LabelDescription;
        }
    }

    public class VinLinkFooterView : FrameLayout
    {
        protected VinLinkFooterView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        public VinLinkFooterView(Context context) : base(context)
        {
            InitializeView(context);
        }

        public VinLinkFooterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitializeView(context);
        }

        public VinLinkFooterView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            InitializeView(context);
        }

        /// <summary>
        /// Because this is virtual, an override in a subclass replaces the footer inflation. That
        /// override runs from these base constructors, before the subclass's own constructor body.
        /// </summary>
        protected virtual void InitializeView(Context context)
        {
            Inflate(context, Resource.Layout.VinLinkFooter, this);
        }
    }

    public class VinLinkEmptyViewHolder : RecyclerView.ViewHolder
    {
        public VinLinkEmptyViewHolder(View itemView) : base(itemView)
        {
            var textView = itemView.FindViewById<AndroidTextView>(Resource.Id.TextView_EmptyRecord);
            textView.Text = StringResources.LabelEmptyRecord;
        }
    }

    public class VinLinkAdapter : BaseRecyclerAdapter<VinLinkItemViewHolder, VinLink>
    {
        #region Properties

        public override int ItemCount
        {
            get
            {
                // For example, 0 items or a null list gives a count of 1, the single empty-message
                // row, while 3 items gives 3.
                return DataSource != null && DataSource.Count > 0 ? DataSource.Count : 1;
            }
        }

        #endregion

        #region Constructors

        public VinLinkAdapter(List<VinLink> dataSource, int itemLayoutResId)
            : base(dataSource, itemLayoutResId) { }

        #endregion

        #region Methods

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // This must use the same test as GetItemViewType. Otherwise an empty list could get a
            // normal row holder, or a full list the empty one.
            if (DataSource != null && DataSource.Count > 0)
            {
                return base.OnCreateViewHolder(parent, viewType);
            }

            // When empty, viewType is the layout resource id returned by GetItemViewType, so it
            // can be inflated directly.
            var view = LayoutInflater.From(parent.Context).Inflate(viewType, parent, false);
            var viewHolder = new VinLinkEmptyViewHolder(view);
            return viewHolder;
        }

        public override int GetItemViewType(int position)
        {
            if (DataSource != null && DataSource.Count > 0)
            {
                return base.GetItemViewType(position);
            }

            return Resource.Layout.VinLinkEmptyView;
        }

        public void SetVinLinkSelected(int position)
        {
            // Single selection: with 4 items and position 2, only index 2 becomes true. A position
            // outside the list clears every item.
            for (int i = 0; i < DataSource.Count; i++)
            {
                DataSource[i].IsSelected = i == position;
            }

            // A full rebind is needed because both the newly selected row and the one that lost
            // selection must be restyled.
            NotifyDataSetChanged();
        }

        #endregion
    }
}
