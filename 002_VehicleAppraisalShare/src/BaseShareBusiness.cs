/*
 * Shared base for the screen-specific business classes. It holds the screen, which supplies the
 * app instance, navigator, storage and HTTP client, and it works on the single
 * AppraisalInstance.Instance appraisal state. From there it opens an appraisal on its first
 * screen, counts wizard steps by role, refreshes the service domain from storage, decides the
 * customer-creation permission and posts soft-lock requests.
 */
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
	public abstract class BaseShareBusiness<TScreen>
		where TScreen : IScreen
	{
		protected TScreen Screen { get; private set; }

		protected BaseShareBusiness(TScreen screen) => Screen = screen;

		public void OpenAppraisal(Appraisal appraisal)
		{
			AppraisalInstance.Instance.Init(appraisal);
			// Salesperson-only users start on Customer and others on VehicleInfo. A valuer is then
			// moved to Pricing whatever the first choice was, so a user with both flags lands on
			// Pricing.
			ScreenType currentScreenType = Screen.AppInstance.CurrentUser.IsSalespersonOnly ? ScreenType.Customer : ScreenType.VehicleInfo;
			if (Screen.AppInstance.CurrentUser.IsValuer)
			{
				currentScreenType = ScreenType.Pricing;
			}

			Screen.Navigator.Navigate(Screen.InitScreen(currentScreenType), true);
		}

		/// <summary>
		/// A new appraisal for a salesperson-only user has one step. Otherwise there are 8 steps,
		/// or 9 in either of two cases. The first is a valuer entering a price in a new appraisal.
		/// The second is an existing appraisal opened by a valuer, or by a non-valuer whose
		/// OfferPrice is above 0. Example: an existing appraisal, a non-valuer and OfferPrice 0
		/// give 8.
		/// </summary>
		public uint GetTotalNumberOfSteps()
		{
			if (AppraisalInstance.Instance.IsNewInApp && Screen.AppInstance.CurrentUser.IsSalespersonOnly) return 1;

			uint totalSteps = 8;
			bool isEnteringInNewAppraisal = AppraisalInstance.Instance.IsNewInApp && Screen.AppInstance.CurrentUser.IsValuer ? AppraisalInstance.Instance.EnteringPriceInNewAppraisal : false;
			bool isSalesUserInExistingAppraisal = !AppraisalInstance.Instance.IsNewInApp ? !Screen.AppInstance.CurrentUser.IsValuer ? AppraisalInstance.Instance.OfferPrice > 0 : true : false;
			if (isEnteringInNewAppraisal || isSalesUserInExistingAppraisal)
			{
				totalSteps = 9;
			}

			return totalSteps;
		}

		public void UpdateServiceDomain(string dealerId)
		{
			if (string.IsNullOrEmpty(dealerId))
			{
				return;
			}

			// Only runs for a non-empty dealerId. The stored domain replaces
			// ServiceConstants.ServiceDomain only when one was saved; otherwise the current value
			// stays.
			string saveServiceDomain = Screen.AppStorage.GetValue("StorageKeyServiceDomain", "");
			if (!string.IsNullOrEmpty(saveServiceDomain))
			{
				ServiceConstants.ServiceDomain = saveServiceDomain;
			}
		}

		public bool CanCreateCustomerPermission()
		{
			// Creation is allowed when the stored setting is true. It is also allowed when the
			// organization or the customer of the current appraisal already has either id set.
			if (Screen.AppStorage.GetValue("StorageKeySettingAllowCreateCustomer", true))
			{
				return true;
			}

			if (AppraisalInstance.Instance.Organization != null &&
				(AppraisalInstance.Instance.Organization.ThirdPartyCustomerId != null || AppraisalInstance.Instance.Organization.CustomerId != null))
			{
				return true;
			}

			if (AppraisalInstance.Instance.Customer != null &&
				(AppraisalInstance.Instance.Customer.ThirdPartyCustomerId != null || AppraisalInstance.Instance.Customer.CustomerId != null))
			{
				return true;
			}

			return false;
		}

		public async Task AddSoftLock(AppraisalSoftLock softLock)
		{
			string tag = "ServiceSoftLockCreateTag";
			string url = ServiceConstants.ServiceSoftLocksUrl;
			// The response is not returned here; the post is only awaited under its tag.
			await Screen.Client.ExecutePost<SoftLockResponseObject>(tag, url, softLock);
		}

		public async Task ValidateDeleteSoftLock(AppraisalSoftLock softLock)
		{
			string tag = "ServiceSoftLockValidateDeleteTag";
			string url = ServiceConstants.ServiceSoftLockValidateDeleteUrl;
			await Screen.Client.ExecutePost<SoftLockValidateDeleteResponseObject>(tag, url, softLock);
		}
	}
}
