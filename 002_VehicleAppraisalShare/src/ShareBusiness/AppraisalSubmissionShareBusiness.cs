/*
 * Sends a vehicle appraisal, and the records it depends on, to the service one request per call.
 * SubmitNewAppraisal and SaveExistingAppraisal both read the shared AppraisalInstance.Instance
 * state. Each validates the customer and vehicle, navigating back to the matching screen on
 * failure. Each then walks a fixed order (organization, customer, vehicle, appraisal), awaits the
 * first pending create or update and returns. Each update step sets the record's IsUpdated flag
 * before its request, so a later call passes that step. RemoveSoftLock releases the edit lock by
 * service or third-party appraisal id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Share.ShareBusiness
{
	/// <summary>
	/// Requests go through the screen's Client, and failures go through its dialogs and Navigator.
	/// Apart from locationId, every value comes from the static AppraisalInstance.Instance rather
	/// than from parameters.
	/// </summary>
	public class AppraisalSubmissionShareBusiness : BaseShareBusiness<IScreen>
	{
		public AppraisalSubmissionShareBusiness(IScreen screen) : base(screen)
		{
		}

		/// <summary>
		/// Does nothing unless the current appraisal is flagged new in the app. Each call either
		/// navigates, shows an error, or awaits exactly one request and returns. The appraisal POST
		/// happens only on a call where the organization, customer and vehicle need no further
		/// create or update. The progress dialog is dismissed only on the navigation and error
		/// paths, not after a request.
		/// </summary>
		public async Task SubmitNewAppraisal(int locationId)
		{
			// Read once up front and used later to stamp the appraiser and valuer usernames on the
			// new appraisal.
			var user = Screen.AppInstance.CurrentUser;

			if (AppraisalInstance.Instance.IsNewInApp)
			{
				// Checks run in a set order: customer data, then the create-customer permission,
				// then vehicle data. The first failure wins and navigates to the screen for that
				// data.
				if (!AppraisalInstance.Instance.IsCustomerValidated())
				{
					Screen.DismissProgressDialog();
					Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.NewAppraisalCustomer), true);
					return;
				}
				else if (!CanCreateCustomerPermission())
				{
					Screen.DismissProgressDialog();
					AppraisalInstance.Instance.DisplayCreateCustomerPermissionError = true;
					Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.NewAppraisalCustomer), true);
					return;
				}
				else if (!AppraisalInstance.Instance.IsVehicleValidated())
				{
					Screen.DismissProgressDialog();
					Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.NewAppraisalVehicle), true);
					return;
				}

				var organization = AppraisalInstance.Instance.Organization;
				if (organization != null)
				{
					// A null or non-positive CustomerId means the organization is not yet created,
					// so it is posted and the method returns. An existing organization is put
					// once: IsUpdated is set before the request, so a later call skips this
					// branch, and IsAdded skips it too.
					if (organization.CustomerId == null || organization.CustomerId <= 0)
					{
						await CreateOrganization(organization);
						return;
					}
					else if (!organization.IsUpdated && !organization.IsAdded)
					{
						organization.IsUpdated = true;
						await UpdateCustomer(organization);
						return;
					}
				}

				var customer = AppraisalInstance.Instance.Customer;
				// A customer is required even when an organization is present, because this check
				// runs after the organization step either way.
				if (customer == null)
				{
					Screen.DismissProgressDialog();
					Screen.ShowErrorDialog(StringResources.ErrorCustomerRequired);
					return;
				}

				// Applies the same create-or-update-once rule as the organization to the
				// individual customer.
				if (customer.CustomerId == null || customer.CustomerId <= 0)
				{
					await CreateCustomer(customer);
					return;
				}
				else if (!customer.IsUpdated && !customer.IsAdded)
				{
					customer.IsUpdated = true;
					await UpdateCustomer(customer);
					return;
				}

				var vehicle = AppraisalInstance.Instance.Vehicle;
				if (vehicle == null)
				{
					Screen.DismissProgressDialog();
					Screen.ShowErrorDialog(StringResources.ErrorVehicleRequired);
					return;
				}

				// Runs on every call that reaches this point, before the vehicle request or the
				// appraisal build.
				AppraisalInstance.Instance.MapResultItemsToPricings();

				// A VehicleId of 0 means the vehicle is not yet created. Its owner is the
				// organization when that has an id, otherwise the customer, so an organization
				// owner takes precedence.
				if (vehicle.VehicleId == 0)
				{
					if (organization != null && organization.CustomerId != null)
					{
						vehicle.OwnerCustomerId = organization.CustomerId;
					}
					else if (customer != null && customer.CustomerId != null)
					{
						vehicle.OwnerCustomerId = customer.CustomerId;
					}

					await CreateVehicle(vehicle);
					return;
				}
				else if (!vehicle.IsUpdated && !vehicle.IsAdded)
				{
					vehicle.IsUpdated = true;
					await UpdateVehicle(vehicle);
					return;
				}

				// A non-positive locationId, such as 0 or -1, stops the submission with the
				// location-required error.
				if (locationId > 0)
				{
					// Status is fixed at 1, and InsightStatus falls back to 1 when AppraisalStatus
					// is null. The remaining fields are copied straight from the shared instance.
					var appraisal = new Appraisal()
					{
						Status = 1,
						IsMailNotify = true,
						ThirdPartyVehicledId = AppraisalInstance.Instance.ThirdPartyVehicleId,
						ThirdPartyAppraisalId = AppraisalInstance.Instance.ThirdPartyAppraisalId,
						ThirdPartyOwnerCustomerId = AppraisalInstance.Instance.ThirdPartyCustomerId,
						VehicleId = vehicle.VehicleId,
						LocationId = locationId,
						BaseValue = AppraisalInstance.Instance.BaseValue,
						OtherValue = AppraisalInstance.Instance.OtherValue,
						AppraisalPrice = AppraisalInstance.Instance.AppraisalValue,
						SignatureImage = AppraisalInstance.Instance.Signature,
						UpholsteryType = AppraisalInstance.Instance.UpholsteryTypeId,
						OverallCondition = AppraisalInstance.Instance.OverallConditionId,
						FloormatCondition = AppraisalInstance.Instance.FloormatConditionId,
						ParcelShelfCondition = AppraisalInstance.Instance.ParcelShelfConditionId,
						EstimatedConditioningCost = AppraisalInstance.Instance.EstimatedConditioningCost,
						ActualConditioningCost = AppraisalInstance.Instance.ActualConditioningCost,
						MechanicalCost = AppraisalInstance.Instance.MechanicalCost,
						MechanicalNote = AppraisalInstance.Instance.MechanicalNote,
						OfferPrice = AppraisalInstance.Instance.OfferPrice,
						NoOfStar = AppraisalInstance.Instance.NoOfStar,
						IsCarPresent = AppraisalInstance.Instance.IsCarPresent,
						WeatherCondition = AppraisalInstance.Instance.WeatherConditionId,
						Condition = AppraisalInstance.Instance.VehicleConditionId,
						TestDriveNote = AppraisalInstance.Instance.TestDriveNote,
						AppraisalNote = AppraisalInstance.Instance.AppraisalNote,
						IsEncumbered = AppraisalInstance.Instance.IsEncumbered,
						Financier = AppraisalInstance.Instance.Financier,
						OutstandingAmount = AppraisalInstance.Instance.OutstandingAmount,
						MonthlyRepaymentAmount = AppraisalInstance.Instance.MonthlyRepaymentAmount,
						Salesperson = AppraisalInstance.Instance.Salesperson,
						ExteriorBodyStyleId = AppraisalInstance.Instance.ExteriorBodyStyleId,
						InteriorNoOfSeatId = AppraisalInstance.Instance.InteriorNoOfSeatsId,
						InsightStatus = AppraisalInstance.Instance.AppraisalStatus ?? 1
					};
					// Uses the same owner precedence as the vehicle: organization first, then
					// customer. If neither has an id, OwnerCustomerId keeps its default.
					if (organization != null && organization.CustomerId != null)
					{
						appraisal.OwnerCustomerId = organization.CustomerId.Value;
					}
					else if (customer != null && customer.CustomerId != null)
					{
						appraisal.OwnerCustomerId = customer.CustomerId.Value;
					}

					// Each collection is attached only when it has at least one item. A null or
					// empty list leaves the appraisal property at its default.
					if (AppraisalInstance.Instance.ExteriorConditionList?.Count > 0)
					{
						appraisal.ExteriorConditions = AppraisalInstance.Instance.ExteriorConditionList;
					}
					if (AppraisalInstance.Instance.InteriorConditionList?.Count > 0)
					{
						appraisal.InteriorConditions = AppraisalInstance.Instance.InteriorConditionList;
					}
					if (AppraisalInstance.Instance.TyreConditionList?.Count > 0)
					{
						appraisal.TyreConditions = AppraisalInstance.Instance.TyreConditionList;
					}
					if (AppraisalInstance.Instance.InclusionList?.Count > 0)
					{
						appraisal.Inclusions = AppraisalInstance.Instance.InclusionList;
					}
					if (AppraisalInstance.Instance.OptionList?.Count > 0)
					{
						appraisal.Options = AppraisalInstance.Instance.OptionList;
					}
					if (AppraisalInstance.Instance.Suppliers?.Count > 0)
					{
						appraisal.Suppliers = AppraisalInstance.Instance.Suppliers;
					}
					if (AppraisalInstance.Instance.AppraisalAppraisers?.Count > 0)
					{
						appraisal.AppraisalAppraisers = AppraisalInstance.Instance.AppraisalAppraisers;
					}
					if (AppraisalInstance.Instance.AppraisalValuers?.Count > 0)
					{
						appraisal.AppraisalValuers = AppraisalInstance.Instance.AppraisalValuers;
					}
					if (AppraisalInstance.Instance.IsTestDrive != null)
					{
						appraisal.IsTestDrive = AppraisalInstance.Instance.IsTestDrive;
					}

					// The user is stamped as appraiser when they hold the appraiser role and
					// either no appraiser entry has Status 1 or an entry names them. Example:
					// entries [{Status 0, "u2"}] make isReadOnlyAppraisers true, so user "u1" is
					// stamped. Entries [{Status 1, "u2"}] make both flags false, so "u1" is not
					// stamped.
					bool isReadOnlyAppraisers = appraisal.AppraisalAppraisers == null || !appraisal.AppraisalAppraisers.Any(appraiser => appraiser.Status == 1);
					bool isAssignedToCurrentUserAppraisers = appraisal.AppraisalAppraisers != null && appraisal.AppraisalAppraisers.Any(appraiser => appraiser.AppraiserName == user.Username);
					if (string.IsNullOrEmpty(appraisal.AppraisedByUserName) && user.IsAppraiser && (isReadOnlyAppraisers || isAssignedToCurrentUserAppraisers))
					{
						appraisal.AppraisedByUserName = user.Username;
					}

					// Valuers follow the same rule against the valuer entries, plus OfferPrice
					// must be above zero. A valuer who has not entered an offer is therefore not
					// recorded.
					bool isReadOnlyValuers = appraisal.AppraisalValuers == null || !appraisal.AppraisalValuers.Any(valuer => valuer.Status == 1);
					bool isAssignedToCurrentUserValuers = appraisal.AppraisalValuers != null && appraisal.AppraisalValuers.Any(valuer => valuer.ValuerUserName == user.Username);
					if (string.IsNullOrEmpty(appraisal.ValuedByUserName) && user.IsValuer && (isReadOnlyValuers || isAssignedToCurrentUserValuers) && AppraisalInstance.Instance.OfferPrice > 0)
					{
						appraisal.ValuedByUserName = user.Username;
					}

					await CreateAppraisal(appraisal);
				}
				else
				{
					Screen.DismissProgressDialog();
					Screen.ShowErrorDialog(StringResources.ErrorLocationRequired);
				}
			}
		}

		/// <summary>
		/// Each helper awaits one client call with a tag string, a URL and the body; no result is
		/// used here.
		/// </summary>
		private async Task CreateOrganization(Customer organization)
		{
			await Screen.Client.ExecutePost<OrganizationCreateResponseObject>("ServiceOrganizationCreateTag", ServiceConstants.ServiceCustomersUrl, organization);
		}

		private async Task CreateCustomer(Customer customer)
		{
			await Screen.Client.ExecutePost<CustomerCreateResponseObject>("ServiceCustomerCreateTag", ServiceConstants.ServiceCustomersUrl, customer);
		}

		private async Task UpdateCustomer(Customer customer)
		{
			// The update URL appends the id to the collection URL; for example, CustomerId 42
			// gives "<customers url>/42".
			var url = string.Format("{0}/{1}", ServiceConstants.ServiceCustomersUrl, customer.CustomerId);
			await Screen.Client.ExecutePut<CustomerCreateResponseObject>("ServiceCustomerUpdateTag", url, customer);
		}

		private async Task CreateVehicle(Vehicle vehicle)
		{
			await Screen.Client.ExecutePost<VehicleCreateResponseObject>("ServiceVehicleCreateTag", ServiceConstants.ServiceVehiclesUrl, vehicle);
		}

		private async Task UpdateVehicle(Vehicle vehicle)
		{
			var url = string.Format("{0}/{1}", ServiceConstants.ServiceVehiclesUrl, vehicle.VehicleId);
			await Screen.Client.ExecutePut<VehicleCreateResponseObject>("ServiceVehicleUpdateTag", url, vehicle);
		}

		private async Task CreateAppraisal(Appraisal appraisal)
		{
			await Screen.Client.ExecutePost<AppraisalCreateResponseObject>("ServiceAppraisalCreateTag", ServiceConstants.ServiceAppraisalsUrl, appraisal);
		}

		/// <summary>
		/// Awaits a GET for the given appraisal id. SaveExistingAppraisal returns right after it,
		/// so saving goes on only on a later call.
		/// </summary>
		private async Task ValidateAppraisalDoneByOtherValuer(string id)
		{
			var url = $"{ServiceConstants.ServiceAppraisalForValuerUrl}/{id}";
			await Screen.Client.ExecuteGet<AppraisalValidateValuerResponseObject>("ServiceAppraisalForValuerTag", url, null);
		}

		/// <summary>
		/// Only for appraisals loaded from the service: returns at once when there is no
		/// ExistingAppraisal or the appraisal is new. It keeps the same one-request-per-call order
		/// as SubmitNewAppraisal. It never creates an organization, customer or vehicle, and only
		/// updates ones that already have ids.
		/// </summary>
		public async Task SaveExistingAppraisal()
		{
			if (AppraisalInstance.Instance.ExistingAppraisal == null || AppraisalInstance.Instance.IsNewInApp) return;

			if (!AppraisalInstance.Instance.IsCustomerValidated())
			{
				Screen.DismissProgressDialog();
				Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.NewAppraisalCustomer), true);
				return;
			}
			else if (!CanCreateCustomerPermission())
			{
				Screen.DismissProgressDialog();
				AppraisalInstance.Instance.DisplayCreateCustomerPermissionError = true;
				Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.NewAppraisalCustomer), true);
				return;
			}
			else if (!AppraisalInstance.Instance.IsVehicleValidated())
			{
				Screen.DismissProgressDialog();
				Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.NewAppraisalVehicle), true);
				return;
			}

			var appraisal = AppraisalInstance.Instance.ExistingAppraisal;

			// A valuer with an offer above zero on an appraisal that has no valuer yet triggers
			// the valuer check first. The check is skipped when IsDoneByAnotherValuer is already
			// true.
			if (Screen.AppInstance.CurrentUser.IsValuer && AppraisalInstance.Instance.OfferPrice > 0 && string.IsNullOrEmpty(appraisal.ValuedByUserName) && !appraisal.IsDoneByAnotherValuer)
			{
				await ValidateAppraisalDoneByOtherValuer(appraisal.AppraisalId);
				return;
			}

			var organization = AppraisalInstance.Instance.Organization;
			// The organization's Contact, when present, is flagged as updated along with the
			// organization before the put.
			if (organization != null && !organization.IsUpdated && organization.CustomerId != null)
			{
				organization.IsUpdated = true;

				if (organization.Contact != null)
				{
					organization.Contact.IsUpdated = true;
				}

				await UpdateCustomer(organization);
				return;
			}

			var customer = AppraisalInstance.Instance.Customer;
			if (customer != null && !customer.IsUpdated && customer.CustomerId != null)
			{
				customer.IsUpdated = true;
				await UpdateCustomer(customer);
				return;
			}

			var vehicle = AppraisalInstance.Instance.Vehicle;
			// Pricing mapping runs only in this vehicle-update branch, unlike SubmitNewAppraisal,
			// which maps on every call that reaches its vehicle step.
			if (vehicle != null && !vehicle.IsUpdated && vehicle.VehicleId > 0)
			{
				AppraisalInstance.Instance.MapResultItemsToPricings();

				vehicle.IsUpdated = true;
				await UpdateVehicle(vehicle);
				return;
			}

			var user = Screen.AppInstance.CurrentUser;
			// A null LocationId becomes -1, which fails the check below and shows the location
			// error.
			var locationId = AppraisalInstance.Instance.LocationId ?? -1;
			if (locationId > 0)
			{
				// The id, IsMailNotify, owner and vehicle come from the existing appraisal; the
				// rest comes from the current edit state.
				var updatedAppraisal = new Appraisal()
				{
					AppraisalId = appraisal.AppraisalId,
					IsMailNotify = appraisal.IsMailNotify,
					OwnerCustomerId = appraisal.OwnerCustomerId,
					VehicleId = appraisal.VehicleId,
					LocationId = locationId,
					AppraisalPrice = AppraisalInstance.Instance.AppraisalValue,
					BaseValue = AppraisalInstance.Instance.BaseValue,
					OtherValue = AppraisalInstance.Instance.OtherValue,
					SignatureImage = AppraisalInstance.Instance.Signature,
					UpholsteryType = AppraisalInstance.Instance.UpholsteryTypeId,
					OverallCondition = AppraisalInstance.Instance.OverallConditionId,
					FloormatCondition = AppraisalInstance.Instance.FloormatConditionId,
					ParcelShelfCondition = AppraisalInstance.Instance.ParcelShelfConditionId,
					EstimatedConditioningCost = AppraisalInstance.Instance.EstimatedConditioningCost,
					ActualConditioningCost = AppraisalInstance.Instance.ActualConditioningCost,
					MechanicalCost = AppraisalInstance.Instance.MechanicalCost,
					MechanicalNote = AppraisalInstance.Instance.MechanicalNote,
					OfferPrice = AppraisalInstance.Instance.OfferPrice,
					NoOfStar = AppraisalInstance.Instance.NoOfStar,
					IsCarPresent = AppraisalInstance.Instance.IsCarPresent,
					WeatherCondition = AppraisalInstance.Instance.WeatherConditionId,
					Condition = AppraisalInstance.Instance.VehicleConditionId,
					TestDriveNote = AppraisalInstance.Instance.TestDriveNote,
					AppraisalNote = AppraisalInstance.Instance.AppraisalNote,
					IsEncumbered = AppraisalInstance.Instance.IsEncumbered,
					Financier = AppraisalInstance.Instance.Financier,
					OutstandingAmount = AppraisalInstance.Instance.OutstandingAmount,
					MonthlyRepaymentAmount = AppraisalInstance.Instance.MonthlyRepaymentAmount,
					Salesperson = AppraisalInstance.Instance.Salesperson,
					ExteriorBodyStyleId = AppraisalInstance.Instance.ExteriorBodyStyleId,
					InteriorNoOfSeatId = AppraisalInstance.Instance.InteriorNoOfSeatsId,
					InsightStatus = AppraisalInstance.Instance.AppraisalStatus ?? 1,
					ValuedByUserName = AppraisalInstance.Instance.ValuedByUserName
				};

				if (AppraisalInstance.Instance.ExteriorConditionList?.Count > 0)
				{
					updatedAppraisal.ExteriorConditions = AppraisalInstance.Instance.ExteriorConditionList;
				}
				if (AppraisalInstance.Instance.InteriorConditionList?.Count > 0)
				{
					updatedAppraisal.InteriorConditions = AppraisalInstance.Instance.InteriorConditionList;
				}
				if (AppraisalInstance.Instance.TyreConditionList?.Count > 0)
				{
					updatedAppraisal.TyreConditions = AppraisalInstance.Instance.TyreConditionList;
				}
				if (AppraisalInstance.Instance.InclusionList?.Count > 0)
				{
					updatedAppraisal.Inclusions = AppraisalInstance.Instance.InclusionList;
				}
				if (AppraisalInstance.Instance.OptionList?.Count > 0)
				{
					updatedAppraisal.Options = AppraisalInstance.Instance.OptionList;
				}
				if (AppraisalInstance.Instance.Suppliers?.Count > 0)
				{
					updatedAppraisal.Suppliers = AppraisalInstance.Instance.Suppliers;
				}
				if (AppraisalInstance.Instance.AppraisalAppraisers?.Count > 0)
				{
					updatedAppraisal.AppraisalAppraisers = AppraisalInstance.Instance.AppraisalAppraisers;
				}
				if (AppraisalInstance.Instance.AppraisalValuers?.Count > 0)
				{
					updatedAppraisal.AppraisalValuers = AppraisalInstance.Instance.AppraisalValuers;
				}
				if (AppraisalInstance.Instance.IsTestDrive != null)
				{
					updatedAppraisal.IsTestDrive = AppraisalInstance.Instance.IsTestDrive;
				}

				// A recorded appraiser is kept. The current user is stamped only when none is
				// recorded and they hold the appraiser role.
				updatedAppraisal.AppraisedByUserName = AppraisalInstance.Instance.ExistingAppraisal.AppraisedByUserName;
				if (string.IsNullOrEmpty(updatedAppraisal.AppraisedByUserName) && user.IsAppraiser)
				{
					updatedAppraisal.AppraisedByUserName = user.Username;
				}

				// This replaces the ValuedByUserName set in the initializer with the existing
				// appraisal's stored value.
				updatedAppraisal.ValuedByUserName = AppraisalInstance.Instance.ExistingAppraisal.ValuedByUserName;

				// A valuer is stamped only when no valuer is recorded and the offer price differs
				// from the stored one. For example, stored 5000 and current 5500 stamps the user,
				// while an unchanged 5000 does not.
				if (string.IsNullOrEmpty(updatedAppraisal.ValuedByUserName) && user.IsValuer)
				{
					if (AppraisalInstance.Instance.ExistingAppraisal.OfferPrice != AppraisalInstance.Instance.OfferPrice)
					{
						updatedAppraisal.ValuedByUserName = user.Username;
					}
				}

				await UpdateAppraisal(updatedAppraisal);
			}
			else
			{
				Screen.DismissProgressDialog();
				Screen.ShowErrorDialog(StringResources.ErrorLocationRequired);
			}

			// Reached only when no earlier step returned, and this includes the location-error
			// path. The lock is released when the user holds it and the app is set not to reload
			// after saving.
			if (user.IsLockingAppraisal && Screen.AppInstance.ShouldNotReloadAfterSavingAppraisal)
			{
				await RemoveSoftLock();
			}
		}

		private async Task UpdateAppraisal(Appraisal appraisal)
		{
			var url = $"{ServiceConstants.ServiceAppraisalsUrl}/{appraisal.AppraisalId}";
			await Screen.Client.ExecutePut<AppraisalUpdateResponseObject>("ServiceAppraisalUpdateTag", url, appraisal);
		}

		/// <summary>
		/// Clears the user's locking flag before any request, so the flag ends up false even when
		/// no id is found and nothing is deleted. The service appraisal id is preferred. The
		/// third-party id is used only when there is no service id and it is non-null and non-zero.
		/// </summary>
		public async Task RemoveSoftLock()
		{
			Screen.AppInstance.CurrentUser.IsLockingAppraisal = false;

			string appraisalId = AppraisalInstance.Instance.ExistingAppraisal?.AppraisalId;
			if (appraisalId != null)
			{
				await RemoveSoftLock(appraisalId);
			}
			else if (AppraisalInstance.Instance.ThirdPartyAppraisalId != null && AppraisalInstance.Instance.ThirdPartyAppraisalId != 0)
			{
				await RemoveSoftLockFromDms((int)AppraisalInstance.Instance.ThirdPartyAppraisalId);
			}
		}

		private async Task RemoveSoftLock(string appraisalId)
		{
			var url = $"{ServiceConstants.ServiceSoftLocksUrl}/{appraisalId}";
			await Screen.Client.ExecuteDelete(url);
		}

		/// <summary>
		/// Uses the same soft-lock collection URL as the service-id overload, with the third-party
		/// id cast to int and appended instead.
		/// </summary>
		private async Task RemoveSoftLockFromDms(int thirdPartyAppraisalId)
		{
			var url = string.Format("{0}/{1}", ServiceConstants.ServiceSoftLocksUrl, thirdPartyAppraisalId);
			await Screen.Client.ExecuteDelete(url);
		}
	}
}
