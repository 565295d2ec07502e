using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Horizontal bar of the appraisal steps, numbered from 1 to StepCount, with SelectedStep
    /// highlighted. Tapping another step raises StepChanged; the selection itself only moves when
    /// the screen sets SelectedStep, so a screen can refuse the change.
    /// </summary>
    public class StepNavigationView : RecyclerView
    {
        #region Fields
        private StepAdapter _adapter;
        private uint _stepCount;
        private int _selectedStep;
        #endregion

        #region Properties
        public event EventHandler<ItemClickEventArgs<StepItem>> StepChanged;

        public uint StepCount
        {
            get { return _stepCount; }
            set
            {
                _stepCount = value;
                _adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Step number, starting at 1. A number outside 1 to StepCount leaves no step highlighted.
        /// </summary>
        public int SelectedStep
        {
            get { return _selectedStep; }
            set
            {
                _selectedStep = value;
                _adapter.NotifyDataSetChanged();
            }
        }
        #endregion

        #region Constructors
        protected StepNavigationView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public StepNavigationView(Context context) : base(context)
        {
            Initialize(context);
        }

        public StepNavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public StepNavigationView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }
        #endregion

        #region Private Methods
        private void Initialize(Context context)
        {
            SetLayoutManager(new LinearLayoutManager(context, LinearLayoutManager.Horizontal, false));
            _adapter = new StepAdapter(this);
            SetAdapter(_adapter);
        }

        private void OnStepClicked(int stepNumber)
        {
            // Tapping the step already shown changes nothing.
            if (stepNumber == _selectedStep)
            {
                return;
            }

            StepChanged?.Invoke(this, new ItemClickEventArgs<StepItem>
            {
                Position = stepNumber - 1,
                Data = new StepItem(stepNumber)
            });
        }
        #endregion

        #region Adapter
        private class StepAdapter : Adapter
        {
            private readonly StepNavigationView _owner;

            public StepAdapter(StepNavigationView owner)
            {
                _owner = owner;
            }

            public override int ItemCount => (int)_owner.StepCount;

            public override ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var pixelConverter = new PixelConverter(parent.Context);
                var textView = new AndroidTextView(parent.Context);
                textView.Gravity = GravityFlags.Center;
                textView.SetMinWidth(pixelConverter.FromDp(40));
                textView.LayoutParameters = new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);

                var holder = new StepViewHolder(textView);
                textView.Click += (sender, e) => _owner.OnStepClicked(holder.StepNumber);
                return holder;
            }

            public override void OnBindViewHolder(ViewHolder holder, int position)
            {
                var stepHolder = (StepViewHolder)holder;
                int stepNumber = position + 1;
                bool isSelected = stepNumber == _owner.SelectedStep;

                stepHolder.StepNumber = stepNumber;
                stepHolder.TextView.Text = stepNumber.ToString();
                stepHolder.TextView.Selected = isSelected;
                stepHolder.TextView.SetTextColor(ColorUtil.GetColor(_owner.Context, isSelected ? Resource.Color.colorPrimary : Resource.Color.grey));
            }
        }

        private class StepViewHolder : ViewHolder
        {
            public AndroidTextView TextView { get; private set; }

            public int StepNumber { get; set; }

            public StepViewHolder(AndroidTextView textView) : base(textView)
            {
                TextView = textView;
            }
        }
        #endregion
    }
}
