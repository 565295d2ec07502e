using Plugin.FirebasePushNotification;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Base App class, to hold logic between both platform
    /// </summary>
    public abstract class BaseApp
    {
        /// <summary>
        /// Hold the current user logged in this mobile devices
        /// </summary>
        public User CurrentUser { get; private set; }

        /// <summary>
        /// Flag to indicate the appraisal list item having been edited and ensure that the system is not loading the list again
        /// </summary>
        public bool ShouldNotReloadAfterSavingAppraisal { get; set; }

        /// <summary>
        /// Flag to indicate the compnay cluster has PPSR integration
        /// </summary>
        public bool PPSRIntegration { get; set; }

        /// <summary>
        /// protected constructor
        /// </summary>
        protected BaseApp() {
            // Starts with an empty User so CurrentUser is not null before anyone signs in.
            // SetCurrentUser(null) can still make it null later.
            CurrentUser = new User();
        }

        /// <summary>
        /// Set current user
        /// </summary>
        /// <param name="user"></param>
        public void SetCurrentUser(User user) {
            // The user is stored before the subscription calls run, so it is already set even if
            // one of those calls throws.
            CurrentUser = user;

            // Unsubscribe all push notification topic
            CrossFirebasePushNotification.Current.UnsubscribeAll();

            // Passing null signs out. The device is left with no topics, so it gets no user's
            // notifications.
            if (user != null) {
                // Subscribe user to a topic name: user right now
                CrossFirebasePushNotification.Current.Subscribe(user.UserId);
            }
        }
    }
}
