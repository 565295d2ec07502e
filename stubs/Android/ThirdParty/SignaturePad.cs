// Stand-in for Xamarin.Controls.SignaturePad (SignaturePadView), which no registry serves here.
// It keeps the strokes from touch events (down starts one, move adds points, up ends it), the
// caption, prompt and clear label as child views (tapping the clear label clears the pad) and gives
// the signature back as a Bitmap of the strokes' size; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Xamarin.Controls
{
	public class SignaturePadView : RelativeLayout
	{
		readonly List<List<PointF>> _strokes = new List<List<PointF>>();
		List<PointF> _currentStroke;

		public SignaturePadView(Context context) : base(context)
		{
			Initialize();
		}

		public SignaturePadView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public SignaturePadView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize();
		}

		void Initialize()
		{
			BackgroundImageView = new ImageView(Context);
			AddView(BackgroundImageView);

			SignatureLine = new View(Context);
			SignatureLine.SetBackgroundColor(Color.Gray);
			AddView(SignatureLine);

			Caption = new TextView(Context) { Text = "Sign here" };
			AddView(Caption);

			SignaturePrompt = new TextView(Context) { Text = "X" };
			AddView(SignaturePrompt);

			ClearLabel = new TextView(Context) { Text = "Clear", Visibility = ViewStates.Invisible };
			ClearLabel.Click += (sender, e) => Clear();
			AddView(ClearLabel);
		}

		public ImageView BackgroundImageView { get; private set; }
		public View SignatureLine { get; private set; }
		public TextView Caption { get; private set; }
		public TextView SignaturePrompt { get; private set; }
		public TextView ClearLabel { get; private set; }

		public Color StrokeColor { get; set; } = Color.Black;
		public float StrokeWidth { get; set; } = 2f;

		public string CaptionText
		{
			get => Caption.Text;
			set => Caption.Text = value;
		}

		public string SignaturePromptText
		{
			get => SignaturePrompt.Text;
			set => SignaturePrompt.Text = value;
		}

		public string ClearLabelText
		{
			get => ClearLabel.Text;
			set => ClearLabel.Text = value;
		}

		Color _signatureLineColor = Color.Gray;
		public Color SignatureLineColor
		{
			get => _signatureLineColor;
			set
			{
				_signatureLineColor = value;
				SignatureLine.SetBackgroundColor(value);
			}
		}

		public bool IsBlank => _strokes.Count == 0;

		public event EventHandler StrokeCompleted;
		public event EventHandler Cleared;

		public void Clear()
		{
			_strokes.Clear();
			_currentStroke = null;
			UpdateUi();
			Cleared?.Invoke(this, EventArgs.Empty);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (!Enabled)
				return base.OnTouchEvent(e);

			var point = new PointF(e.GetX(), e.GetY());
			switch (e.Action)
			{
				case MotionEventActions.Down:
					_currentStroke = new List<PointF> { point };
					_strokes.Add(_currentStroke);
					UpdateUi();
					return true;
				case MotionEventActions.Move:
					_currentStroke?.Add(point);
					return true;
				case MotionEventActions.Up:
					if (_currentStroke == null)
						return false;
					_currentStroke.Add(point);
					_currentStroke = null;
					StrokeCompleted?.Invoke(this, EventArgs.Empty);
					return true;
				default:
					return false;
			}
		}

		void UpdateUi()
		{
			ClearLabel.Visibility = IsBlank ? ViewStates.Invisible : ViewStates.Visible;
			SignaturePrompt.Visibility = IsBlank ? ViewStates.Visible : ViewStates.Invisible;
		}

		/// <summary>The signature cropped to its strokes (plus the stroke width); null when the pad is blank.</summary>
		public Bitmap GetImage(bool shouldCrop = true)
		{
			if (IsBlank)
				return null;
			var points = _strokes.SelectMany(stroke => stroke).ToList();
			float pad = StrokeWidth;
			int width = shouldCrop ? (int)Math.Ceiling(points.Max(p => p.X) - points.Min(p => p.X) + 2 * pad) : Width;
			int height = shouldCrop ? (int)Math.Ceiling(points.Max(p => p.Y) - points.Min(p => p.Y) + 2 * pad) : Height;
			// The bitmap only takes the strokes' size and stays transparent: neither the strokes
			// nor StrokeColor are painted into it, unlike the library's GetImage, which renders
			// the signature into the image it returns.
			return Bitmap.CreateBitmap(Math.Max(1, width), Math.Max(1, height), Bitmap.Config.Argb8888);
		}
	}
}
