/*
 * A typed key-value store in which each SetValue reports success as a bool and each getter takes a
 * fallback value, optional only for string. Overloads resolve by argument type: GetValue(key, 0)
 * picks int, 0.0 picks double, 0f picks float and 0L picks long.
 */
namespace VehicleAppraisal.Share
{
    public interface IAppStorage
    {
        bool SetValue(string key, int value);
        int GetValue(string key, int defValue);
        bool SetValue(string key, double value);
        double GetValue(string key, double defValue);
        bool SetValue(string key, bool value);
        bool GetValue(string key, bool defValue);
        bool SetValue(string key, long value);
        long GetValue(string key, long defValue);
        bool SetValue(string key, float value);
        float GetValue(string key, float defValue);
        bool SetValue(string key, string value);
        string GetValue(string key, string defValue = "");
        bool Remove(string key);
        bool Contains(string key);
    }
}
