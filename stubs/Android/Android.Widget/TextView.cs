// Stand-in for Mono.Android's TextView and EditText: text, hint, error, colour, typeface and input
// settings are kept; every text change passes the input filters and raises the text-changed events
// and watchers, as on Android.
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
	public class TextView : View
	{
		public enum BufferType
		{
			Normal = 0
		}

		string _text = "";
		IInputFilter[] _filters = new IInputFilter[0];
		readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();
		Editable _editable;

		public TextView(Context context) : base(context)
		{
		}

		public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			ReadAttributes(attrs);
		}

		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
		{
			ReadAttributes(attrs);
		}

		protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		void ReadAttributes(IAttributeSet attrs)
		{
			if (attrs == null)
				return;
			var text = attrs.GetAttributeValue(null, "text");
			if (text != null)
				_text = Android.Content.Res.ResourceTable.ResolveText(text);
			var hint = attrs.GetAttributeValue(null, "hint");
			if (hint != null)
				Hint = Android.Content.Res.ResourceTable.ResolveText(hint);
			var maxLength = attrs.GetAttributeValue(null, "maxLength");
			if (maxLength != null)
				_filters = new IInputFilter[] { new InputFilterLengthFilter(int.Parse(maxLength, System.Globalization.CultureInfo.InvariantCulture)) };
			var inputType = attrs.GetAttributeValue(null, "inputType");
			if (inputType != null)
				InputType = ParseInputType(inputType);
			var color = attrs.GetAttributeValue(null, "textColor");
			// Only a literal colour or an @color/ reference is read here; other values, such as
			// theme attributes, keep the default, while Android resolves them.
			if (color != null && (color.StartsWith("#", StringComparison.Ordinal) || color.StartsWith("@color/", StringComparison.Ordinal)))
				CurrentTextColor = Android.Content.Res.ResourceTable.ParseColor(color);
		}

		static InputTypes ParseInputType(string value)
		{
			InputTypes result = InputTypes.Null;
			foreach (var part in value.Split('|'))
			{
				switch (part.Trim())
				{
					case "text": result |= InputTypes.ClassText; break;
					case "number": result |= InputTypes.ClassNumber; break;
					case "numberDecimal": result |= InputTypes.ClassNumber | InputTypes.NumberFlagDecimal; break;
					case "numberSigned": result |= InputTypes.ClassNumber | InputTypes.NumberFlagSigned; break;
					case "phone": result |= InputTypes.ClassPhone; break;
					case "textPassword": result |= InputTypes.ClassText | InputTypes.TextVariationPassword; break;
					case "textEmailAddress": result |= InputTypes.ClassText | InputTypes.TextVariationEmailAddress; break;
					case "textCapCharacters": result |= InputTypes.ClassText | InputTypes.TextFlagCapCharacters; break;
					case "textCapWords": result |= InputTypes.ClassText | InputTypes.TextFlagCapWords; break;
					case "textCapSentences": result |= InputTypes.ClassText | InputTypes.TextFlagCapSentences; break;
					case "textMultiLine": result |= InputTypes.ClassText | InputTypes.TextFlagMultiLine; break;
					case "textPersonName": result |= InputTypes.ClassText | InputTypes.TextVariationPersonName; break;
					case "date": result |= InputTypes.ClassDatetime; break;
				}
			}
			return result;
		}

		// Text

		public virtual string Text
		{
			get => _text;
			set => SetText(value, BufferType.Normal);
		}

		public void SetText(string text, BufferType type) => ReplaceText(text ?? "");

		public void SetText(ICharSequence text, BufferType type) => ReplaceText(text?.ToString() ?? "");

		/// <summary>Replaces the whole text: the filters see it as a replacement of the old text.</summary>
		void ReplaceText(string text)
		{
			string old = _text;
			string filtered = ApplyFilters(text, 0, old.Length);
			ChangeText(filtered, 0, old.Length, filtered.Length);
		}

		string ApplyFilters(string source, int dstart, int dend)
		{
			if (_filters.Length == 0)
				return source;
			ICharSequence current = new Java.Lang.String(source);
			foreach (var filter in _filters)
			{
				var result = filter.FilterFormatted(current, 0, current.Length(), new SpannableString(_text), dstart, dend);
				if (result != null)
					current = result;
			}
			return current.ToString();
		}

		void ChangeText(string text, int start, int before, int after)
		{
			bool same = text == _text;
			var oldSeq = new Java.Lang.String(_text);
			foreach (var w in _watchers.ToList())
				w.BeforeTextChanged(oldSeq, start, before, after);
			BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(_text, start, before, after));
			_text = text;
			// After every change the cursor sits at the end of the inserted text, so a whole-text
			// replacement leaves it at the end of the text, while Android's EditText.setText puts
			// the cursor at the start.
			SelectionStart = start + after;
			var newSeq = new Java.Lang.String(_text);
			OnTextChanged(newSeq, start, before, after);
			foreach (var w in _watchers.ToList())
				w.OnTextChanged(newSeq, start, before, after);
			TextChanged?.Invoke(this, new TextChangedEventArgs(_text, start, before, after));
			var editable = EditableText;
			foreach (var w in _watchers.ToList())
				w.AfterTextChanged(editable);
			AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
			if (!same)
				RequestLayout();
		}

		protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
		{
		}

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		public IEditable EditableText => _editable ?? (_editable = new Editable(this));

		/// <summary>
		/// A null array throws ArgumentNullException here; Android throws IllegalArgumentException.
		/// </summary>
		public void SetFilters(IInputFilter[] filters) => _filters = filters ?? throw new ArgumentNullException(nameof(filters));

		// Hint and error

		public string Hint { get; set; }

		public string Error { get; set; }

		// Appearance (kept, not drawn)

		public int CurrentTextColor { get; private set; } = Color.Black;
		public void SetTextColor(Color color) => CurrentTextColor = color;

		public Typeface Typeface { get; set; } = Typeface.Default;

		public float TextSize { get; set; } = 28f;

		public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;
		public TextUtils.TruncateAt Ellipsize { get; set; }
		public int MaxLines { get; private set; } = int.MaxValue;
		public int MinLines { get; private set; }
		public bool IsSingleLine { get; private set; }

		public void SetMinLines(int minLines) => MinLines = minLines;
		public void SetLines(int lines) { MinLines = lines; MaxLines = lines; }
		public void SetSingleLine(bool singleLine) { IsSingleLine = singleLine; if (singleLine) MaxLines = 1; }
		public int MinWidth { get; private set; }
		public int MaxWidth { get; private set; } = int.MaxValue;

		public void SetMinWidth(int pixels) => MinWidth = pixels;
		public void SetMaxWidth(int pixels) => MaxWidth = pixels;
		public void SetWidth(int pixels)
		{
			MinWidth = MaxWidth = pixels;
			LayoutParameters = new ViewGroup.LayoutParams(pixels, LayoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent);
		}

		// Input

		public InputTypes InputType { get; set; } = InputTypes.Null;
		public ImeAction ImeOptions { get; set; }

		/// <summary>The cursor: after the last change, or where SetSelection put it.</summary>
		public int SelectionStart { get; private set; }

		internal void SetSelectionRange(int start, int stop)
		{
			// This throws .NET's IndexOutOfRangeException, whereas Android throws Java's
			// IndexOutOfBoundsException; the stop value is checked but not kept.
			if (start < 0 || start > _text.Length || stop < 0 || stop > _text.Length)
				throw new IndexOutOfRangeException("setSpan (" + start + " ... " + stop + ") ends beyond length " + _text.Length);
			SelectionStart = start;
		}

		/// <summary>The editable view of the text; every edit goes through the text view.</summary>
		sealed class Editable : Java.Lang.Object, IEditable
		{
			readonly TextView _owner;

			public Editable(TextView owner) { _owner = owner; }

			string Text => _owner._text;
			public int Length() => Text.Length;
			public ICharSequence SubSequenceFormatted(int start, int end) => new Java.Lang.String(Text.Substring(start, end - start));
			public IEnumerator<char> GetEnumerator() => Text.GetEnumerator();
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => Text.GetEnumerator();
			public override string ToString() => Text;
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Focusable = true;
			FocusableInTouchMode = true;
			Clickable = true;
		}

		public void SetSelection(int index) => SetSelectionRange(index, index);

		/// <summary>
		/// Typing into an edit text: focus, then the text is replaced as the user would type it. As on
		/// Android, typed input hides the error shown on the field unless a text listener set a new one.
		/// </summary>
		public void Type(string text)
		{
			RequestFocus();
			var error = Error;
			Text = text;
			if (error != null && ReferenceEquals(Error, error))
				Error = null;
		}
	}
}

namespace Android.Graphics
{
	[Flags]
	public enum PaintFlags
	{
		AntiAlias = 1
	}
}
