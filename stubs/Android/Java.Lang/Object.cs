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
			// Handle is only the next value of a process-wide counter (1, 2, 3, ...), not a JNI
			// reference to a Java peer as in Mono.Android.
			Handle = new IntPtr(Interlocked.Increment(ref _nextHandle));
		}

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			// The transfer argument is ignored, whereas Mono.Android uses it to decide who
			// releases the JNI reference; a zero handle is replaced by a fresh counter value.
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
			// Disposing only sets IsDisposed, unlike Mono.Android, whose Dispose also releases the
			// JNI reference and sets Handle to zero.
			IsDisposed = true;
		}

		public static implicit operator Object(int value) => new Integer(value);
		public static implicit operator Object(double value) => new Double(value);

		public static explicit operator int(Object value) => Convert.ToInt32(Unbox(value));
		public static explicit operator double(Object value) => Convert.ToDouble(Unbox(value));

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
		public override string ToString() => Convert.ToString(BoxedValue, System.Globalization.CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Number n && n.GetType() == GetType() && Equals(n.BoxedValue, BoxedValue);
		public override int GetHashCode() => BoxedValue.GetHashCode();
	}

	public sealed class Integer : Number
	{
		public Integer(int value) { Value = value; }
		public int Value { get; }
		protected override object BoxedValue => Value;
	}

	public sealed class Long : Number
	{
		public Long(long value) { Value = value; }
		public long Value { get; }
		protected override object BoxedValue => Value;
		public static string ToString(long value) => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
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
		public override string ToString() => Value ? "true" : "false";
		public override bool Equals(object obj) => obj is Boolean b && b.Value == Value;
		public override int GetHashCode() => Value.GetHashCode();
	}

	public static class JavaSystem
	{
		public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}

	public sealed class Class : Object
	{
		readonly Type _type;

		public Class(Type type) { _type = type; }

		/// <summary>
		/// Names here are .NET type names, so ToString gives "class Java.Lang.Integer" where Java
		/// would report java.lang.Integer.
		/// </summary>
		public string SimpleName => _type.Name;

		public override string ToString() => "class " + _type.FullName;
		public override bool Equals(object obj) => obj is Class c && c._type == _type;
		public override int GetHashCode() => _type.GetHashCode();
	}

	public interface ICharSequence : IJavaObject, IDisposable, System.Collections.Generic.IEnumerable<char>
	{
		int Length();
		ICharSequence SubSequenceFormatted(int start, int end);
	}

	public sealed class String : Object, ICharSequence, IJavaBox
	{
		readonly string _value;

		public String(string value) { _value = value ?? string.Empty; }

		object IJavaBox.Value => _value;
		public int Length() => _value.Length;
		/// <summary>
		/// A bad range throws ArgumentOutOfRangeException from Substring, not a Java
		/// index-out-of-bounds exception.
		/// </summary>
		public ICharSequence SubSequenceFormatted(int start, int end) => new String(_value.Substring(start, end - start));
		public System.Collections.Generic.IEnumerator<char> GetEnumerator() => _value.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _value.GetEnumerator();
		public override string ToString() => _value;
		public override bool Equals(object obj) => obj is String s && s._value == _value;
		public override int GetHashCode() => _value.GetHashCode();
	}

	public class Throwable : System.Exception
	{
		public Throwable(string message) : base(message) { }

		public void PrintStackTrace() => Console.Error.WriteLine(ToString());
	}

	public class Exception : Throwable
	{
		public Exception(string message) : base(message) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException(string message) : base(message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException(string message) : base(message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException(string message) : base(message) { }
	}
}
