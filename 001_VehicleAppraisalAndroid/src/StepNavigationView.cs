/*
 * Horizontal row of numbered step cells between back and next buttons, drawn by a RecyclerView
 * whose adapter reads StepCount and SelectedStep from the owning view. Setting either property
 * calls Refresh, which rebinds every cell and shows or hides the two buttons. Step taps and button
 * presses all go through RequestStep, which checks the number before raising StepChanged.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Bar of the appraisal steps, numbered from 1 to StepCount, with SelectedStep highlighted and
    /// back and next buttons at its ends. Tapping another step or a button raises StepChanged with
    /// the step asked for; the selection itself only moves when the screen sets SelectedStep, so a
    /// screen can refuse the change.
    /// </summary>
    public class StepNavigationView : LinearLayout
    {
        #region Fields
        private RecyclerView _rvSteps;
        private View _btnStepBack;
        private View _btnStepNext;
        private StepAdapter _adapter;
        /// <summary>
        /// Unsigned, so it can't hold a negative count; it is also the adapter's item count.
        /// </summary>
        private uint _stepCount;
        /// <summary>
        /// Zero until a screen sets it, which highlights no step and hides both buttons.
        /// </summary>
        private int _selectedStep;
        #endregion

        #region Properties
        /// <summary>
        /// Position is the zero-based index and Data carries the 1-based step number.
        /// </summary>
        public event EventHandler<ItemClickEventArgs<StepItem>> StepChanged;

        public uint StepCount
        {
            get { return _stepCount; }
            set
            {
                _stepCount = value;
                Refresh();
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
                Refresh();
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Used by the runtime to wrap an existing Java view; it skips Initialize.
        /// </summary>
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
            // Inflates the layout as children of this LinearLayout.
            Inflate(context, Resource.Layout.layout_step_navigation, this);
            _btnStepBack = FindViewById<View>(Resource.Id.btnStepBack);
            _btnStepNext = FindViewById<View>(Resource.Id.btnStepNext);
            _rvSteps = FindViewById<RecyclerView>(Resource.Id.rvSteps);

            // Steps are laid out left to right in one scrolling row.
            _rvSteps.SetLayoutManager(new LinearLayoutManager(context, LinearLayoutManager.Horizontal, false));
            _adapter = new StepAdapter(this);
            _rvSteps.SetAdapter(_adapter);

            // The lambdas read _selectedStep at click time, so they follow later changes to
            // SelectedStep.
            _btnStepBack.Click += (sender, e) => RequestStep(_selectedStep - 1);
            _btnStepNext.Click += (sender, e) => RequestStep(_selectedStep + 1);
            // Runs once with no steps and no selection, so both buttons start hidden.
            Refresh();
        }

        /// <summary>
        /// Back is offered from the second step on and next up to the step before the last.
        /// </summary>
        private void Refresh()
        {
            // Rebinds every cell, so both the old and the new highlighted step repaint.
            _adapter.NotifyDataSetChanged();
            // Invisible keeps the buttons' space, so the step row doesn't shift as they appear.
            // With StepCount 5: step 1 hides back, step 5 hides next, and steps 2 to 4 show both.
            _btnStepBack.Visibility = _selectedStep > 1 ? ViewStates.Visible : ViewStates.Invisible;
            _btnStepNext.Visibility = _selectedStep >= 1 && _selectedStep < _stepCount ? ViewStates.Visible : ViewStates.Invisible;
        }

        /// <summary>
        /// The step already shown and numbers outside 1 to StepCount change nothing.
        /// </summary>
        private void RequestStep(int stepNumber)
        {
            // With StepCount 4 and step 4 shown, next asks for 5 and is ignored; a tap on step 2
            // raises StepChanged with Position 1.
            if (stepNumber == _selectedStep || stepNumber < 1 || stepNumber > _stepCount)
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
        private class StepAdapter : RecyclerView.Adapter
        {
            private readonly StepNavigationView _owner;

            public StepAdapter(StepNavigationView owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Read live from the owner, so the NotifyDataSetChanged in Refresh picks up a new
            /// StepCount.
            /// </summary>
            public override int ItemCount => (int)_owner.StepCount;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.recycler_step_item, parent, false);
                var holder = new StepViewHolder(itemView);
                // The handler is attached once per holder and reads StepNumber at click time,
                // because a recycled holder is rebound to other positions.
                itemView.Click += (sender, e) => _owner.RequestStep(holder.StepNumber);
                return holder;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var stepHolder = (StepViewHolder)holder;
                // Positions start at 0 and step numbers at 1.
                int stepNumber = position + 1;
                bool isSelected = stepNumber == _owner.SelectedStep;

                stepHolder.StepNumber = stepNumber;
                // The selected state lets a state-list background in the item layout show the
                // highlight.
                stepHolder.ItemView.Selected = isSelected;
                stepHolder.NumberView.Text = stepNumber.ToString();
                stepHolder.NumberView.SetTextColor(ColorUtil.GetColor(_owner.Context, isSelected ? Resource.Color.colorPrimary : Resource.Color.grey));
            }
        }

        private class StepViewHolder : RecyclerView.ViewHolder
        {
            public TextView NumberView { get; private set; }

            /// <summary>
            /// Set on every bind; the click handler reads it.
            /// </summary>
            public int StepNumber { get; set; }

            public StepViewHolder(View itemView) : base(itemView)
            {
                NumberView = itemView.FindViewById<TextView>(Resource.Id.tvNumber);
            }
        }
        #endregion
    }
}
