/*
 * Builds the settings menu from the current user's role flags, turns a tap on that menu into
 * navigation to a settings screen, and drives the service calls that load and save each settings
 * area. The load methods send requests through Screen.Client and return no response to the caller;
 * many of them also open the progress dialog first. The settings save methods write each value
 * into Screen.AppStorage under a fixed key and then post it. Inclusion, option and outline-style
 * updates send only items flagged IsEdit, one request at a time, and then request the whole list
 * again. CreateSettings and HandleSettingMenuItemClick must agree on item order, because a tap
 * reaches this class only as a position.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VehicleAppraisal.Share.Localization;

namespace VehicleAppraisal.Share
{
    /// <summary>
    /// Share calculation logic for SettingsPage
    /// </summary>
    public class SettingsShareBusiness : BaseShareBusiness<IScreen>
    {
        /// <summary>
        /// The screen is passed on to the base class. The members below reach the app instance,
        /// local storage, the service client, the navigator and the progress dialog through its
        /// Screen property.
        /// </summary>
        public SettingsShareBusiness(IScreen screen) : base(screen)
        {
        }

        /// <summary>
        /// Create settings menu item array
        /// </summary>
        /// <returns></returns>
        public MenuSettingItem[] CreateSettings()
        {
            // Both branches below replace this empty list, so the returned array always has at
            // least one entry.
            var models = new List<MenuSettingItem>();
            // HandleSettingMenuItemClick reads the user again instead of receiving the menu, so
            // positions line up only while this user's role flags stay the same between building
            // the menu and the tap.
            User currentUser = Screen.AppInstance.CurrentUser;
            // Either admin flag selects the full menu. Example: IsAdmin together with IsValuer
            // gives ten entries plus Notification Setup, eleven in all. IsSysAdmin alone gives
            // ten. A user with neither admin flag gets one entry, whatever other roles it holds.
            if (currentUser.IsSysAdmin || currentUser.IsAdmin)
            {
                // The order of these titles is the contract with the switch in
                // HandleSettingMenuItemClick. External Lookup is position 0 and User Configuration
                // is position 9. Inserting, removing or reordering an entry here needs the same
                // change in that switch, or taps open the wrong screen.
                models = new List<MenuSettingItem>
                {
                    new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsExternalLookup
                    },
                    new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsInclusion
                    },
                    new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsOption
                    },
                    new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsPricing
                    },
                    new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsSupplierConfig
                    },
                    new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsGeneral
                    },
                    new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsImageOptions
                    },
                    new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsDamageCost
                    },
                    new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsLockManager
                    },
                    new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsUserConfig
                    }
                };

                // This runs only inside the admin branch, so the Notification Setup entry appears
                // eleventh. HandleSettingMenuItemClick relies on that when it maps position 10 to it.
                if (currentUser.IsAppraiser || currentUser.IsValuer || currentUser.IsSalesperson)
                {
                    models.Add(new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsNotificationSetup
                    });
                }
            }
            else
            {
                // Non-admin users see only Notification Setup, at position 0. That is the one
                // position the else branch of HandleSettingMenuItemClick acts on.
                models = new List<MenuSettingItem>
                {
                    new MenuSettingItem
                    {
                        Title = StringResources.TitleSettingsNotificationSetup
                    }
                };
            }

            // ToArray builds a fresh array on every call, so each caller gets its own menu array.
            return models.ToArray();
        }

        /// <summary>
        /// Method to handle setting the menu item click
        /// </summary>
        /// <param name="position">Position.</param>
        /// <returns></returns>
        public void HandleSettingMenuItemClick(int position)
        {
            // Positions are read against the same admin check that CreateSettings uses. A position
            // with no case, such as -1 or 11, matches neither branch and nothing happens.
            User currentUser = Screen.AppInstance.CurrentUser;
            if (currentUser.IsSysAdmin || currentUser.IsAdmin)
            {
                // Each case builds a screen with Screen.InitScreen for its ScreenType and hands it
                // to the navigator. The case values are list positions, not ids. Case 10 can only
                // come from a menu whose admin user also holds one of the three roles that add the
                // eleventh item.
                switch (position)
                {
                    //External Lookup
                    case 0:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingExternalLookup), true);
                        break;
                    //Inclusions
                    case 1:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingAppraisalInclusionsField), true);
                        break;
                    //Options
                    case 2:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingAppraisalOptionsField), true);
                        break;
                    //Pricing
                    case 3:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingPricing), true);
                        break;
                    //Supplier Configuration
                    case 4:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingSupplierConfig), true);
                        break;
                    //General Settings
                    case 5:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingGeneralPage), true);
                        break;
                    //Image Options
                    case 6:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingImages), true);
                        break;
                    //Damage Cost
                    case 7:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingDamageCost), true);
                        break;
                    //Lock Manager
                    case 8:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingLockManager), true);
                        break;
                    //User Configuration
                    case 9:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingUserConfig), true);
                        break;
                    //Notification Setup
                    case 10:
                        Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingNotificationSetup), true);
                        break;
                }
            }
            else
            {
                //Notification Setup
                if (position == 0)
                {
                    Screen.Navigator.Navigate(Screen.InitScreen(ScreenType.SettingNotificationSetup), true);
                }
            }
        }

        public async Task RequestGeneralPageSettings()
        {
            // The dialog is opened here and not closed in this method. The response is not
            // returned, so the awaited task only tells the caller that the request finished.
            Screen.ShowProgressDialog();
            // Example: with base URL U this gives "U?companyId=0&locationId=0". The two ids are
            // always these literal zeros, not values taken from the current user.
            string url = string.Format("{0}?companyId={1}&locationId={2}", ServiceConstants.ServiceSettingsGetGeneralSettingsUrl, 0, 0);
            await Screen.Client.ExecuteGet<GetSettingsResponseObject>("ServiceSettingsGetGeneralSettingsTag", url);
        }

        /// <summary>
        /// Four GET requests run one after another, each awaited before the next URL is built, so
        /// an exception in one means the later ones are never sent. Only the last one is typed with
        /// ExpiryRetentionDaysResponseObject.
        /// </summary>
        public async Task RequestDMSSettings()
        {
            Screen.ShowProgressDialog();
            // A bool formats through string.Format as "True", so the query ends in "&getDms=True".
            string url = string.Format("{0}?companyId={1}&locationId={2}&getDms={3}", ServiceConstants.ServiceSettingsGetCountryAndStateUrl, 0, 0, true);
            await Screen.Client.ExecuteGet<GetSettingsResponseObject>("ServiceGetCountryAndStateTag", url);

            // The url variable is reassigned with a complete new query each time, not appended to.
            url = string.Format("{0}?companyId={1}&locationId={2}&getDms={3}", ServiceConstants.ServiceSettingsGetOdometerUnitUrl, 0, 0, true);
            await Screen.Client.ExecuteGet<GetSettingsResponseObject>("ServiceGetOdometerUnitTag", url);

            url = string.Format("{0}?companyId={1}&locationId={2}&getDms={3}", ServiceConstants.ServiceSettingsGetCurrencySymbolUrl, 0, 0, true);
            await Screen.Client.ExecuteGet<GetSettingsResponseObject>("ServiceGetCurrencySymbolTag", url);

            url = string.Format("{0}?companyId={1}&locationId={2}&getDms={3}", ServiceConstants.ServiceSettingsGetExpiryRetentionDaysUrl, 0, 0, true);
            await Screen.Client.ExecuteGet<ExpiryRetentionDaysResponseObject>("ServiceSettingsGetExpiryRetentionDaysTag", url);
        }

        /// <summary>
        /// Each argument that is non-null is written to local storage first and then posted on its
        /// own; the cache duration, which has no storage key, is only posted. A null argument means
        /// that setting is left unchanged. The casts expect a boxed bool or string of the right type
        /// and throw otherwise.
        /// </summary>
        public async Task SaveGeneralPageSettings(SettingItem dmsIntegrationSetting, SettingItem cacheDurationSetting, SettingItem odometerUnitSetting,
            SettingItem currencySymbolSetting, SettingItem ppsrIntegrationSetting, SettingItem ppsrUsername, SettingItem ppsrPassword, SettingItem starValueEffectsTradeValue)
        {
            // Storage is written before the post is awaited. If a post throws, its value is
            // already stored locally, and every setting after it in this method is neither stored
            // nor posted.
            if (dmsIntegrationSetting != null)
            {
                // The cast must unbox exactly a bool. A boxed true works, the string "true" throws
                // InvalidCastException, and a null SettingValue throws NullReferenceException.
                Screen.AppStorage.SetValue("StorageKeySettingDMSIntegration", (bool)dmsIntegrationSetting.SettingValue);
                await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSaveDMSIntegrationTag", ServiceConstants.ServiceSettingsSaveDMSIntegrationUrl, dmsIntegrationSetting);
            }

            if (cacheDurationSetting != null)
            {
                await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSaveCacheDurationTag", ServiceConstants.ServiceSettingsSaveCacheDurationUrl, cacheDurationSetting);
            }

            if (odometerUnitSetting != null)
            {
                int odometerUint;
                // The value is turned into text and then parsed, so both a boxed int 2 and the
                // string "2" give 2. A value such as "2.5" or "km" fails the parse, and then this
                // setting is neither stored nor posted.
                if (odometerUnitSetting.SettingValue != null && int.TryParse(odometerUnitSetting.SettingValue.ToString(), out odometerUint))
                {
                    // Storage gets the parsed int, while the post below sends the unchanged
                    // SettingItem with its original value.
                    Screen.AppStorage.SetValue("StorageKeySettingOdometerUnit", odometerUint);
                    await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSaveOdometerUnitTag", ServiceConstants.ServiceSettingsSaveOdometerUnitUrl, odometerUnitSetting);
                }
            }

            if (currencySymbolSetting != null)
            {
                // A string cast lets null through, and null is stored as it is. Any non-string
                // value, such as a boxed int, throws InvalidCastException before the post.
                Screen.AppStorage.SetValue("StorageKeySettingCurrencySymbol", (string)currencySymbolSetting.SettingValue);
                await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSaveCurrencySymbolTag", ServiceConstants.ServiceSettingsSaveCurrencySymbolUrl, currencySymbolSetting);
            }

            if (ppsrIntegrationSetting != null)
            {
                Screen.AppStorage.SetValue("StorageKeySettingPPSRIntegration", (bool)ppsrIntegrationSetting.SettingValue);
                await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSettingsSavePPSRIntegrationTag", ServiceConstants.ServiceSettingsSavePPSRIntegrationUrl, ppsrIntegrationSetting);
            }

            if (ppsrUsername != null)
            {
                Screen.AppStorage.SetValue("StorageKeySettingPPSRUserName", (string)ppsrUsername.SettingValue);
                await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSettingsSavePPSRUserNameTag", ServiceConstants.ServiceSettingsSavePPSRUserNameUrl, ppsrUsername);
            }

            if (ppsrPassword != null)
            {
                Screen.AppStorage.SetValue("StorageKeySettingPPSRPassword", (string)ppsrPassword.SettingValue);
                await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSettingsSavePPSRPasswordTag", ServiceConstants.ServiceSettingsSavePPSRPasswordnUrl, ppsrPassword);
            }

            if (starValueEffectsTradeValue != null)
            {
                Screen.AppStorage.SetValue("StorageKeySettingStarValueEffectsTradeValue", (bool)starValueEffectsTradeValue.SettingValue);
                await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSettingsSaveStarValueEffectsTradeValueTag", ServiceConstants.ServiceSettingsSaveStarValueEffectsTradeValueUrl, starValueEffectsTradeValue);
            }
        }

        /// <summary>
        /// Unlike the overload above, values are only stored inside the loop. The whole list then
        /// goes to the server in one post, including items whose CompanySettingId has no case here:
        /// those are sent but not stored. A null list throws at the foreach.
        /// </summary>
        public async Task SaveGeneralPageSettings(List<SettingItem> settingItems)
        {
            foreach (var settingItem in settingItems)
            {
                // Items are matched by CompanySettingId. This overload also stores
                // AllowCreateCustomer and the expiry and retention values, which the
                // eight-parameter overload has no parameters for.
                switch (settingItem.CompanySettingId)
                {
                    case AppSettingType.DMSIntegration:
                        Screen.AppStorage.SetValue("StorageKeySettingDMSIntegration", (bool)settingItem.SettingValue);
                        break;
                    case AppSettingType.OdometerUnit:
                        int odometerUint;
                        // The parse rule is the same as in the other overload. Here a failed parse
                        // only skips the storage write, and the item still reaches the server in
                        // the list post below.
                        if (settingItem.SettingValue != null && int.TryParse(settingItem.SettingValue.ToString(), out odometerUint))
                        {
                            Screen.AppStorage.SetValue("StorageKeySettingOdometerUnit", odometerUint);
                        }
                        break;
                    case AppSettingType.CurrencySymbol:
                        Screen.AppStorage.SetValue("StorageKeySettingCurrencySymbol", (string)settingItem.SettingValue);
                        break;
                    case AppSettingType.PPSRIntegration:
                        Screen.AppStorage.SetValue("StorageKeySettingPPSRIntegration", (bool)settingItem.SettingValue);
                        break;
                    case AppSettingType.PPSRUserName:
                        Screen.AppStorage.SetValue("StorageKeySettingPPSRUserName", (string)settingItem.SettingValue);
                        break;
                    case AppSettingType.PPSRPassword:
                        Screen.AppStorage.SetValue("StorageKeySettingPPSRPassword", (string)settingItem.SettingValue);
                        break;
                    case AppSettingType.StarValueEffectsTradeValue:
                        Screen.AppStorage.SetValue("StorageKeySettingStarValueEffectsTradeValue", (bool)settingItem.SettingValue);
                        break;
                    case AppSettingType.AllowCreateCustomer:
                        Screen.AppStorage.SetValue("StorageKeySettingAllowCreateCustomer", (bool)settingItem.SettingValue);
                        break;
                    case AppSettingType.ExpiryRetentionDaysExpiry:
                        // The expiry and retention values are cast to string, so they must arrive
                        // as text. A boxed int here throws InvalidCastException.
                        Screen.AppStorage.SetValue("StorageKeySettingAppraisalExpiryDays", (string)settingItem.SettingValue);
                        break;
                    case AppSettingType.ExpiryRetentionDaysRetention:
                        Screen.AppStorage.SetValue("StorageKeySettingAppraisalRetentionDays", (string)settingItem.SettingValue);
                        break;
                }
            }

            // The post runs only after every item is stored. A cast that throws partway leaves the
            // earlier items stored and posts nothing.
            await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSettingsSaveGeneralSettingsTag", ServiceConstants.ServiceSettingsSaveGeneralSettingsUrl, settingItems);
        }

        public async Task RequestExternalLookupSettings()
        {
            Screen.ShowProgressDialog();
            string url = string.Format("{0}?companyId={1}&locationId={2}", ServiceConstants.ServiceSettingsGetExternalLookupUrl, 0, 0);
            await Screen.Client.ExecuteGet<GetSettingsResponseObject>("ServiceGetExternalLookupTag", url);
        }

        /// <summary>
        /// A null or empty list returns before any storage write or request. With uploadToServer
        /// false, only local storage changes.
        /// </summary>
        public async Task SaveExternalLookupSettings(List<SettingItem> externalLookupSettings, bool uploadToServer = true)
        {
            if (externalLookupSettings == null || externalLookupSettings.Count == 0)
            {
                return;
            }
			// The list is split on CompanySettingId. Items marked GlassGuideLookup are told apart
			// by their Id, and every other item by its CompanySettingId. Example: an item with
			// CompanySettingId GlassGuideLookup and Id RedbookLookup is stored under the Redbook
			// lookup key, not under the Glass Guide key.
			var glassLookupSettings = externalLookupSettings.Where(s => s.CompanySettingId == AppSettingType.GlassGuideLookup).ToList();
            SaveExternalLookupSourceSettingsBySettingId(glassLookupSettings);
            var settings = externalLookupSettings.Where(s => s.CompanySettingId != AppSettingType.GlassGuideLookup).ToList();
            SaveExternalLookupSettingsByCompanySettingType(settings);
            if (uploadToServer)
            {
                // The server receives the original unsplit list, including items that matched no
                // storage key.
                await Screen.Client.ExecutePost<SaveAllSettingsResponseObject>("ServiceSaveAllExternalLookupTag", ServiceConstants.ServiceSettingsSaveAllExternalLookupUrl, externalLookupSettings);
            }
        }

        private void SaveExternalLookupSourceSettingsBySettingId(List<SettingItem> externalLookupSourceSettings)
        {
            foreach (var externalLookupsetting in externalLookupSourceSettings)
            {
                // Here the Id, not CompanySettingId, picks the storage key. Ids other than these
                // four fall to the default and are not stored.
                switch (externalLookupsetting.Id)
                {
                    case AppSettingType.GlassLookup:
                        Screen.AppStorage.SetValue("StorageKeySettingGlassGuideLookup", (bool)externalLookupsetting.SettingValue);
                        break;
                    case AppSettingType.RedbookLookup:
                        Screen.AppStorage.SetValue("StorageKeySettingRedbookLookup", (bool)externalLookupsetting.SettingValue);
                        break;
                    case AppSettingType.HpilookUp:
                        Screen.AppStorage.SetValue("StorageKeySettingHPILookup", (bool)externalLookupsetting.SettingValue);
                        break;
                    case AppSettingType.VinLinkLookup:
                        Screen.AppStorage.SetValue("StorageKeySettingVinLinkLookup", (bool)externalLookupsetting.SettingValue);
                        break;
                    default:
                        break;
                }
            }
        }

        private void SaveExternalLookupSettingsByCompanySettingType(List<SettingItem> externalLookupSettings)
        {
            foreach (var externalLookupsetting in externalLookupSettings)
            {
                // Only RedBookDirectLookup and MotorWebLookup are stored locally. Items of any
                // other type are skipped here and reach only the upload.
                switch (externalLookupsetting.CompanySettingId)
                {
                    case AppSettingType.RedBookDirectLookup:
                        Screen.AppStorage.SetValue("StorageKeySettingRedBookDirectLookup", (bool)externalLookupsetting.SettingValue);
                        break;
                    case AppSettingType.MotorWebLookup:
                        Screen.AppStorage.SetValue("StorageKeySettingMotorWebLookup", (bool)externalLookupsetting.SettingValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Requests the vehicle inclusions.
        /// </summary>
        /// <returns>The vehicle inclusions.</returns>
        public async Task RequestVehicleInclusions()
        {
            Screen.ShowProgressDialog();
            await Screen.Client.ExecuteGet<VehicleInclusionListResponseObject>("ServiceVehicleInclusionTag", ServiceConstants.ServiceVehicleInclusionUrl);
        }

        /// <summary>
        /// Adds the vehicle inclusion.
        /// </summary>
        /// <returns>The vehicle inclusion.</returns>
        /// <param name="inclusion">Inclusion.</param>
        public async Task AddVehicleInclusion(VehicleInclusionRequest inclusion)
        {
            Screen.ShowProgressDialog();
            // An addition posts to the same URL the inclusion list is read from. Updates put to
            // that URL with the inclusion Id appended.
            await Screen.Client.ExecutePost<VehicleInclusionResponseObject>("ServiceVehicleInclusionAddTag", ServiceConstants.ServiceVehicleInclusionUrl, inclusion);
        }

        /// <summary>
        /// Updates the vehicle inclusion.
        /// </summary>
        /// <returns>The vehicle inclusion.</returns>
        /// <param name="inclusion">Inclusion.</param>
        public async Task UpdateVehicleInclusion(VehicleInclusion inclusion)
        {
            Screen.ShowProgressDialog();
            // Example: an inclusion with Id 42 is put to "<inclusion URL>/42", with the whole
            // inclusion object as the body.
            var url = string.Format("{0}/{1}", ServiceConstants.ServiceVehicleInclusionUrl, inclusion.Id);
            await Screen.Client.ExecutePut<VehicleInclusionResponseObject>("ServiceVehicleInclusionUpdateTag", url, inclusion);
        }

        /// <summary>
        /// Updates the vehicle inclusion list.
        /// </summary>
        /// <returns>The vehicle inclusion list.</returns>
        /// <param name="inclusionList">Inclusion list.</param>
        public async Task UpdateVehicleInclusionList(List<VehicleInclusion> inclusionList)
        {
            // Only items flagged IsEdit are sent. A list with none flagged sends nothing and opens
            // no dialog. A null inclusionList throws NullReferenceException at FindAll.
            List<VehicleInclusion> newList = inclusionList.FindAll(obj => obj.IsEdit);
            if (newList != null && newList.Count > 0)
            {
                Screen.ShowProgressDialog();
                // Updates go out one at a time, each awaited before the next, so a request that
                // throws stops the remaining ones and the reload below.
                foreach (var inclusion in newList)
                {
                    var url = string.Format("{0}/{1}", ServiceConstants.ServiceVehicleInclusionUrl, inclusion.Id);
                    await Screen.Client.ExecutePut<VehicleInclusionResponseObject>("ServiceVehicleInclusionUpdateTag", url, inclusion);
                }
                // After all updates, the list is requested again with the same tag and URL that
                // RequestVehicleInclusions uses.
                await Screen.Client.ExecuteGet<VehicleInclusionListResponseObject>("ServiceVehicleInclusionTag", ServiceConstants.ServiceVehicleInclusionUrl);
            }
        }

        /// <summary>
        /// Gets a list of soft locks - Lock Manager
        /// </summary>
        /// <returns>The app raisal sof locks.</returns>
        public async Task RequestAppraisalSoftLocks()
        {
            Screen.ShowProgressDialog();
            await Screen.Client.ExecuteGet<AppraisalSoftLockListResponseObject>("ServiceGetSoftLockTag", ServiceConstants.ServiceSoftLocksUrl);
        }

        /// <summary>
        /// Handles the deletion of soft locks - Lock Manager
        /// </summary>
        public async Task DeleteAppraisalSoftLocks(List<int> softLockIds)
        {
            Screen.ShowProgressDialog();
            // Deletion is sent as a PUT. The ids travel as the request body to the same URL that
            // RequestAppraisalSoftLocks reads, and the reply is typed as a soft-lock list.
            await Screen.Client.ExecutePut<AppraisalSoftLockListResponseObject>("ServiceDeleteSoftLockTag", ServiceConstants.ServiceSoftLocksUrl, softLockIds);
        }

        /// <summary>
        /// Requests the pricing setting data. For both setting page and setting pricing page.
        /// </summary>
        /// <returns>The pricing settings.</returns>
        public async Task RequestPricingSettings()
        {
            Screen.ShowProgressDialog();
            string url = string.Format("{0}?companyId={1}&locationId={2}", ServiceConstants.ServiceSettingsGetPricingGuideSourceUrl, 0, 0);
            await Screen.Client.ExecuteGet<GetSettingsResponseObject>("ServiceGetPricingGuideSourceTag", url);

            // The star price request is sent only after the pricing guide source request has
            // completed without throwing.
            url = string.Format("{0}?companyId={1}&locationId={2}", ServiceConstants.ServiceSettingsGetStarPriceUrl, 0, 0);
            await Screen.Client.ExecuteGet<GetSettingsResponseObject>("ServiceGetStarPriceTag", url);
        }

        /// <summary>
        /// Saves the pricing settings for the setting pricing page.
        /// </summary>
        /// <returns>The pricing settings.</returns>
        /// <param name="pricingGuideSettings">Pricing guide settings.</param>
        /// <param name="starValueSetting">Star value setting.</param>
        public async Task SavePricingSettings(List<SettingItem> pricingGuideSettings, SettingItem starValueSetting, bool uploadToServer = true)
        {
            // Pricing guide items are matched by Id. Only the Redbook and Glass pricing ids are
            // stored, but the whole list is uploaded. A null or empty list skips both the storage
            // and the list upload, yet the star value below is still handled.
            if (pricingGuideSettings != null && pricingGuideSettings.Count > 0)
            {
                foreach (var setting in pricingGuideSettings)
                {
                    switch (setting.Id)
                    {
                        case AppSettingType.RedbookPricing:
                            Screen.AppStorage.SetValue("StorageKeySettingRedbookPricing", (bool)setting.SettingValue);
                            break;
                        case AppSettingType.GlassPricing:
                            Screen.AppStorage.SetValue("StorageKeySettingGlassGuidePricing", (bool)setting.SettingValue);
                            break;
                    }
                }

                if (uploadToServer)
                {
                    await Screen.Client.ExecutePost<SaveAllSettingsResponseObject>("ServiceSaveAllPricingGuideSourceTag", ServiceConstants.ServiceSettingsSaveAllPricingGuideSourceUrl, pricingGuideSettings);
                }
            }

            if (starValueSetting != null)
            {
                // The value must unbox exactly as a double. A boxed 5.0 stores 5.0, while a boxed
                // int 5 throws InvalidCastException before anything is posted.
                Screen.AppStorage.SetValue("StorageKeySettingStarValue", (double)starValueSetting.SettingValue);
                // uploadToServer gates the two posts separately. With false, both the guide list
                // and the star value reach only local storage.
                if (uploadToServer)
                {
                    await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceSaveStarPriceTag", ServiceConstants.ServiceSettingsSaveStarPriceUrl, starValueSetting);
                }
            }
        }

        #region Vehicle Option

        /// <summary>
        /// Requests the vehicle option category.
        /// </summary>
        /// <returns>The vehicle option category.</returns>
        public async Task RequestVehicleOptionCategory()
        {
            Screen.ShowProgressDialog();
            await Screen.Client.ExecuteGet<VehicleOptionTypeCategoryResponseObject>("ServiceOptionTypeCatetoryListTag", ServiceConstants.ServiceOptionTypeCategoryListUrl);
        }

        /// <summary>
        /// Requests the vehicle option type.
        /// </summary>
        /// <returns>The vehicle option type.</returns>
        public async Task RequestVehicleOptionType()
        {
            // Example: with base URL U this gives "U?companyId=&locationId=&categoryId=". This
            // request opens no progress dialog.
            string url = string.Format("{0}?companyId={1}&locationId={2}&categoryId={3}"
                , ServiceConstants.ServiceOptionTypeListUrl, "", "", "");
            await Screen.Client.ExecuteGet<VehicleOptionTypeResponseObject>("ServiceOptionTypeListTag", url);
        }

        /// <summary>
        /// Combine vehicle option.
        /// </summary>
        /// <returns>The option list.</returns>
        /// <param name="categoryList">Category list.</param>
        /// <param name="optionList">Option list.</param>
        public List<VehicleOptionTypeCategory> CombineOptionList(List<VehicleOptionTypeCategory> categoryList, List<VehicleOptionType> optionList)
        {
            // Add sub option types
            if (categoryList != null && categoryList.Count > 0 && optionList != null && optionList.Count > 0)
            {
                // Example: categories with Ids 1 and 2, and options whose category ids are 1, 1
                // and 3. Category 1 gets two options, category 2 gets an empty list, and the
                // option with 3 is attached to neither.
                foreach (var category in categoryList)
                {
                    var list = optionList.FindAll(obj => obj.VehicleOptionTypeCategoryId == category.Id);
                    // OptionTypeList is replaced by a new list, not merged into the one the
                    // category already had.
                    category.OptionTypeList = list;
                }
            }
            // The same list instance is returned, mutated in place. If either input is null or
            // empty, the categories come back untouched, keeping whatever OptionTypeList they had.
            return categoryList;
        }

        #endregion

        #region Vehicle Condition
        public async Task RequestVehicleConditionSettings()
        {
            Screen.ShowProgressDialog();
            // Both tasks are started before either is awaited, so the exterior and interior
            // requests run at the same time.
            Task exteriorConditionsTask = RequestVehicleExteriorConditions();
            Task interiorConditionsTask = RequestVehicleInteriorConditions();
            await Task.WhenAll(exteriorConditionsTask, interiorConditionsTask);
            // The dialog is closed only after both requests finish. If either throws, Task.WhenAll
            // rethrows and this line is skipped.
            Screen.DismissProgressDialog();
        }

        public async Task RequestVehicleExteriorConditions()
        {
            // Called on their own, this request and the interior one leave the progress dialog
            // alone.
            await Screen.Client.ExecuteGet<VehicleExteriorConditionResponseObject>("ServiceExteriorConditionTag", ServiceConstants.ServiceVehicleExteriorConditionUrl);
        }

        public async Task RequestVehicleInteriorConditions()
        {
            await Screen.Client.ExecuteGet<VehicleInteriorConditionResponseObject>("ServiceInteriorConditionTag", ServiceConstants.ServiceVehicleInteriorConditionUrl);
        }

        public List<VehicleConditionTypeSetting> CombineConditionSettings(List<VehicleConditionTypeSetting> conditionTypeSettings, List<VehicleConditionSetting> conditionSettings)
        {
            // Add sub condition settings
            if (conditionTypeSettings?.Count > 0 && conditionSettings?.Count > 0)
            {
                foreach (var conditionTypeSetting in conditionTypeSettings)
                {
                    // Example: type settings Exterior and Interior, with condition settings
                    // Exterior, Exterior and Interior, get two children and one child. A type with
                    // no match gets an empty list.
                    var list = conditionSettings.FindAll(cs => cs.ConditionType == conditionTypeSetting.ConditionType);
                    conditionTypeSetting.ConditionSettings = list;
                }
            }

            // The input list itself is returned with its children replaced. Null or empty inputs
            // return it unchanged.
            return conditionTypeSettings;
        }

        public async Task UpdateVehicleConditionSettings(List<VehicleConditionTypeSetting> conditionTypeSettings)
        {
            if (conditionTypeSettings?.Count > 0)
            {
                // Every condition setting under every type is gathered, not only changed ones, so
                // each call resends the full set.
                var editedConditionSettings = new List<VehicleConditionSetting>();
                foreach (var conditionTypeSetting in conditionTypeSettings)
                {
                    if (conditionTypeSetting.ConditionSettings?.Count > 0)
                    {
                        var list = conditionTypeSetting.ConditionSettings;
                        if (list?.Count > 0)
                        {
                            editedConditionSettings.AddRange(list);
                        }
                    }
                }

                if (editedConditionSettings?.Count > 0)
                {
                    Screen.ShowProgressDialog();

                    // Vehicle exterior condition settings
                    var exteriorConditionSettings = editedConditionSettings.Where(c => c.ConditionType == VehicleConditionType.Exterior).ToList();
                    if (exteriorConditionSettings.Any())
                    {
                        // Exterior is posted and awaited before interior, so if the exterior post
                        // throws, the interior settings are not sent.
                        await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceExteriorConditionSettingUpdateTag", ServiceConstants.ServiceVehicleExteriorConditionDefaultSettingUrl, exteriorConditionSettings);
                    }

                    // Vehicle interior condition settings
                    var interiorConditionSettings = editedConditionSettings.Where(c => c.ConditionType == VehicleConditionType.Interior).ToList();
                    if (interiorConditionSettings.Any())
                    {
                        await Screen.Client.ExecutePost<SaveSettingsResponseObject>("ServiceInteriorConditionSettingUpdateTag", ServiceConstants.ServiceVehicleInteriorConditionDefaultSettingUrl, interiorConditionSettings);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Adds the vehicle option.
        /// </summary>
        /// <returns>The vehicle option.</returns>
        /// <param name="option">Option.</param>
        public async Task AddVehicleOption(VehicleOptionRequest option)
        {
            Screen.ShowProgressDialog();
            // A new option posts to the option type URL without the query string that
            // RequestVehicleOptionType adds.
            await Screen.Client.ExecutePost<VehicleOptionCreateResponseObject>("ServiceVehicleOptionTypeCreateTag", ServiceConstants.ServiceOptionTypeListUrl, option);
        }

        /// <summary>
        /// Updates the vehicle option.
        /// </summary>
        /// <returns>The vehicle option.</returns>
        public async Task UpdateVehicleOption(VehicleOptionType option)
        {
            Screen.ShowProgressDialog();
            var url = string.Format("{0}/{1}", ServiceConstants.ServiceOptionTypeListUrl, option.Id);
            // Example: an option with Id 8 is put to "<option type URL>/8", with the option object
            // as the body.
            await Screen.Client.ExecutePut<VehicleOptionCreateResponseObject>("ServiceVehicleOptionTypeUpdateTag", url, option);
        }

        /// <summary>
        /// Updates the vehicle option list.
        /// </summary>
        /// <returns>The vehicle option list.</returns>
        public async Task UpdateVehicleOptionList(List<VehicleOptionTypeCategory> categoryList)
        {
            if (categoryList != null && categoryList.Count > 0)
            {
                List<VehicleOptionType> newList = new List<VehicleOptionType>();
                foreach (var category in categoryList)
                {
                    if (category.OptionTypeList != null && category.OptionTypeList.Count > 0)
                    {
                        // Only options flagged IsEdit are collected, across all categories, in
                        // category order.
                        List<VehicleOptionType> tmpList = category.OptionTypeList.FindAll(obj => obj.IsEdit);
                        if (tmpList != null && tmpList.Count > 0)
                        {
                            newList.AddRange(tmpList);
                        }
                    }
                }

                if (newList != null && newList.Count > 0)
                {
                    Screen.ShowProgressDialog();
                    foreach (var option in newList)
                    {
                        var url = string.Format("{0}/{1}", ServiceConstants.ServiceOptionTypeListUrl, option.Id);
                        // Each put is awaited before the next, so one that throws stops the rest
                        // and the reload.
                        await Screen.Client.ExecutePut<VehicleOptionCreateResponseObject>("ServiceVehicleOptionTypeUpdateTag", url, option);
                    }
                    // The reload uses the same URL and tag as RequestVehicleOptionType.
                    await Screen.Client.ExecuteGet<VehicleOptionTypeResponseObject>("ServiceOptionTypeListTag",
                        string.Format("{0}?companyId={1}&locationId={2}&categoryId={3}"
                        , ServiceConstants.ServiceOptionTypeListUrl, "", "", ""));
                }
            }
        }

        /// <summary>
        /// Requests the shaded outline style.
        /// </summary>
        /// <returns>The shaded outline style.</returns>
        public async Task RequestShadedOutlineStyle()
        {
            Screen.ShowProgressDialog();
            // Example: with base URL U this gives "U?companyId=&locationId=&start=0&limit=99".
            var url = string.Format("{0}?companyId={1}&locationId={2}&start={3}&limit={4}", ServiceConstants.ServiceVehicleShadedOutlineStyleUrl, "", "", 0, 99);
            await Screen.Client.ExecuteGet<VehicleShadedOutlineStyleResponseObject>("ServiceVehicleShadedOutlineStyleTag", url);
        }

        public async Task UpdateShadedOutlineStyle(List<VehicleShadedOutlineStyle> imageList)
        {
            // Only IsEdit items are sent. They are changed in place before sending, so the
            // caller's objects keep the new ImageData and IsUpdateImage values afterwards. A null
            // imageList throws at FindAll.
            List<VehicleShadedOutlineStyle> newList = imageList.FindAll(obj => obj.IsEdit);
            if (newList != null && newList.Count > 0)
            {
                Screen.ShowProgressDialog();
                foreach (var item in newList)
                {
                    // There are three cases. A local image path is read through
                    // Screen.GetImageString and the item is flagged for update. No local path and
                    // no WatermarkImage flags an update without setting new data. A remaining
                    // WatermarkImage leaves IsUpdateImage as the item already had it.
                    if (!string.IsNullOrEmpty(item.ImageLocalUrl))
                    {
                        item.ImageData = Screen.GetImageString(item.ImageLocalUrl);
                        item.IsUpdateImage = true;
                    }
                    else if (string.IsNullOrEmpty(item.WatermarkImage))
                    {
                        // Clear image
                        item.IsUpdateImage = true;
                    }

                    // Example: an item with Id 7 is put to "<style URL>/7/Images".
                    var url = string.Format("{0}/{1}/Images", ServiceConstants.ServiceVehicleShadedOutlineStyleUrl, item.Id);
                    await Screen.Client.ExecutePut<VehicleShadedOutlineStyleUpdateResponseObject>("ServiceVehicleShadedOutlineStyleUpdateTag", url, item);
                }
                // After all puts, the styles are requested again with exactly the query
                // RequestShadedOutlineStyle builds.
                await Screen.Client.ExecuteGet<VehicleShadedOutlineStyleResponseObject>("ServiceVehicleShadedOutlineStyleTag", string.Format("{0}?companyId={1}&locationId={2}&start={3}&limit={4}", ServiceConstants.ServiceVehicleShadedOutlineStyleUrl, "", "", 0, 99));
            }
        }

        public async Task GetStatesByCountry(int countryId)
        {
            // Example: countryId 13 gives "<state list URL>/13". This request opens no progress
            // dialog.
            string url = $"{ServiceConstants.ServiceStateListUrl}/{countryId}";
            await Screen.Client.ExecuteGet<StateListResponseObject>("ServiceStateListTag", url);
        }
    }
}
