// Stand-in for Mono.Android's Java.Util types (Calendar, Locale, ArrayList) over .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Java.Util
{
	public enum CalendarField
	{
		Era = 0,
		Year = 1,
		Month = 2,
		WeekOfYear = 3,
		DayOfMonth = 5,
		DayOfYear = 6,
		DayOfWeek = 7,
		HourOfDay = 11,
		Hour = 10,
		Minute = 12,
		Second = 13,
		Millisecond = 14
	}

	public sealed class Locale : Java.Lang.Object
	{
		public Locale(string language, string country)
		{
			Language = language ?? "";
			Country = country ?? "";
		}

		public string Language { get; }
		public string Country { get; }

		public static Locale Default
		{
			get
			{
				var culture = CultureInfo.CurrentCulture;
				string country = "";
				try { country = new RegionInfo(culture.Name).TwoLetterISORegionName; } catch (ArgumentException) { }
				return new Locale(culture.TwoLetterISOLanguageName, country);
			}
		}

		public override string ToString() => string.IsNullOrEmpty(Country) ? Language : Language + "_" + Country;
	}

	/// <summary>Gregorian calendar over a local DateTime; months are 0-based as in Java.</summary>
	public class Calendar : Java.Lang.Object
	{
		DateTime _value;

		protected Calendar()
		{
			_value = DateTime.Now;
		}

		public static Calendar GetInstance(Locale locale) => new Calendar();

		public int Get(CalendarField field)
		{
			switch (field)
			{
				case CalendarField.Year: return _value.Year;
				case CalendarField.Month: return _value.Month - 1;
				case CalendarField.DayOfMonth: return _value.Day;
				case CalendarField.DayOfYear: return _value.DayOfYear;
				case CalendarField.DayOfWeek: return (int)_value.DayOfWeek + 1;
				case CalendarField.HourOfDay: return _value.Hour;
				case CalendarField.Hour: return _value.Hour % 12;
				case CalendarField.Minute: return _value.Minute;
				case CalendarField.Second: return _value.Second;
				case CalendarField.Millisecond: return _value.Millisecond;
				// Weeks here always start on Sunday, and week 1 is the week holding 1 January;
				// Java's Calendar takes both rules from the locale passed to GetInstance, which
				// this stub ignores.
				case CalendarField.WeekOfYear: return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(_value, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
				case CalendarField.Era: return 1;
				default: throw new ArgumentOutOfRangeException(nameof(field));
			}
		}
	}

	public class ArrayList : Java.Lang.Object, IList
	{
		readonly List<object> _items = new List<object>();

		public ArrayList() { }

		public bool Add(Java.Lang.Object item) { _items.Add(item); return true; }
		int IList.Add(object value) { _items.Add(value); return _items.Count - 1; }
		public void Clear() => _items.Clear();
		public bool Contains(object value) => _items.Contains(value);
		public int IndexOf(object value) => _items.IndexOf(value);
		public void Insert(int index, object value) => _items.Insert(index, value);
		public void Remove(object value) => _items.Remove(value);
		public void RemoveAt(int index) => _items.RemoveAt(index);
		public object this[int index] { get => _items[index]; set => _items[index] = value; }
		public bool IsFixedSize => false;
		public bool IsReadOnly => false;
		public int Count => _items.Count;
		public bool IsSynchronized => false;
		public object SyncRoot => _items;
		public void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
		public IEnumerator GetEnumerator() => _items.GetEnumerator();
	}
}
