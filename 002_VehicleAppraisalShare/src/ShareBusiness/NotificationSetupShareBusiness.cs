/*
 * Backs a notification settings screen. It fetches active appraisers, valuers and suppliers, marks
 * which of them show as selected, tracks appraiser choices on AppraisalInstance.Instance, and
 * posts the chosen user names and the overall setting. Each Sync method first filters a fetched
 * list to users who allow notification and have no termination date. It then sets IsSelected on
 * those same User objects. Appraiser choices are written to AppraisalAppraisers; valuer and
 * supplier selection is only read here, from AppraisalValuers and Suppliers.
 */
using System.Collections.Generic;
using VehicleAppraisal.Share.DomainModel.Settings;

namespace VehicleAppraisal.Share.ShareBusiness
{
    public class NotificationSetupShareBusiness : BaseShareBusiness<IScreen>
    {
        public NotificationSetupShareBusiness(IScreen screen) : base(screen)
        {
        }

        public async System.Threading.Tasks.Task RequestAppraisers()
        {
            var url = string.Format("{0}?includeInactive=false", ServiceConstants.ServiceAllAppraisersUrl);
            await Screen.Client.ExecuteGet<UserListResponseObject>("ServiceAllAppraisersTag", url);
        }

        public async System.Threading.Tasks.Task RequestValuers()
        {
            var url = string.Format("{0}?includeInactive=false", ServiceConstants.ServiceAllValuersUrl);
            await Screen.Client.ExecuteGet<UserListResponseObject>("ServiceAllValuersTag", url);
        }

        public async System.Threading.Tasks.Task RequestSuppliers()
        {
            // The supplier query also sets includeNotAllowNotification=false, yet SyncSuppliers
            // still filters on AllowNotification itself.
            var url = string.Format("{0}?includeInactive=false&includeNotAllowNotification=false", ServiceConstants.ServiceAllSupplierUrl);
            await Screen.Client.ExecuteGet<AllSupplierResponseObject>("ServiceAllSupplierTag", url);
        }

        /// <summary>
        /// Matches each user's Username against notifyUsers and sets IsSelected true or false. A
        /// null users list yields a new empty list. If the filtered list or notifyUsers is empty,
        /// IsSelected stays as received. The result is a new list, but its User objects are the
        /// caller's and are changed in place.
        /// </summary>
        public List<User> SyncNotificationUsers(List<User> users, List<string> notifyUsers)
        {
            if (users == null)
            {
                return new List<User>();
            }
            users = users.FindAll(obj => obj.AllowNotification && obj.TerminationDate == null);
            if (users?.Count > 0 && notifyUsers?.Count > 0)
            {
                foreach (var appraiser in users)
                {
                    if (notifyUsers.Contains(appraiser.Username))
                    {
                        appraiser.IsSelected = true;
                    }
                    else
                    {
                        appraiser.IsSelected = false;
                    }
                }
            }
            return users;
        }

        /// <summary>
        /// A valuer is marked selected when an Active appraisal valuer has a ValuerUserName equal
        /// to the valuer's Email. Only true is ever set, so a flag already true on a fetched User
        /// stays true.
        /// </summary>
        public List<User> SyncValuers(List<User> valuers)
        {
            valuers = valuers.FindAll(obj => obj.AllowNotification && obj.TerminationDate == null);
            var appraisalValuers = AppraisalInstance.Instance.AppraisalValuers;
            if (valuers?.Count > 0 && appraisalValuers?.Count > 0)
            {
                foreach (var valuer in valuers)
                {
                    var exists = appraisalValuers.Find(obj => obj.ValuerUserName == valuer.Email && obj.Status == (int)AppraisalValuerStatus.Active);
                    if (exists != null)
                    {
                        valuer.IsSelected = true;
                    }
                }
            }
            return valuers;
        }

        /// <summary>
        /// Works like SyncValuers, but matches Active supplier offers by SupplierName against the
        /// user's Email.
        /// </summary>
        public List<User> SyncSuppliers(List<User> suppliers)
        {
            suppliers = suppliers.FindAll(s => s.AllowNotification && s.TerminationDate == null);
            if (suppliers?.Count > 0)
            {
                var appraisalSupplierOfferList = AppraisalInstance.Instance.Suppliers;
                if (appraisalSupplierOfferList?.Count > 0)
                {
                    foreach (var supplier in suppliers)
                    {
                        if (appraisalSupplierOfferList.Find(so => so.SupplierName == supplier.Email && so.Status == (int)AppraisalSupplierOfferStatus.Active) != null)
                        {
                            supplier.IsSelected = true;
                        }
                    }
                }
            }

            return suppliers;
        }

        /// <summary>
        /// Applies the checkbox at position to AppraisalAppraisers, matched by Email. A selected
        /// user gets a new record if none exists, and the record is made Active. A cleared user's
        /// existing record is marked Inactive. Records are never removed, and a position at or past
        /// the end of the list does nothing.
        /// </summary>
        public void ChangeAppraiserStatus(List<User> appraisers, int position)
        {
            var appraisalAppraiserList = AppraisalInstance.Instance.AppraisalAppraisers;
            if (appraisers?.Count > position)
            {
                var appraiser = appraisers[position];
                if (appraiser.IsSelected)
                {
                    var appraisalAppraiser = appraisalAppraiserList.Find(obj => obj.AppraiserName == appraiser.Email);
                    if (appraisalAppraiser == null)
                    {
                        appraisalAppraiser = new AppraisalAppraiser { AppraiserName = appraiser.Email };
                        appraisalAppraiserList.Add(appraisalAppraiser);
                    }
                    appraisalAppraiser.Status = (int)AppraisalAppraiserStatus.Active;
                }
                else
                {
                    var appraisalAppraiser = appraisalAppraiserList.Find(obj => obj.AppraiserName == appraiser.Email);
                    if (appraisalAppraiser != null)
                    {
                        appraisalAppraiser.Status = (int)AppraisalAppraiserStatus.Inactive;
                    }
                }
            }
        }

        /// <summary>
        /// Posts the three name lists and then the setting, each awaited before the next. If one
        /// post throws, the later ones are not sent.
        /// </summary>
        public async System.Threading.Tasks.Task SaveUserNotificationSettings(List<string> appraiserUserNames, List<string> valuerUserNames, List<string> supplierUserNames, AllowUserNotification setting)
        {
            await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSettingsSaveAppraiserNotificationTag", ServiceConstants.ServiceSettingsSaveAppraiserNotificationUrl, appraiserUserNames);
            await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSettingsSaveValuerNotificationTag", ServiceConstants.ServiceSettingsSaveValuerNotificationUrl, valuerUserNames);
            await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSettingsSaveSupplierNotificationTag", ServiceConstants.ServiceSettingsSaveSupplierNotificationUrl, supplierUserNames);
            await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSettingsSaveUserNotificationTag", ServiceConstants.ServiceSettingsSaveUserNotificationUrl, setting);
        }

        public async System.Threading.Tasks.Task SaveUserNotificationSettingsForUser(string userNameNotification, List<string> appraiserUserNames, List<string> valuerUserNames, List<string> supplierUserNames, AllowUserNotification setting)
        {

        }
    }
}
