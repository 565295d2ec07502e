using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using VehicleAppraisal.Android;
using VehicleAppraisal.Android.Presenters;
using Android.Support.V7.Widget;
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.ValueConverters;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Adapter over a list of rows that raises click and long-click events with the tapped row's
    /// data, and asks its load-more listener for a further page once the last row is bound.
    /// </summary>
    public abstract class BaseRecyclerAdapter<TItemViewHolder, TItemData> : RecyclerView.Adapter, IDataSource<TItemData>
        where TItemViewHolder : BaseViewHolder<TItemData>
        where TItemData : class
    {
        protected int ItemLayoutResId;
        List<TItemData> _dataSource;
        IOnLoadMoreListener _loadMoreListener;
        bool _willLoadMore = false;
        public List<TItemData> DataSource 
        {
            get
            {
                return _dataSource;
            }
            set
            {
                // The constructor may have stored a null list; a fresh list is made here so that
                // Clear and AddRange have something to work on.
                if( _dataSource == null )
                {
                    _dataSource = new List<TItemData>();
                }

                // Contents are copied into the existing list instead of keeping the caller's list,
                // so later changes to that list do not reach the adapter. A null value throws in
                // AddRange after the old rows have been cleared.
                var items = value == null ? null : value.ToList();
                _dataSource.Clear();
                _dataSource.AddRange(items);
                this.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Raises the item clicked event.
        /// </summary>
        public event EventHandler<ItemClickEventArgs<TItemData>> ItemClicked;

        /// <summary>
        /// Raises the item long clicked event.
        /// </summary>
        public event EventHandler<ItemClickEventArgs<TItemData>> ItemLongClicked;

        /// <summary>
        /// Gets or sets the user currency.
        /// </summary>
        /// <value>The user currency.</value>
        public string CurrencySymbol {
            get;set;
        }

        /// <summary>
        /// Gets or sets whether the device is a tablet.
        /// </summary>
        public bool IsTablet {
            get;set;
        }
			
        protected BaseRecyclerAdapter(List<TItemData> dataSource, int itemLayoutResId)
        {
            // The caller's list itself is kept, so changes the caller makes to it show up here
            // without a notify call.
            _dataSource = dataSource;
            this.ItemLayoutResId = itemLayoutResId;
        }
			
        #region implemented abstract members of RecyclerView.Adapter

        /// <summary>
        /// Raises the create view holder event.
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="viewType">View type.</param>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var layout = LayoutInflater.From(parent.Context).Inflate(this.ItemLayoutResId, parent, false);
            var outValue = new global::Android.Util.TypedValue();
            // Resolves the theme's selectable background so every row shows touch feedback,
            // whatever background the layout declares.
            parent.Context.Theme.ResolveAttribute(Resource.Attribute.selectableItemBackground, outValue, true);
            layout.SetBackgroundResource(outValue.ResourceId);
            outValue.Dispose();

            // TItemViewHolder must have a public constructor that takes a single View, or
            // CreateInstance throws.
            var itemViewHolder = (TItemViewHolder)System.Activator.CreateInstance(typeof(TItemViewHolder), layout);
            // The symbol is copied once per holder, so changing CurrencySymbol later only reaches
            // holders created after the change.
            itemViewHolder.CurrencySymbol = this.CurrencySymbol;
            return itemViewHolder;
        }

        /// <summary>
        /// Raises the bind view holder event.
        /// </summary>
        /// <param name="holder">Holder.</param>
        /// <param name="position">Position.</param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The position stored in the tag is what the click handlers read back to find the
            // row's data.
            holder.ItemView.Tag = position;

            if( this.DataSource != null && this.DataSource.Count > position )
            {
                var itemViewHolder = holder as TItemViewHolder;

                itemViewHolder.LoadData( this.DataSource[position] );
            }

            // Fires only once per page: the flag is cleared before OnLoading and is set again only
            // by LoadMore with a non-empty page. This throws if DataSource is null, even though
            // the check above allows for it.
            if( position == this.DataSource.Count - 1 && _willLoadMore && _loadMoreListener != null )
            {
                _willLoadMore = false;
                _loadMoreListener.OnLoading();
            }
        }

        /// <summary>
        /// Raises the view attached to window event.
        /// </summary>
        /// <param name="holder">Holder.</param>
        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);

            var itemViewHolder = holder as TItemViewHolder;

            if( itemViewHolder != null )
            {
                // Handlers are hooked on attach and unhooked on detach so a recycled view never
                // holds more than one subscription.
                itemViewHolder.ItemView.Click += OnItemClicked;
                itemViewHolder.ItemView.LongClick += OnItemLongClicked;
            }
        }

        /// <summary>
        /// Raises the view detached from window event.
        /// </summary>
        /// <param name="holder">Holder.</param>
        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);

            var itemViewHolder = holder as TItemViewHolder;

            if( itemViewHolder != null )
            {
                itemViewHolder.ItemView.Click -= OnItemClicked;
                itemViewHolder.ItemView.LongClick -= OnItemLongClicked;
            }
        }

        /// <summary>
        /// Gets the item count.
        /// </summary>
        /// <value>The item count.</value>
        public override int ItemCount
        {
            get
            {
                if (DataSource != null)
                {
                    return DataSource.Count;
                }

                return 0;

            }
        }

        /// <summary>
        /// Raises the item clicked event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        protected virtual void OnItemClicked( object sender, EventArgs e )
        {
            var itemView = sender as View;
            // Relies on the tag set during binding; a view that was never bound would fail on this
            // cast.
            var position = (int)itemView.Tag;

            if( ItemClicked != null )
            {
                // The index is taken from the bind-time tag, so if rows were inserted or removed
                // without a rebind it may point at a different item.
                ItemClicked( itemView, new ItemClickEventArgs<TItemData> { Position = position, Data = _dataSource[position] } );
            }
        }

        /// <summary>
        /// Raises the item long clicked event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        protected virtual void OnItemLongClicked( object sender, View.LongClickEventArgs e )
        {
            var itemView = sender as View;
            var position = (int)itemView.Tag;

            if( ItemLongClicked != null )
            {
                ItemLongClicked( itemView, new ItemClickEventArgs<TItemData> { Position = position, Data = _dataSource[position] } );
            }
        }

        #endregion

        /// <summary>
        /// Sets the load more listener.
        /// </summary>
        /// <param name="listener">Listener.</param>
        public void SetLoadMoreListener( IOnLoadMoreListener listener ) {
            // Registering a listener switches loading on, so the next bind of the last row asks
            // for a page.
            _willLoadMore = true;
            _loadMoreListener = listener;
        }

        /// <summary>
        /// Loads the more items.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="willLoadMore">If set to <c>true</c> will load more items.</param>
        public void LoadMore( List<TItemData> data, bool willLoadMore = true )
        {
            // An empty or null page ends paging: no more OnLoading calls are made until the
            // listener is registered again.
            if(data != null && data.Count > 0)
            {
                // Rows are added after the old count. For example, with 20 rows and 10 new ones,
                // positions 20 to 29 are reported as inserted.
                if( _dataSource == null )
                {
                    _dataSource = new List<TItemData>();
                }
                var insertedItemCount = _dataSource.Count;
                this._dataSource.AddRange( data );
                this.NotifyItemRangeInserted( insertedItemCount, data.Count );
                _willLoadMore = willLoadMore;
            }
            else
            {
                _willLoadMore = false;
            }
        }
    }
}
