/*
 * Provides one lazily created AndroidApp through Instance, built on first access; the private
 * constructor means no other code can create another one.
 */
namespace VehicleAppraisal.Android
{
    public class AndroidApp: VehicleAppraisal.Share.BaseApp
    {
        #region Properties
        private static AndroidApp _instance;

        public static AndroidApp Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AndroidApp();
                }
                return _instance;
            }
        }
        #endregion

        #region Constructor
        private AndroidApp() : base()
        {

        }
        #endregion
    }
}
