// Stand-in for Mono.Android's Android.Text: input types, filters, watchers, editable text and spans.
using System;
using System.Collections;
using System.Collections.Generic;

using Java.Lang;

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		Null = 0,
		ClassText = 1,
		ClassNumber = 2,
		ClassPhone = 3,
		ClassDatetime = 4,
		TextFlagCapCharacters = 4096,
		TextFlagCapWords = 8192,
		TextFlagCapSentences = 16384,
		TextFlagMultiLine = 131072,
		TextVariationNormal = 0,
		TextVariationEmailAddress = 32,
		TextVariationPersonName = 96,
		TextVariationPassword = 128,
		NumberFlagSigned = 4096,
		NumberFlagDecimal = 8192
	}

	[Flags]
	public enum SpanTypes
	{
		ExclusiveExclusive = 33
	}

	public interface INoCopySpan : Android.Runtime.IJavaObject
	{
	}

	public interface ISpanned : ICharSequence
	{
	}

	public interface ISpannable : ISpanned
	{
	}

	public interface IEditable : ISpannable
	{
	}

	public interface IInputFilter : Android.Runtime.IJavaObject
	{
		ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
	}

	/// <summary>Keeps at most Max characters; a change that would go past it is cut to what fits.</summary>
	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		public InputFilterLengthFilter(int max)
		{
			Max = max;
		}

		public int Max { get; }

		/// <summary>
		/// Unlike Android's LengthFilter, the cut never steps back to keep a surrogate pair whole.
		/// Example: with Max 5, dest "abc", nothing replaced and "xyz" typed, keep = 5 - (3 - 0) =
		/// 2, which is less than 3, so "xy" is returned.
		/// </summary>
		public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			int keep = Max - (dest.Length() - (dend - dstart));
			if (keep <= 0)
				return new Java.Lang.String("");
			if (keep >= end - start)
				return null;
			return source.SubSequenceFormatted(start, start + keep);
		}
	}

	public interface ITextWatcher : INoCopySpan
	{
		void AfterTextChanged(IEditable s);
		void BeforeTextChanged(ICharSequence s, int start, int count, int after);
		void OnTextChanged(ICharSequence s, int start, int before, int count);
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
		{
			Text = text;
			Start = start;
			BeforeCount = beforeCount;
			AfterCount = afterCount;
		}

		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(IEditable editable)
		{
			Editable = editable;
		}

		public IEditable Editable { get; }
	}

	/// <summary>Text with spans; spans are kept by their ranges, the text itself is plain.</summary>
	public class SpannableString : Java.Lang.Object, ISpannable
	{
		readonly string _text;
		readonly Dictionary<Java.Lang.Object, (int Start, int End, SpanTypes Flags)> _spans = new Dictionary<Java.Lang.Object, (int, int, SpanTypes)>();

		public SpannableString(string source) { _text = source ?? ""; }

		public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
		{
			// This throws System.IndexOutOfRangeException, where Android throws
			// IndexOutOfBoundsException.
			if (start < 0 || end > _text.Length || start > end)
				throw new IndexOutOfRangeException("span " + start + ".." + end + " outside text of length " + _text.Length);
			_spans[what] = (start, end, flags);
		}

		public int Length() => _text.Length;
		public ICharSequence SubSequenceFormatted(int start, int end) => new Java.Lang.String(_text.Substring(start, end - start));
		public IEnumerator<char> GetEnumerator() => _text.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => _text.GetEnumerator();
		public override string ToString() => _text;
	}

	public class TextPaint : Android.Graphics.Paint
	{
		public TextPaint() { }
	}

	public static class TextUtils
	{
		public enum TruncateAt
		{
			End = 2
		}
	}

	namespace Style
	{
		public class CharacterStyle : Java.Lang.Object
		{
		}

		public class ForegroundColorSpan : CharacterStyle
		{
			public ForegroundColorSpan(Android.Graphics.Color color) { ForegroundColor = color.ToArgb(); }
			public int ForegroundColor { get; }
		}
	}

	namespace Method
	{
		/// <summary>Nothing uses it; it keeps the namespace the app imports.</summary>
		public interface IMovementMethod : Android.Runtime.IJavaObject
		{
		}
	}
}
