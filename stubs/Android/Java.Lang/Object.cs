// Stand-in for Mono.Android's Java.Lang.Object and the boxed Java value types (plain .NET, no JNI).
using System;
using System.Threading;

using Android.Runtime;

namespace Java.Lang
{
	public class Object : IJavaObject, IDisposable
	{
		static long _nextHandle;

		public Object()
		{
			Handle = new IntPtr(Interlocked.Increment(ref _nextHandle));
		}

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			Handle = handle == IntPtr.Zero ? new IntPtr(Interlocked.Increment(ref _nextHandle)) : handle;
		}

		public IntPtr Handle { get; private set; }

		public Class Class => new Class(GetType());

		public bool IsDisposed { get; private set; }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			IsDisposed = true;
		}

		public virtual string ToString_() => ToString();

		public static implicit operator Object(string value) => value == null ? null : new String(value);
		public static implicit operator Object(int value) => new Integer(value);
		public static implicit operator Object(long value) => new Long(value);
		public static implicit operator Object(bool value) => new Boolean(value);
		public static implicit operator Object(double value) => new Double(value);
		public static implicit operator Object(float value) => new Float(value);

		public static explicit operator string(Object value) => value?.ToString();
		public static explicit operator int(Object value) => Convert.ToInt32(Unbox(value));
		public static explicit operator long(Object value) => Convert.ToInt64(Unbox(value));
		public static explicit operator bool(Object value) => Convert.ToBoolean(Unbox(value));
		public static explicit operator double(Object value) => Convert.ToDouble(Unbox(value));
		public static explicit operator float(Object value) => Convert.ToSingle(Unbox(value));

		static object Unbox(Object value)
		{
			if (value is IJavaBox box)
				return box.Value;
			throw new InvalidCastException("Java object of type " + value?.GetType().Name + " holds no value");
		}

		/// <summary>Wraps any .NET value so it can be kept where a Java object is expected.</summary>
		public static Object FromObject(object value)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return o;
				case string s: return new String(s);
				case int i: return new Integer(i);
				case long l: return new Long(l);
				case bool b: return new Boolean(b);
				case double d: return new Double(d);
				case float f: return new Float(f);
				default: return new JavaObjectWrapper(value);
			}
		}
	}

	interface IJavaBox
	{
		object Value { get; }
	}

	/// <summary>Holds a .NET object, as JavaObject wrappers do in Xamarin.</summary>
	public sealed class JavaObjectWrapper : Object, IJavaBox
	{
		public JavaObjectWrapper(object instance) { Instance = instance; }
		public object Instance { get; }
		object IJavaBox.Value => Instance;
		public override string ToString() => Instance?.ToString();
		public override bool Equals(object obj) => obj is JavaObjectWrapper w && Equals(w.Instance, Instance);
		public override int GetHashCode() => Instance?.GetHashCode() ?? 0;
	}

	public abstract class Number : Object, IJavaBox
	{
		protected abstract object BoxedValue { get; }
		object IJavaBox.Value => BoxedValue;
		public int IntValue() => Convert.ToInt32(BoxedValue);
		public long LongValue() => Convert.ToInt64(BoxedValue);
		public double DoubleValue() => Convert.ToDouble(BoxedValue);
		public float FloatValue() => Convert.ToSingle(BoxedValue);
		public override string ToString() => Convert.ToString(BoxedValue, System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Number n && n.GetType() == GetType() && Equals(n.BoxedValue, BoxedValue);
		public override int GetHashCode() => BoxedValue.GetHashCode();
	}

	public sealed class Integer : Number
	{
		public Integer(int value) { Value = value; }
		public int Value { get; }
		protected override object BoxedValue => Value;
		public static string ToString(int value) => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public static int ParseInt(string value) => int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		public static Integer ValueOf(int value) => new Integer(value);
	}

	public sealed class Long : Number
	{
		public Long(long value) { Value = value; }
		public long Value { get; }
		protected override object BoxedValue => Value;
		public static string ToString(long value) => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		public static long ParseLong(string value) => long.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
	}

	public sealed class Double : Number
	{
		public Double(double value) { Value = value; }
		public double Value { get; }
		protected override object BoxedValue => Value;
	}

	public sealed class Float : Number
	{
		public Float(float value) { Value = value; }
		public float Value { get; }
		protected override object BoxedValue => Value;
	}

	public sealed class Boolean : Object, IJavaBox
	{
		public Boolean(bool value) { Value = value; }
		public bool Value { get; }
		object IJavaBox.Value => Value;
		public bool BooleanValue() => Value;
		public override string ToString() => Value ? "true" : "false";
		public override bool Equals(object obj) => obj is Boolean b && b.Value == Value;
		public override int GetHashCode() => Value.GetHashCode();
	}

	public sealed class Class : Object
	{
		readonly Type _type;

		public Class(Type type) { _type = type; }

		public static Class FromType(Type type) => new Class(type);

		public string SimpleName => _type.Name;
		public string Name => _type.FullName;
		public string CanonicalName => _type.FullName;

		public override string ToString() => "class " + _type.FullName;
		public override bool Equals(object obj) => obj is Class c && c._type == _type;
		public override int GetHashCode() => _type.GetHashCode();
	}

	public interface ICharSequence : IJavaObject, IDisposable, System.Collections.Generic.IEnumerable<char>
	{
		int Length();
		char CharAt(int index);
		ICharSequence SubSequenceFormatted(int start, int end);
	}

	public sealed class String : Object, ICharSequence, IJavaBox
	{
		readonly string _value;

		public String(string value) { _value = value ?? string.Empty; }

		object IJavaBox.Value => _value;
		public int Length() => _value.Length;
		public char CharAt(int index) => _value[index];
		public ICharSequence SubSequenceFormatted(int start, int end) => new String(_value.Substring(start, end - start));
		public System.Collections.Generic.IEnumerator<char> GetEnumerator() => _value.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _value.GetEnumerator();
		public override string ToString() => _value;
		public override bool Equals(object obj) => obj is String s && s._value == _value;
		public override int GetHashCode() => _value.GetHashCode();
	}

	public interface IRunnable : IJavaObject, IDisposable
	{
		void Run();
	}

	/// <summary>Runs an action; Xamarin's helper for passing delegates as IRunnable.</summary>
	public sealed class Runnable : Object, IRunnable
	{
		readonly Action _action;
		public Runnable(Action action) { _action = action; }
		public void Run() => _action?.Invoke();
	}

	public class Throwable : System.Exception
	{
		public Throwable() { }
		public Throwable(string message) : base(message) { }
		public Throwable(string message, System.Exception inner) : base(message, inner) { }
		public Throwable(IntPtr handle, JniHandleOwnership transfer) { }

		public void PrintStackTrace() => Console.Error.WriteLine(ToString());
		public string LocalizedMessage => Message;
	}

	public class Exception : Throwable
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
		public Exception(string message, System.Exception inner) : base(message, inner) { }
		public Exception(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException() { }
		public RuntimeException(string message) : base(message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException() { }
		public IllegalStateException(string message) : base(message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException() { }
		public IllegalArgumentException(string message) : base(message) { }
	}
}

namespace Java.Lang
{
	/// <summary>Java's String.format for the %s/%d/%f/%n$s forms that string resources use.</summary>
	public static class StringFormat
	{
		public static string Format(string format, params object[] args)
		{
			var sb = new System.Text.StringBuilder();
			int next = 0;
			for (int i = 0; i < format.Length; i++)
			{
				char c = format[i];
				if (c != '%' || i + 1 >= format.Length)
				{
					sb.Append(c);
					continue;
				}
				int j = i + 1;
				if (format[j] == '%') { sb.Append('%'); i = j; continue; }
				if (format[j] == 'n') { sb.Append('\n'); i = j; continue; }
				int argIndex = -1;
				int k = j;
				while (k < format.Length && char.IsDigit(format[k])) k++;
				if (k < format.Length && format[k] == '$' && k > j)
				{
					argIndex = int.Parse(format.Substring(j, k - j)) - 1;
					j = k + 1;
				}
				int specStart = j;
				while (j < format.Length && "0123456789.-+, #".IndexOf(format[j]) >= 0) j++;
				if (j >= format.Length) { sb.Append(format, i, format.Length - i); break; }
				string flags = format.Substring(specStart, j - specStart);
				char conv = format[j];
				object arg = argIndex >= 0 ? args[argIndex] : args[next++];
				switch (char.ToLowerInvariant(conv))
				{
					case 'd':
						sb.Append(System.Convert.ToInt64(arg, System.Globalization.CultureInfo.InvariantCulture).ToString(flags.Contains(",") ? "N0" : "D", System.Globalization.CultureInfo.CurrentCulture));
						break;
					case 'f':
						int dot = flags.IndexOf('.');
						int decimals = dot >= 0 ? int.Parse(flags.Substring(dot + 1)) : 6;
						sb.Append(System.Convert.ToDouble(arg, System.Globalization.CultureInfo.InvariantCulture).ToString((flags.Contains(",") ? "N" : "F") + decimals, System.Globalization.CultureInfo.CurrentCulture));
						break;
					default:
						sb.Append(arg?.ToString() ?? "null");
						break;
				}
				i = j;
			}
			return sb.ToString();
		}
	}
}
