using Android.Support.V7.Widget;
using Android.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.ValueConverters;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Row holder base class. The adapter creates it by reflection with a single View, so
    /// subclasses need a public constructor with that signature.
    /// </summary>
    public abstract class BaseViewHolder<TItemData> : RecyclerView.ViewHolder
        where TItemData : class
    {
        /// <summary>
        /// Gets or sets the user currency.
        /// </summary>
        /// <value>The user currency.</value>
        public string CurrencySymbol {
            get;set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseViewHolder`1"/> class.
        /// </summary>
        /// <param name="view">View.</param>
        protected BaseViewHolder( View view ) : base(view)
        {
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <param name="data">Data.</param>
        public abstract void LoadData(TItemData data);

    }
}
