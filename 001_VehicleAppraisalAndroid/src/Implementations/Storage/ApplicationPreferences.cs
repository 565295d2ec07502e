/*
 * Stores key-value settings in the app's default Android shared preferences. Each typed SetValue
 * opens a fresh editor, writes one entry and commits it synchronously. Each GetValue returns the
 * stored value, or the given default when the key is absent. A key has to be read back with the
 * same type it was written with, since Android throws on a type mismatch.
 */
using System;
using Android.Content;
using Android.Preferences;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android.Implementations.Storage
{
    /// <summary>
    /// IAppStorage over the app's default shared preferences, so stored settings and the login
    /// survive a restart. Every Set and Remove commits at once and returns whether the write
    /// succeeded.
    /// </summary>
    public class ApplicationPreferences : IAppStorage
    {
        private readonly ISharedPreferences _preferences;

        public ApplicationPreferences(Context context)
        {
            // Every instance built from the same app context reads and writes the same default
            // preferences file.
            _preferences = PreferenceManager.GetDefaultSharedPreferences(context);
        }

        #region IAppStorage implementation
        public bool SetValue(string key, int value)
        {
            // Commit writes before returning and gives false if the write failed.
            return _preferences.Edit().PutInt(key, value).Commit();
        }

        public int GetValue(string key, int defValue)
        {
            return _preferences.GetInt(key, defValue);
        }

        /// <summary>
        /// Shared preferences have no double type, so the value is kept as its 64-bit pattern,
        /// which round-trips exactly.
        /// </summary>
        public bool SetValue(string key, double value)
        {
            // For example, 1.5 is stored as the long 0x3FF8000000000000; reading this key with the
            // long overload returns that raw pattern, not 1.
            return _preferences.Edit().PutLong(key, BitConverter.DoubleToInt64Bits(value)).Commit();
        }

        public double GetValue(string key, double defValue)
        {
            // A missing key returns defValue directly, without a round trip through its bit
            // pattern.
            if (!_preferences.Contains(key))
            {
                return defValue;
            }

            return BitConverter.Int64BitsToDouble(_preferences.GetLong(key, BitConverter.DoubleToInt64Bits(defValue)));
        }

        public bool SetValue(string key, bool value)
        {
            return _preferences.Edit().PutBoolean(key, value).Commit();
        }

        public bool GetValue(string key, bool defValue)
        {
            return _preferences.GetBoolean(key, defValue);
        }

        public bool SetValue(string key, long value)
        {
            return _preferences.Edit().PutLong(key, value).Commit();
        }

        public long GetValue(string key, long defValue)
        {
            return _preferences.GetLong(key, defValue);
        }

        public bool SetValue(string key, float value)
        {
            return _preferences.Edit().PutFloat(key, value).Commit();
        }

        public float GetValue(string key, float defValue)
        {
            return _preferences.GetFloat(key, defValue);
        }

        public bool SetValue(string key, string value)
        {
            return _preferences.Edit().PutString(key, value).Commit();
        }

        public string GetValue(string key, string defValue = "")
        {
            return _preferences.GetString(key, defValue);
        }

        public bool Remove(string key)
        {
            // Removes the key whatever type it was stored with.
            return _preferences.Edit().Remove(key).Commit();
        }

        public bool Contains(string key)
        {
            return _preferences.Contains(key);
        }
        #endregion
    }
}
