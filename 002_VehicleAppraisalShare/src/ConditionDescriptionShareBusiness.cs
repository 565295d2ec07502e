/*
 * Looks up, edits and removes damage markers in the shared appraisal. Step 2 selects the exterior
 * list and step 3 the interior list; any other step finds nothing and changes nothing. A marker is
 * identified by its top and left percentage position, compared with exact double equality, and
 * each method acts only on the first match. Deletion removes markers that were never saved and
 * gives saved ones Status 2, which summaries filtering on Status 1 then leave out.
 */
using System.Collections.Generic;

namespace VehicleAppraisal.Share
{
	public class ConditionDescriptionShareBusiness : BaseShareBusiness<IScreen>
	{
		public ConditionDescriptionShareBusiness(IScreen screen)
			: base(screen)
		{
		}

		/// <summary>
		/// Returns null when no marker sits at exactly that position or the step is neither 2 nor
		/// 3.
		/// </summary>
		public AppraisalCondition GetCondition(int stepNumber, double topPercent, double leftPercent)
		{
			if (stepNumber == 2)
			{
				foreach (AppraisalExteriorCondition damage in AppraisalInstance.Instance.ExteriorConditionList)
				{
					if (damage.MarginTopPercentage == topPercent && damage.MarginLeftPercentage == leftPercent)
					{
						return damage;
					}
				}
			}
			else if (stepNumber == 3)
			{
				foreach (AppraisalInteriorCondition damage in AppraisalInstance.Instance.InteriorConditionList)
				{
					if (damage.MarginTopPercentage == topPercent && damage.MarginLeftPercentage == leftPercent)
					{
						return damage;
					}
				}
			}

			return null;
		}

		public void DeleteCondition(int stepNumber, AppraisalCondition condition)
		{
			if (stepNumber == 2)
			{
				List<AppraisalExteriorCondition> damagesList = AppraisalInstance.Instance.ExteriorConditionList;
				foreach (AppraisalExteriorCondition damage in damagesList)
				{
					if (damage.MarginTopPercentage == condition.MarginTopPercentage && damage.MarginLeftPercentage == condition.MarginLeftPercentage)
					{
						// A marker with no AppraisalId exists only locally, so it is dropped; one
						// already tied to an appraisal is kept with Status 2.
						if (string.IsNullOrEmpty(damage.AppraisalId))
						{
							damagesList.Remove(damage);
						}
						else
						{
							damage.Status = 2;
						}
						// The break is needed after Remove, because continuing a foreach over a
						// List after removing from it throws InvalidOperationException.
						break;
					}
				}
			}
			else if (stepNumber == 3)
			{
				List<AppraisalInteriorCondition> damagesList = AppraisalInstance.Instance.InteriorConditionList;
				foreach (AppraisalInteriorCondition damage in damagesList)
				{
					if (damage.MarginTopPercentage == condition.MarginTopPercentage && damage.MarginLeftPercentage == condition.MarginLeftPercentage)
					{
						if (string.IsNullOrEmpty(damage.AppraisalId))
						{
							damagesList.Remove(damage);
						}
						else
						{
							damage.Status = 2;
						}
						break;
					}
				}
			}
		}

		public void DeleteConditionImage(int stepNumber, AppraisalCondition condition)
		{
			if (stepNumber == 2)
			{
				foreach (AppraisalExteriorCondition damage in AppraisalInstance.Instance.ExteriorConditionList)
				{
					// Only the first image's local path and URL are cleared, while the image entry
					// and the marker stay. Markers without images are passed over.
					if (damage.MarginTopPercentage == condition.MarginTopPercentage && damage.MarginLeftPercentage == condition.MarginLeftPercentage && damage.ConditionImages != null && damage.ConditionImages.Count > 0)
					{
						damage.ConditionImages[0].ImageLocalUri = "";
						damage.ConditionImages[0].ImageUrl = "";
						break;
					}
				}
			}
			else if (stepNumber == 3)
			{
				foreach (AppraisalInteriorCondition damage in AppraisalInstance.Instance.InteriorConditionList)
				{
					if (damage.MarginTopPercentage == condition.MarginTopPercentage && damage.MarginLeftPercentage == condition.MarginLeftPercentage && damage.ConditionImages != null && damage.ConditionImages.Count > 0)
					{
						damage.ConditionImages[0].ImageLocalUri = "";
						damage.ConditionImages[0].ImageUrl = "";
						break;
					}
				}
			}
		}

		/// <summary>
		/// Sets price and description on the matching marker. A non-empty imagePath replaces the
		/// first image's local path, or adds an image if there is none; an empty path leaves the
		/// images as they are. The images list is created when null so later code can index it.
		/// </summary>
		public void UpdateCondition(int stepNumber, AppraisalCondition condition, string imagePath, double price, string description)
		{
			if (stepNumber == 2)
			{
				foreach (AppraisalExteriorCondition damage in AppraisalInstance.Instance.ExteriorConditionList)
				{
					if (damage.MarginTopPercentage == condition.MarginTopPercentage && damage.MarginLeftPercentage == condition.MarginLeftPercentage)
					{
						damage.ConditionValue = price;
						damage.ConditionDescription = description;
						if (damage.ConditionImages == null)
						{
							damage.ConditionImages = new List<AppraisalConditionImage>();
						}
						if (damage.ConditionImages.Count > 0 && !string.IsNullOrEmpty(imagePath))
						{
							damage.ConditionImages[0].ImageLocalUri = imagePath;
						}
						else if (!string.IsNullOrEmpty(imagePath))
						{
							damage.ConditionImages.Add(new AppraisalConditionImage { ImageLocalUri = imagePath });
						}
						break;
					}
				}
			}
			else if (stepNumber == 3)
			{
				foreach (AppraisalInteriorCondition damage in AppraisalInstance.Instance.InteriorConditionList)
				{
					if (damage.MarginTopPercentage == condition.MarginTopPercentage && damage.MarginLeftPercentage == condition.MarginLeftPercentage)
					{
						damage.ConditionValue = price;
						damage.ConditionDescription = description;
						if (damage.ConditionImages == null)
						{
							damage.ConditionImages = new List<AppraisalConditionImage>();
						}
						if (damage.ConditionImages.Count > 0 && !string.IsNullOrEmpty(imagePath))
						{
							damage.ConditionImages[0].ImageLocalUri = imagePath;
						}
						else if (!string.IsNullOrEmpty(imagePath))
						{
							damage.ConditionImages.Add(new AppraisalConditionImage { ImageLocalUri = imagePath });
						}
						break;
					}
				}
			}
		}
	}
}
