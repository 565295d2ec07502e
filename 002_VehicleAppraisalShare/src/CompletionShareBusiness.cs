/*
 * Drives the final step of an appraisal. It submits the appraisal through an
 * AppraisalSubmissionShareBusiness built on the same screen, uploads local photos and condition
 * images, tracks which valuers are notified, and builds priced summaries of damages, inclusions
 * and options. Uploads read the shared AppraisalInstance.Instance lists and take the server's
 * appraisal so local entries can receive its ids. Image and condition uploads run one after
 * another, each awaited before the next. Summaries join active entries with lookup tables read
 * from database storage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VehicleAppraisal.Share.ShareBusiness;

namespace VehicleAppraisal.Share
{
	public class CompletionShareBusiness : BaseShareBusiness<ICompletionScreen>
	{
		private readonly AppraisalSubmissionShareBusiness _appraisalSubmissionBusiness;

		public CompletionShareBusiness(ICompletionScreen screen) : base(screen)
		{
			_appraisalSubmissionBusiness = new AppraisalSubmissionShareBusiness(screen);
		}

		public async Task RequestLocations()
		{
			await Screen.Client.ExecuteGet<LocationsResponseObject>(
				"ServiceLocationsTag", 
				ServiceConstants.ServiceLocationsUrl);
		}

		public async Task SubmitAppraisal()
		{
			// We shouldn't reload Saved Appraisals from AppraisalServices because we've submitted new appraisal and just marked it completed
			Screen.AppInstance.ShouldNotReloadAfterSavingAppraisal = true; 

			// New appraisals are submitted with the location chosen on the screen. Existing ones
			// are flagged for mail notification before being saved.
			if (AppraisalInstance.Instance.IsNewInApp)
			{
				await _appraisalSubmissionBusiness.SubmitNewAppraisal(Screen.GetLocationId());
			}
			else
			{
				AppraisalInstance.Instance.ExistingAppraisal.IsMailNotify = true;
				await _appraisalSubmissionBusiness.SaveExistingAppraisal();
			}
		}

		public async Task SubmitImage(AppraisalImage image)
		{
			// Example: AppraisalId "A1" gives "<ServiceAppraisalsUrl>/A1/Images".
			string url = string.Format("{0}/{1}/Images", ServiceConstants.ServiceAppraisalsUrl, image.AppraisalId);
			await Screen.Client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", url, image);
		}

		public async Task SubmitExteriorImage(AppraisalExteriorCondition condition, AppraisalConditionImage image)
		{
			string url = string.Format("{0}/{1}/ExteriorConditions/{2}/Images", ServiceConstants.ServiceAppraisalsUrl, condition.AppraisalId, condition.ConditionId);
			await Screen.Client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", url, image);
		}

		public async Task SubmitInteriorImage(AppraisalInteriorCondition condition, AppraisalConditionImage image)
		{
			string url = string.Format("{0}/{1}/InteriorConditions/{2}/Images", ServiceConstants.ServiceAppraisalsUrl, condition.AppraisalId, condition.ConditionId);
			await Screen.Client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", url, image);
		}

		public async Task RequestValuers()
		{
			string url = string.Format("{0}?includeInactive=false", ServiceConstants.ServiceAllValuersUrl);

			await Screen.Client.ExecuteGet<UserListResponseObject>(
				"ServiceAllValuersTag",
				url);
		}

		/// <summary>
		/// Status 1 marks a valuer as selected and 2 as deselected, matched by email against
		/// ValuerUserName. Selecting adds an entry if none exists, while deselecting only updates
		/// an existing one. A position not below the list count does nothing.
		/// </summary>
		public void ChangeValuerStatus(List<User> valuers, int position)
		{
			List<AppraisalValuer> appraisalValuers = AppraisalInstance.Instance.AppraisalValuers;

			if (valuers != null && valuers.Count > position)
			{
				User valuer = valuers[position];
				if (valuer.IsSelected)
				{
					AppraisalValuer valuerObj = appraisalValuers.Find(obj => obj.ValuerUserName == valuer.Email);
					if (valuerObj == null)
					{
						valuerObj = new AppraisalValuer{ ValuerUserName = valuer.Email };
						appraisalValuers.Add(valuerObj);
					}
					valuerObj.Status = 1;
				}
				else
				{
					AppraisalValuer valuerObj = appraisalValuers.Find(obj => obj.ValuerUserName == valuer.Email);
					if (valuerObj != null)
					{
						valuerObj.Status = 2;
					}
				}
			}
		}

		public List<User> SyncValuers(List<User> valuers, List<string> notifyValuerUserNames)
		{
			// Keeps only valuers who allow notification and have no termination date. The returned
			// list is new but holds the same User objects, whose IsSelected is set below.
			valuers = valuers.FindAll(obj => obj.AllowNotification && !obj.TerminationDate.HasValue);

			if (AppraisalInstance.Instance.AppraisalValuers == null)
			{
				AppraisalInstance.Instance.AppraisalValuers = new List<AppraisalValuer>();
			}
			// The default notify names seed the valuer entries only for a new appraisal that has
			// no entries yet, so choices already made are not overwritten.
			if (!AppraisalInstance.Instance.AppraisalValuers.Any() && AppraisalInstance.Instance.IsNewInApp && notifyValuerUserNames?.Count > 0)
			{
				foreach (string valuerUserName in notifyValuerUserNames)
				{
					AppraisalInstance.Instance.AppraisalValuers.Add(new AppraisalValuer { ValuerUserName = valuerUserName, Status = 1 });
				}
			}
			List<AppraisalValuer> appraisalValuers = AppraisalInstance.Instance.AppraisalValuers;
			if (valuers?.Count > 0 && appraisalValuers?.Count > 0)
			{
				foreach (User valuer in valuers)
				{
					// Only entries with Status 1 mark a valuer selected, so deselected ones with
					// Status 2 stay unselected.
					AppraisalValuer valuerObj = appraisalValuers.Find(obj => obj.ValuerUserName == valuer.Email && obj.Status == 1);
					if (valuerObj != null)
					{
						valuer.IsSelected = true;
					}
				}
			}
			return valuers;
		}

		/// <summary>
		/// Pairs each local interior condition with the server's condition at the same diagram
		/// position, using exact equality of both percentages. It copies the server ConditionId
		/// onto the first local image and uploads that image. Only the first image is sent, and a
		/// missing local path still posts with an empty image string. Local conditions without
		/// images are skipped.
		/// </summary>
		public async Task HandleInteriorCondition(Appraisal appraisal)
		{
			List<AppraisalInteriorCondition> interiorConditions = AppraisalInstance.Instance.InteriorConditionList;
			if (interiorConditions != null && interiorConditions.Count > 0)
			{
				List<AppraisalInteriorCondition> definedInteriorConditions = appraisal.InteriorConditions;
				if (definedInteriorConditions != null && definedInteriorConditions.Count > 0)
				{
					foreach (AppraisalInteriorCondition condition in definedInteriorConditions)
					{
						AppraisalInteriorCondition interiorCondition = interiorConditions.Find(obj => obj.MarginTopPercentage.Equals(condition.MarginTopPercentage) && obj.MarginLeftPercentage.Equals(condition.MarginLeftPercentage));
						if (interiorCondition != null && interiorCondition.ConditionImages != null && interiorCondition.ConditionImages.Count > 0)
						{
							interiorCondition.ConditionImages[0].ConditionId = condition.ConditionId;
							string path = interiorCondition.ConditionImages[0].ImageLocalUri;
							if (string.IsNullOrEmpty(path))
							{
								interiorCondition.ConditionImages[0].ImageString = "";
							}
							else
							{
								interiorCondition.ConditionImages[0].ImageString = Screen.GetImageString(path);
							}
							await SubmitInteriorImage(condition, interiorCondition.ConditionImages[0]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same pass as for interior conditions, but over the exterior list and its image URL.
		/// </summary>
		public async Task HandleExteriorCondition(Appraisal appraisal)
		{
			List<AppraisalExteriorCondition> exteriorConditions = AppraisalInstance.Instance.ExteriorConditionList;
			if (exteriorConditions != null && exteriorConditions.Count > 0)
			{
				List<AppraisalExteriorCondition> definedExteriorConditions = appraisal.ExteriorConditions;
				if (definedExteriorConditions != null && definedExteriorConditions.Count > 0)
				{
					foreach (AppraisalExteriorCondition condition in definedExteriorConditions)
					{
						AppraisalExteriorCondition exteriorCondition = exteriorConditions.Find(obj => obj.MarginTopPercentage.Equals(condition.MarginTopPercentage) && obj.MarginLeftPercentage.Equals(condition.MarginLeftPercentage));
						if (exteriorCondition != null && exteriorCondition.ConditionImages != null && exteriorCondition.ConditionImages.Count > 0)
						{
							exteriorCondition.ConditionImages[0].ConditionId = condition.ConditionId;
							string path = exteriorCondition.ConditionImages[0].ImageLocalUri;
							if (string.IsNullOrEmpty(path))
							{
								exteriorCondition.ConditionImages[0].ImageString = "";
							}
							else
							{
								exteriorCondition.ConditionImages[0].ImageString = Screen.GetImageString(path);
							}
							await SubmitExteriorImage(condition, exteriorCondition.ConditionImages[0]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Uploads only images that have a local file, stamping each with the server AppraisalId
		/// first. The hero update runs once afterwards whenever the image list is non-empty, even
		/// if nothing was uploaded.
		/// </summary>
		public async Task HandleAppraisalImages(Appraisal appraisal)
		{
			List<AppraisalImage> images = AppraisalInstance.Instance.Images;
			if (images != null && images.Count > 0)
			{
				foreach (AppraisalImage image in images)
				{
					if (!string.IsNullOrEmpty(image.LocalImageUrl))
					{
						image.AppraisalId = appraisal.AppraisalId;
						image.ImageString = Screen.GetImageString(image.LocalImageUrl);
						await SubmitImage(image);
					}
				}
				await UpdateHeroImage();
			}
		}

		/// <summary>
		/// Call an extra api to updating hero image
		/// </summary>
		private async Task UpdateHeroImage()
		{
			if (AppraisalInstance.Instance.Images != null && AppraisalInstance.Instance.Images.Count > 0)
			{
				// Only the first image flagged as hero is reposted, and only if it already has an
				// ImageId. Its ImageString is cleared first so the request carries no image data.
				AppraisalImage heroImage = AppraisalInstance.Instance.Images.Find(obj => obj.HeroImage);
				if (heroImage != null && !string.IsNullOrEmpty(heroImage.ImageId))
				{
					heroImage.ImageString = null;
					string url = string.Format("{0}/{1}/Images", ServiceConstants.ServiceAppraisalsUrl, heroImage.AppraisalId);
					await Screen.Client.ExecutePost<AppraisalImageCreateResponseObject>("ServiceAppraisalImagesCreateTag", url, heroImage);
				}
			}
		}

		public async Task<List<AppraisalDamage>> GetExteriorDamages()
		{
			List<VehicleExteriorCondition> storedExteriorDamages = await Screen.DatabaseStorage.GetAll<VehicleExteriorCondition>();
			// An inner join, so only Status 1 damages whose ConditionTypeId matches a stored type
			// appear, with that type's description as the damage type.
			return (from damage in AppraisalInstance.Instance.ExteriorConditionList
					where damage.Status == 1
					join damageType in storedExteriorDamages on damage.ConditionTypeId equals damageType.Id
					select new AppraisalDamage { DamageType = damageType.Description, Description = damage.ConditionDescription, Cost = damage.ConditionValue })
					.ToList();
		}

		public async Task<List<AppraisalDamage>> GetInteriorDamages()
		{
			List<VehicleInteriorCondition> storedInteriorDamages = await Screen.DatabaseStorage.GetAll<VehicleInteriorCondition>();
			return (from damage in AppraisalInstance.Instance.InteriorConditionList
					where damage.Status == 1
					join damageType in storedInteriorDamages on damage.ConditionTypeId equals damageType.Id
					select new AppraisalDamage { DamageType = damageType.Description, Description = damage.ConditionDescription, Cost = damage.ConditionValue })
					.ToList();
		}

		public async Task<List<AppraisalInclusionSummary>> GetInclusionSummaries()
		{
			List<VehicleInclusion> vehicleInclusions = await Screen.DatabaseStorage.GetAll<VehicleInclusion>();
			// A null InclusionValue is reported as a cost of 0, and the option summary below
			// applies the same rule to OptionValue.
			return (from inclusion in AppraisalInstance.Instance.InclusionList
					where inclusion.Status == 1
					join vehicleInclusion in vehicleInclusions on inclusion.VehicleInclusionId equals vehicleInclusion.Id
					select new AppraisalInclusionSummary { InclusionName = vehicleInclusion.Description, Description = inclusion.Description, Cost = inclusion.InclusionValue ?? 0 })
					.ToList();
		}

		public async Task<List<AppraisalOptionSummary>> GetOptionSummaries()
		{
			List<VehicleOptionType> optionTypes = await Screen.DatabaseStorage.GetAll<VehicleOptionType>();
			return (from option in AppraisalInstance.Instance.OptionList
					where option.Status == 1
					join optionType in optionTypes on option.OptionTypeId equals optionType.Id
					select new AppraisalOptionSummary { OptionName = optionType.Description, Description = option.Description, Cost = option.OptionValue ?? 0 })
					.ToList();
		}
	}
}
