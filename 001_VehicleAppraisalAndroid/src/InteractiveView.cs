/*
 * Shows a vehicle image with condition markers placed on it by percentage, beside two selectable
 * marker types on the left and right whose counts appear in labels. Callers set each side's type
 * with SetLeftObjectType or SetRightObjectType, then pass conditions to DrawVehicleConditions,
 * which converts percentages to pixel margins and hands each condition to AddObject. _activeObject
 * holds the selected type id, 0 for none; a click on a side toggles it, a long click starts a drag
 * with an ObjectDragShadowBuilder, and UpdateActiveObjectLayout redraws both side icons from it.
 * ObjectViewClick and ObjectViewAdded pass the marker view as sender.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Android
{
	public class InteractiveView : RelativeLayout, View.IOnClickListener
	{
		/// <summary>
		/// Divisor DrawVehicleConditions uses to scale a stored percentage into a pixel margin.
		/// </summary>
		protected const int PercentPrecision = 105;

		protected int _leftObjectTypeId;
		protected int _rightObjectTypeId;
		protected int _objectWidth;
		protected int _objectHeight;
		/// <summary>
		/// Selected marker type id; 0 means none, and it is compared against both side type ids.
		/// </summary>
		protected int _activeObject;

		protected int _leftInactiveImage;
		protected int _leftActiveImage;
		protected int _rightInactiveImage;
		protected int _rightActiveImage;

		protected FFImageLoadingView _ivImage;
		protected ImageView _ivLeftImage;
		protected ImageView _ivRightImage;
		protected TextView _tvLeftLabel;
		protected TextView _tvLeftCount;
		protected TextView _tvRightLabel;
		protected TextView _tvRightCount;
		protected FrameLayout _layoutImage;
		protected View _layoutObjectLeft;
		protected View _layoutObjectRight;

		/// <summary>
		/// Markers added per side; each list's Count feeds that side's count label.
		/// </summary>
		protected System.Collections.Generic.List<InteractiveObjectView> _leftObjectViewList;
		protected System.Collections.Generic.List<InteractiveObjectView> _rightObjectViewList;

		public event EventHandler ObjectViewClick;
		public event EventHandler ObjectViewAdded;

		public string CurrencySymbol { get; set; }

		protected InteractiveView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public InteractiveView(Context context) : base(context) { IntializeView(context); }
		public InteractiveView(Context context, IAttributeSet attrs) : base(context, attrs) { IntializeView(context); }
		public InteractiveView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { IntializeView(context); }

		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;
				// Handlers are removed first so that re-enabling never subscribes them twice, and
				// disabling leaves them detached.
				UnregisterEvents();

				if (value)
					RegisterEvents();
			}
		}

		protected virtual void IntializeView(Context context)
		{
			Inflate(context, Resource.Layout.interactive_view, this);

			_ivImage = FindViewById<FFImageLoadingView>(Resource.Id.iv_interactive_image);
			_ivLeftImage = FindViewById<ImageView>(Resource.Id.iv_object_icon_left);
			_ivRightImage = FindViewById<ImageView>(Resource.Id.iv_object_icon_right);
			_tvLeftCount = FindViewById<TextView>(Resource.Id.tv_interactive_count_left);
			_tvLeftLabel = FindViewById<TextView>(Resource.Id.tv_object_label_left);
			_tvRightCount = FindViewById<TextView>(Resource.Id.tv_interactive_count_right);
			_tvRightLabel = FindViewById<TextView>(Resource.Id.tv_object_label_right);
			_layoutImage = FindViewById<FrameLayout>(Resource.Id.layout_interactive_panel);
			// Turning off child clipping lets markers draw beyond the panel's bounds.
			_layoutImage.SetClipChildren(false);
			_layoutObjectLeft = FindViewById(Resource.Id.layout_object_left);
			_layoutObjectRight = FindViewById(Resource.Id.layout_object_right);

			RegisterEvents();

			_leftObjectViewList = new System.Collections.Generic.List<InteractiveObjectView>();
			_rightObjectViewList = new System.Collections.Generic.List<InteractiveObjectView>();

			_activeObject = 0;
			// Marker size is a third of the dimension, so 90 px gives a 30 by 30 px marker.
			_objectWidth = context.Resources.GetDimensionPixelSize(Resource.Dimension.interactive_object_size) / 3;
			_objectHeight = context.Resources.GetDimensionPixelSize(Resource.Dimension.interactive_object_size) / 3;
			_tvLeftCount.Text = string.Format(StringResources.LabelTotalAmount, _leftObjectViewList.Count);
			_tvRightCount.Text = string.Format(StringResources.LabelTotalAmount, _rightObjectViewList.Count);
		}
		private void RegisterEvents()
		{
			_layoutImage.Drag += LayoutImageDrag;
			_layoutImage.Touch += LayoutImageTouch;
			_layoutObjectLeft.Click += LayoutObjectClick;
			_layoutObjectRight.Click += LayoutObjectClick;
			_layoutObjectLeft.LongClick += LayoutObjectLongClick;
			_layoutObjectRight.LongClick += LayoutObjectLongClick;
		}
		private void UnregisterEvents()
		{
			_layoutImage.Drag -= LayoutImageDrag;
			_layoutImage.Touch -= LayoutImageTouch;
			_layoutObjectLeft.Click -= LayoutObjectClick;
			_layoutObjectRight.Click -= LayoutObjectClick;
			_layoutObjectLeft.LongClick -= LayoutObjectLongClick;
			_layoutObjectRight.LongClick -= LayoutObjectLongClick;
		}

		public void SetLeftObject(string name, int image)
		{
			_tvLeftLabel.Text = name;
			_ivLeftImage.SetImageResource(image);
		}
		public void SetRightObject(string name, int image)
		{
			_tvRightLabel.Text = name;
			_ivRightImage.SetImageResource(image);
		}
		public void SetImage(string imageUrl)
		{
			ImageService.Instance.LoadUrl(imageUrl).Into(_ivImage);
		}

		private void LayoutObjectClick(object sender, EventArgs e)
		{
			View view = sender as View;
			if (view != null)
			{
				switch (view.Id)
				{
					case Resource.Id.layout_object_left:
						// Clicking the side that is already active resets the selection to 0: with
						// a left type id of 3, the first click sets 3 and the second clears it.
						_activeObject = _activeObject != _leftObjectTypeId ? _leftObjectTypeId : 0;
						break;
					case Resource.Id.layout_object_right:
						_activeObject = _activeObject != _rightObjectTypeId ? _rightObjectTypeId : 0;
						break;
				}
				Logger.Debug("Touch " + _activeObject);
			}
			// Runs even when sender is not a View, repainting the icons from the unchanged
			// selection.
			UpdateActiveObjectLayout();
		}
		private void LayoutObjectLongClick(object sender, LongClickEventArgs e)
		{
			View view = sender as View;
			if (view != null)
			{
				ObjectDragShadowBuilder shadow;
				switch (view.Id)
				{
					case Resource.Id.layout_object_left:
						shadow = new ObjectDragShadowBuilder(_ivLeftImage, _objectWidth, _objectHeight);
						_ivLeftImage.StartDrag(null, shadow, _ivLeftImage, 0);
						// Unlike a click, a long click always selects that side and never toggles
						// it off.
						_activeObject = _leftObjectTypeId;
						break;
					case Resource.Id.layout_object_right:
						shadow = new ObjectDragShadowBuilder(_ivRightImage, _objectWidth, _objectHeight);
						_ivRightImage.StartDrag(null, shadow, _ivRightImage, 0);
						_activeObject = _rightObjectTypeId;
						break;
				}
				UpdateActiveObjectLayout();

				// Marking the long press handled keeps the ordinary click from also firing when
				// the press ends.
				e.Handled = true;
			}
			else
				e.Handled = false;
		}

		/// <summary>
		/// Empty hooks attached and detached with the Enabled state, for subclasses to handle drags
		/// and touches on the image panel.
		/// </summary>
		protected virtual void LayoutImageDrag(object sender, DragEventArgs e)
		{
		}
		protected virtual void LayoutImageTouch(object sender, TouchEventArgs e)
		{
		}

		/// <summary>
		/// Every marker registers this view as its click listener, so the sender passed to
		/// ObjectViewClick is the tapped marker.
		/// </summary>
		public void OnClick(View view)
		{
			InteractiveObjectView objectView = view as InteractiveObjectView;
			if (objectView != null)
			{
				if (ObjectViewClick != null)
					ObjectViewClick(objectView, new EventArgs());
			}
		}
		/// <summary>
		/// Stores the type id and both icon resources that AddObject and UpdateActiveObjectLayout
		/// read, and empties this side's marker list.
		/// </summary>
		public void SetLeftObjectType(string name, int inactiveImage, int activeImage, int typeId)
		{
			_tvLeftLabel.Text = name;
			_ivLeftImage.SetImageResource(inactiveImage);
			_leftObjectTypeId = typeId;
			_leftInactiveImage = inactiveImage;
			_leftActiveImage = activeImage;
			_leftObjectViewList.Clear();
		}
		public void SetRightObjectType(string name, int inactiveImage, int activeImage, int typeId)
		{
			_tvRightLabel.Text = name;
			_ivRightImage.SetImageResource(inactiveImage);
			_rightObjectTypeId = typeId;
			_rightInactiveImage = inactiveImage;
			_rightActiveImage = activeImage;
			_rightObjectViewList.Clear();
		}
		public void DrawVehicleConditions(System.Collections.Generic.List<AppraisalCondition> vehicleConditions)
		{
			// Null or empty input adds nothing; only conditions with Status 1 get a marker.
			if (vehicleConditions == null || vehicleConditions.Count <= 0)
				return;

			foreach (AppraisalCondition conditionItem in vehicleConditions)
			{
				if (conditionItem.Status == 1)
				{
					int layoutWidth = Resources.GetDimensionPixelSize(Resource.Dimension.interactive_image_size);
					// Both margins scale from the image width: a width of 420 px with 50 gives 420
					// * 50 / 105 = 200 px, truncated by the int cast.
					int leftMargin = (int)((layoutWidth * conditionItem.MarginLeftPercentage) / InteractiveView.PercentPrecision);
					int topMargin = (int)((layoutWidth * conditionItem.MarginTopPercentage) / InteractiveView.PercentPrecision);

					AddObject(conditionItem, leftMargin, topMargin);
				}
			}
		}
		protected void AddObject(AppraisalCondition conditionItem, int leftMargin, int topMargin)
		{
			// Width wraps the icon plus its text; height matches the marker size.
			FrameLayout.LayoutParams layoutParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, _objectHeight);
			layoutParams.LeftMargin = leftMargin;
			layoutParams.TopMargin = topMargin;

			InteractiveObjectView objectImageView = new InteractiveObjectView(Context, _objectHeight);
			objectImageView.LayoutParameters = layoutParams;
			objectImageView.TopPercent = conditionItem.MarginTopPercentage;
			objectImageView.LeftPercent = conditionItem.MarginLeftPercentage;
			// A positive value shows as a negative amount with the symbol and no decimals, so 1500
			// with "$" becomes "-$1,500" under a comma-grouping culture; zero or less leaves the
			// text empty.
			objectImageView.Text = conditionItem.ConditionValue > 0 ? "-" + CurrencySymbol + conditionItem.ConditionValue.ToString("N0") : "";
			objectImageView.SetClipToPadding(false);
			objectImageView.SetClipChildren(false);
			objectImageView.SetOnClickListener(this);

			// The active icon marks a condition that has an image; a type id matching neither side
			// is still added to the panel, but with no icon and without being counted.
			if (conditionItem.ConditionTypeId == _leftObjectTypeId)
			{
				objectImageView.Image = conditionItem.HaveConditionImage ? _leftActiveImage : _leftInactiveImage;
				_leftObjectViewList.Add(objectImageView);
				_tvLeftCount.Text = string.Format(StringResources.LabelTotalAmount, _leftObjectViewList.Count);
			}
			else if (conditionItem.ConditionTypeId == _rightObjectTypeId)
			{
				objectImageView.Image = conditionItem.HaveConditionImage ? _rightActiveImage : _rightInactiveImage;
				_rightObjectViewList.Add(objectImageView);
				_tvRightCount.Text = string.Format(StringResources.LabelTotalAmount, _rightObjectViewList.Count);
			}
			_layoutImage.AddView(objectImageView);

			if (ObjectViewAdded != null)
				ObjectViewAdded(objectImageView, new EventArgs());
		}

		protected void UpdateActiveObjectLayout()
		{
			// Both icons reset to inactive first, so at most one side shows its active image, and
			// none when _activeObject matches neither id.
			_ivLeftImage.SetImageResource(_leftInactiveImage);
			_ivRightImage.SetImageResource(_rightInactiveImage);

			if (_activeObject == _leftObjectTypeId)
				_ivLeftImage.SetImageResource(_leftActiveImage);
			else if (_activeObject == _rightObjectTypeId)
				_ivRightImage.SetImageResource(_rightActiveImage);
		}
	}
	/// <summary>
	/// Builds a drag shadow from a copy of the image's drawable at a fixed size instead of the
	/// view's own size.
	/// </summary>
	public class ObjectDragShadowBuilder : View.DragShadowBuilder
	{
		private static Drawable _shadow;
		private int _width;
		private int _height;

		public ObjectDragShadowBuilder(ImageView view, int shadowWidth, int shadowHeight)
			: base((View)view)
		{
			// NewDrawable from the constant state gives a separate instance, so the SetBounds call
			// in the metrics callback does not resize the icon on screen.
			_shadow = view.Drawable.GetConstantState().NewDrawable();
			_width = shadowWidth;
			_height = shadowHeight;
		}
		public override void OnProvideShadowMetrics(global::Android.Graphics.Point outShadowSize, global::Android.Graphics.Point outShadowTouchPoint)
		{
			_shadow.SetBounds(0, 0, _width, _height);
			outShadowSize.Set(_width, _height);
			// A 30 by 30 shadow gives a touch point of (15, 60): centred horizontally and twice
			// the height down.
			outShadowTouchPoint.Set(_width / 2, _height * 2);
		}
		public override void OnDrawShadow(Canvas canvas)
		{
			_shadow.Draw(canvas);
		}
	}
	/// <summary>
	/// Marker drawn on the panel: a square icon followed by one line of text three times as wide,
	/// cut with an ellipsis at the end.
	/// </summary>
	public class InteractiveObjectView : LinearLayout
	{
		private ImageView _ivObjectImage;
		private TextView _tvObjectText;
		private readonly int _height;

		/// <summary>
		/// Setter-only: values are passed to the child views, not kept, and ignored while a child
		/// is null.
		/// </summary>
		public int Image { set { if (_ivObjectImage != null) _ivObjectImage.SetImageResource(value); } }
		public string Text { set { if (_tvObjectText != null) _tvObjectText.Text = value; } }
		/// <summary>
		/// Hold the condition's percentages alongside the pixel margins AddObject sets.
		/// </summary>
		public double TopPercent { get; set; }
		public double LeftPercent { get; set; }

		public InteractiveObjectView(Context context, int height) : base(context) { _height = height; IntializeView(context); }

		protected virtual void IntializeView(Context context)
		{
			Orientation = global::Android.Widget.Orientation.Horizontal;

			_ivObjectImage = new ImageView(context);
			_ivObjectImage.LayoutParameters = new LinearLayout.LayoutParams(_height, _height);
			_tvObjectText = new AndroidTextView(Context);
			_tvObjectText.LayoutParameters = new LinearLayout.LayoutParams(_height * 3, _height);
			_tvObjectText.Gravity = GravityFlags.Left;
			_tvObjectText.TextSize = 12;
			_tvObjectText.SetLines(1);
			_tvObjectText.Ellipsize = TextUtils.TruncateAt.End;

			AddView(_ivObjectImage);
			AddView(_tvObjectText);
			SetClipChildren(false);
		}
	}
}
