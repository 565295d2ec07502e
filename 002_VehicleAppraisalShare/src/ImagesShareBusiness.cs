/*
 * Links the appraisal's photos to a fixed set of shaded-outline placeholders and keeps the
 * hero-image flag consistent. Photos are AppraisalImage entries in
 * AppraisalInstance.Instance.Images, tied to a placeholder by ShadedOutlineStyleId.
 * SyncShadedOutlineStyleList copies them onto the styles for display, while SaveImage, RemoveImage
 * and SetHeroImage write changes back. The first saved image becomes the hero. Removing the hero
 * passes the flag to the next image that still has a URL, and SetHeroImage clears the flag on
 * every image but the chosen one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VehicleAppraisal.Share
{
    public class ImagesShareBusiness : BaseShareBusiness<IScreen>
    {
        /// <summary>
        /// Number of placeholder slots; SyncShadedOutlineStyleList drops any styles beyond this
        /// count.
        /// </summary>
        private const int MaxImagePlaceHolder = 12;

        public ImagesShareBusiness(IScreen screen) : base(screen)
        {
        }

        public async Task RequestVehicleShadedOutlineStyle()
        {
            // Requests up to 99 styles, with company and location left empty.
            string url = string.Format("{0}?companyId=&locationId=&start=0&limit=99", ServiceConstants.ServiceVehicleShadedOutlineStyleUrl);
            await Screen.Client.ExecuteGet<VehicleShadedOutlineStyleResponseObject>("ServiceVehicleShadedOutlineStyleTag", url);
        }

        /// <summary>
        /// Returns the first MaxImagePlaceHolder entries of the input in order, null entries
        /// included, with image fields filled in from the matching saved image. The styles are
        /// changed in place, so the caller's objects change as well. Example: 15 styles give 12, 5
        /// styles give 5, and a null list gives an empty list.
        /// </summary>
        public List<VehicleShadedOutlineStyle> SyncShadedOutlineStyleList(List<VehicleShadedOutlineStyle> shadedOutlineStyleList)
        {
            List<VehicleShadedOutlineStyle> appraisalShadedOutlineStyleList = new List<VehicleShadedOutlineStyle>();
            for (int i = 0; i < MaxImagePlaceHolder; i++)
            {
                // This check stops the copy once the input runs out before the twelfth slot.
                if (shadedOutlineStyleList != null && shadedOutlineStyleList.Count >= i + 1)
                {
                    var imageList = AppraisalInstance.Instance.Images;
                    var shadedOutlineStyle = shadedOutlineStyleList[i];
                    if (shadedOutlineStyle != null && imageList != null && imageList.Count > 0)
                    {
                        var image = imageList.Find(delegate (AppraisalImage obj)
                        {
                            return obj.ShadedOutlineStyleId == shadedOutlineStyle.Id;
                        });

                        if (image != null)
                        {
                            shadedOutlineStyleList[i].ImageUrl = image.ImageUrl;
                            shadedOutlineStyleList[i].ImageLocalUrl = image.LocalImageUrl;
                            shadedOutlineStyleList[i].IsHeroImage = image.HeroImage;
                            shadedOutlineStyleList[i].ImageDescription = image.ImageDescription;
                        }
                    }

                    appraisalShadedOutlineStyleList.Add(shadedOutlineStyleList[i]);
                }
            }

            return appraisalShadedOutlineStyleList;
        }

        /// <summary>
        /// Copies the style's image fields onto the matching AppraisalImage, creating one if none
        /// exists. A style with neither a remote nor a local URL is ignored. Images must not be
        /// null here, unlike in the sync method.
        /// </summary>
        public void SaveImage(VehicleShadedOutlineStyle shadedOutlineStyle)
        {
            if (shadedOutlineStyle != null)
            {
                if (!string.IsNullOrEmpty(shadedOutlineStyle.ImageUrl) || !string.IsNullOrEmpty(shadedOutlineStyle.ImageLocalUrl))
                {
                    var imagesList = AppraisalInstance.Instance.Images;
                    var image = imagesList.Find(delegate (AppraisalImage obj)
                    {
                        return obj.ShadedOutlineStyleId == shadedOutlineStyle.Id;
                    });

                    if (image == null)
                    {
                        image = new AppraisalImage();
                        image.ShadedOutlineStyleId = shadedOutlineStyle.Id;
                        imagesList.Add(image);
                    }

                    // IsEdited is OR-ed, so an image stays edited once flagged; it becomes true
                    // when the description changes or a local file URL is present.
                    image.IsEdited |= image.ImageDescription != shadedOutlineStyle.ImageDescription || !string.IsNullOrEmpty(shadedOutlineStyle.ImageLocalUrl);
                    image.LocalImageUrl = shadedOutlineStyle.ImageLocalUrl;
                    image.ImageUrl = shadedOutlineStyle.ImageUrl;
                    image.ImageDescription = shadedOutlineStyle.ImageDescription;

                    // Make the first uploaded image the hero
                    if (!imagesList.Exists(delegate (AppraisalImage obj)
                    {
                        return obj.HeroImage;
                    }))
                    {
                        image.HeroImage = true;
                    }
                }
            }
        }

        /// <summary>
        /// Blanks the image's URLs and description instead of removing the entry, so the entry
        /// stays linked to its placeholder.
        /// </summary>
        public void RemoveImage(VehicleShadedOutlineStyle shadedOutlineStyle)
        {
            if (shadedOutlineStyle != null)
            {
                var imageList = AppraisalInstance.Instance.Images;
                var image = imageList.Find(delegate (AppraisalImage obj)
                {
                    return obj.ShadedOutlineStyleId == shadedOutlineStyle.Id;
                });

                var heroImage = false;
                if (image != null)
                {
                    image.LocalImageUrl = string.Empty;
                    image.ImageUrl = string.Empty;
                    image.ImageDescription = string.Empty;
                    heroImage = image.HeroImage;
                    image.HeroImage = false;
                }

                // Get a new hero image if the previous was deleted
                if (heroImage)
                {
                    // Picks the first image in list order that still has a remote or local URL; if
                    // none is left, no image is the hero.
                    image = imageList.Find(obj => !string.IsNullOrEmpty(obj.ImageUrl) || !string.IsNullOrEmpty(obj.LocalImageUrl));
                    if (image != null)
                    {
                        image.HeroImage = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets HeroImage on each image whose ShadedOutlineStyleId equals the style's Id and clears
        /// it on all the others, so if no image matches, none is the hero.
        /// </summary>
        public void SetHeroImage(VehicleShadedOutlineStyle shaedOutlineStyle)
        {
            var imagesList = AppraisalInstance.Instance.Images;

            if (imagesList != null && imagesList.Count > 0)
            {
                for (int i = 0; i < imagesList.Count; i++)
                {
                    imagesList[i].HeroImage = shaedOutlineStyle.Id == imagesList[i].ShadedOutlineStyleId;
                }
            }
        }
    }
}
