/*
 * Implements IScreen for tests with no UI. Storage lives in memory, each TestScreen has its own
 * MemoryStorage, and the client is whatever the caller passes. Progress dialogs do nothing, and
 * error dialogs only append their text to Errors. DatabaseStorage and InitScreen return null, so
 * code under test must not need them.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Tests
{
    /// <summary>
    /// A screen for driving share-business classes without a device: storage in memory, a client
    /// of the caller's choice.
    /// </summary>
    class TestScreen : IScreen
    {
        /// <summary>
        /// An empty subclass gives AppInstance a BaseApp with no added behaviour.
        /// </summary>
        class TestApp : BaseApp
        {
        }

        /// <summary>
        /// The client may be left null for code that makes no server calls.
        /// </summary>
        public TestScreen(AppClient client = null)
        {
            Client = client;
        }

        public BaseApp AppInstance { get; } = new TestApp();
        public AppClient Client { get; }
        public IAppStorage AppStorage { get; } = new MemoryStorage();
        public BaseDatabaseStorage DatabaseStorage => null;
        public INavigator Navigator { get; set; }
        public IScreen InitScreen(ScreenType screenType) => null;
        public void ShowProgressDialog() { }
        public void DismissProgressDialog() { }
        public List<string> Errors { get; } = new List<string>();
        /// <summary>
        /// Errors are kept in order so tests can assert on messages instead of dialogs.
        /// </summary>
        public void ShowErrorDialog(string error) => Errors.Add(error);
        /// <summary>
        /// The path comes back unchanged and no image is read.
        /// </summary>
        public string GetImageString(string imagePath) => imagePath;

        class MemoryStorage : IAppStorage
        {
            readonly Dictionary<string, object> _values = new Dictionary<string, object>();

            /// <summary>
            /// A missing key yields defValue. A stored value of another type throws on unboxing:
            /// after SetValue("k", 1), GetValue("k", 1L) fails because a boxed int cannot be
            /// unboxed as long.
            /// </summary>
            T Get<T>(string key, T defValue) => _values.TryGetValue(key, out var value) ? (T)value : defValue;
            /// <summary>
            /// An existing key is overwritten, and the result is always true.
            /// </summary>
            bool Set(string key, object value) { _values[key] = value; return true; }

            public bool SetValue(string key, int value) => Set(key, value);
            public int GetValue(string key, int defValue) => Get(key, defValue);
            public bool SetValue(string key, double value) => Set(key, value);
            public double GetValue(string key, double defValue) => Get(key, defValue);
            public bool SetValue(string key, bool value) => Set(key, value);
            public bool GetValue(string key, bool defValue) => Get(key, defValue);
            public bool SetValue(string key, long value) => Set(key, value);
            public long GetValue(string key, long defValue) => Get(key, defValue);
            public bool SetValue(string key, float value) => Set(key, value);
            public float GetValue(string key, float defValue) => Get(key, defValue);
            public bool SetValue(string key, string value) => Set(key, value);
            public string GetValue(string key, string defValue = "") => Get(key, defValue);
            /// <summary>
            /// Returns false when the key was not present.
            /// </summary>
            public bool Remove(string key) => _values.Remove(key);
            public bool Contains(string key) => _values.ContainsKey(key);
        }
    }
}
