/*
 * Builds and configures every modal dialog in the Android app from a single DialogFragment
 * subclass keyed by a string tag. A static Init…Fragment factory writes the tag and any input data
 * into the fragment's Arguments Bundle, with complex objects stored as Newtonsoft JSON strings.
 * OnCreate reads the tag back and deserializes the matching payload into properties.
 * OnCreateDialog then switches on the tag to build the concrete dialog, attach the shared button
 * listener, and hand it data taken from the TargetFragment. A static flag shared by all instances
 * stops a second error dialog from being created while one is still alive.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using VehicleAppraisal.Android.Implementations.UIComponents.Dialog;
using VehicleAppraisal.Android.Templates;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;
using Newtonsoft.Json;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Each instance shows exactly one kind of dialog, chosen by DialogTag. Anything put in
    /// Arguments by the factories comes back after Android recreates the fragment. Plain properties
    /// such as CurrencySymbol, CanceledOnTouchOutside and the click listener are not in Arguments,
    /// so they hold only what the caller set on this particular instance.
    /// </summary>
    public class AppDialogFragment : global::Android.Support.V4.App.DialogFragment
    {
        /// <summary>
        /// These are private Bundle keys, and each factory and OnCreate must use the same key for
        /// the same value. A value written under one key and read under another comes back as the
        /// GetString default "" or the GetBoolean default.
        /// </summary>
        private const string ExtraKeyDialogTag = "ExtraKeyDialogType";
        private const string ExtraKeyMessage = "ExtraKeyMessage";
        private const string ExtraKeyInclusion = "ExtraKeyInclusionId";
        private const string ExtraKeyOption = "ExtraKeyOptionId";
        private const string ExtraKeyOrganizationName = "ExtraKeyOrganizationName";
        private const string ExtraKeyGivenName = "ExtraKeyGivenName";
        private const string ExtraKeySurname = "ExtraKeySurname";
        private const string ExtraKeyPhoneNumber = "ExtraKeyPhoneNumber";
        private const string ExtraKeyEmail = "ExtraKeyEmail";
        private const string ExtraKeySupplierOffer = "ExtraKeySupplierOffer";
        private const string ExtraKeySupplierOfferEnabled = "ExtraKeySupplierOfferEnabled";
        private const string ExtraKeyDamages = "ExtraKeyDamages";
        private const string ExtraKeyInclusionSummaries = "ExtraKeyInclusionSummaries";
        private const string ExtraKeyOptionSummaries = "ExtraKeyOptionSummaries";
        private const string ExtraKeyIsExterior = "ExtraKeyIsExterior";
        private const string ExtraKeyRegoNumber = "ExtraKeyRegoNumber";
        private const string ExtraKeyAppraisalHistory = "ExtraKeyAppraisalHistory";
        private const string ExtraKeySearchAppraisal = "ExtraKeySearchAppraisal";
        /// <summary>
        /// This key is used only for the title of the RedBookDirectGridDialog.
        /// InitRedBookDirectGridDialog writes it, and OnCreate reads it into Title.
        /// </summary>
        private const string ExtraKeyRedBookGridTitleDialog = "RedBookGridTitleDialog";

        /// <summary>
        /// These public tag values are what callers pass in and what OnCreateDialog switches on.
        /// They must stay distinct, because two equal string constants in the switch would be
        /// duplicate case labels and would not compile. Any string that matches no case falls
        /// through to the default dialog.
        /// </summary>
        public const string DefaultDialog = "DefaultDialog";
        public const string ErrorDialog = "ErrorDialog";
        public const string AlertDialog = "AlertDialog";
        public const string TimeoutDialog = "TimeoutDialog";
        public const string AppraisalCreateAlertDialog = "AppraisalCreateAlertialog";
        public const string AppraisalUpdateAlertDialog = "AppraisalUpdateAlertialog";
        /// <summary>
        /// Inside `new` expressions, names like ProgressDialog and AlertDialog resolve to types,
        /// because type-name lookup ignores fields. In case labels and comparisons, the same names
        /// refer to these string constants.
        /// </summary>
        public const string ProgressDialog = "ProgressDialog";
        public const string ConfirmDialog = "ConfirmDialog";

        public const string EnterAppraisalPriceConfirmDialog = "EnterAppraisalPriceConfirmDialog";
        public const string SavingChangesConfirmDialog = "SavingChangesConfirmDialog";
        public const string DiscardConfirmDialog = "DiscardConfirmDialog";
        public const string SignOutConfirmDialog = "SignOutConfirmDialog";

        public const string StreetAddressDialog = "StreetAddressDialog";
        public const string VehicleWarrantyDialog = "VehicleWarrantyDialog";
        public const string RedBookFormDialog = "RedBookFormDialog";
        public const string RedBookGridDialog = "RedBookGridDialog";
        public const string RedBookDirectDialog = "RedBookDirectDialog";
        public const string RedBookDirectGridDialog = "RedBookDirectGridDialog";
        public const string RedBookPriceGridDialog = "RedBookPriceGridDialog";
        public const string GlassGuideFormDialog = "GlassGuideFormDialog";
        public const string GlassGuideGridDialog = "GlassGuideGridDialog";
        public const string GlassGuidePriceGridDialog = "GlassGuidePriceGridDialog";
        public const string VinLinkDialog = "VinLinkDialog";
        public const string VinLinkGridDialog = "VinLinkGridDialog";
        public const string InclusionDialog = "InclusionDialog";
        public const string OptionDialog = "OptionDialog";
        public const string MechanicalNoteDialog = "MechanicalNoteDialog";
        public const string TotalPriceDialog = "TotalPriceDialog";
        public const string ServiceHistoryDialog = "ServiceHistoryDialog";
        public const string SearchOrganisationFormDialog = "SearchOrganisationFormDialog";
        public const string SearchCustomerFormDialog = "SearchCustomerFormDialog";
        public const string SearchCustomerGridDialog = "SearchCustomerGridDialog";
        public const string SupplierOfferDialog = "SupplierOfferDialog";

        public const string ExteriorDamageSummaryDialog = "ExteriorDamageSummaryDialog";
        public const string InteriorDamageSummaryDialog = "InteriorDamageSummaryDialog";

        public const string InclusionSummaryDialog = "InclusionSummaryDialog";
        public const string OptionSummaryDialog = "OptionSummaryDialog";

        public const string SettingInclusionDialog = "SettingInclusionDialog";
        public const string SettingUserConfigDialog = "SettingUserConfigDialog";
        public const string SettingSupplierConfigDialog = "SettingSupplierConfigDialog";
        public const string SettingOptionDialog = "SettingOptionDialog";
        public const string LocationOptionDialog = "LocationOptionDialog";

        public const string AppraisalHistoryDialog = "AppraisalHistoryDialog";
        public const string SearchAppraisalDialog = "SearchAppraisalDialog";

        /// <summary>
        /// This flag is static, so it is shared by every instance. InitDialogFragment sets it when
        /// it creates an ErrorDialog, and OnDestroy of an ErrorDialog instance clears it. While it
        /// is true, further ErrorDialog requests return null.
        /// </summary>
        private static bool _isOpeningErrorDialog;
        /// <summary>
        /// This one listener is attached to every button that OnCreateDialog creates, both positive
        /// and negative. The Android callback receives the button id in its `which` argument, which
        /// is how the handler tells the buttons apart. It must be set before the dialog is created,
        /// because the buttons capture it at that point.
        /// </summary>
        private IDialogInterfaceOnClickListener _clickListener;

        #region Dialog parameters

        /// <summary>
        /// OnCreate always sets this tag, falling back to DefaultDialog when no tag is present in
        /// Arguments. OnCreateDialog then uses it to choose which dialog to build.
        /// </summary>
        public string DialogTag { get; private set; }

        /// <summary>
        /// This defaults to true. It is applied only by the alert and confirm dialogs (through
        /// SetCommonDialogSettings), StreetAddressDialog and VehicleWarrantyDialog. ProgressDialog
        /// is always non-cancelable on outside touch, whatever this value says.
        /// </summary>
        public bool CanceledOnTouchOutside { get; set; } = true;

        /// <summary>
        /// OnCreate fills this from the JSON under ExtraKeyInclusion for the InclusionDialog and
        /// SettingInclusionDialog tags. It stays null when the factory was given a null inclusion.
        /// </summary>
        public VehicleInclusion Inclusion { get; set; }

        /// <summary>
        /// OnCreate fills this from ExtraKeyOption for the OptionDialog and SettingOptionDialog
        /// tags. It stays null when no option was stored.
        /// </summary>
        public VehicleOptionType Option { get; set; }

        public string OrganizationName { get; set; }

        public string GivenName { get; set; }

        public string Surname { get; set; }

        public string PhoneNumber { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// This is deserialized only when the factory received a non-null offer. Otherwise it stays
        /// null when passed to SetSupplierOffer.
        /// </summary>
        public AppraisalSupplierOffer SupplierOffer { get; set; }

        /// <summary>
        /// This is stored only together with a non-null offer. With no offer it keeps the bool
        /// default of false. For example, InitSupplierOfferFragment(null) leads to
        /// SetSupplierOffer(null, false), even though the factory's enabled argument defaults to
        /// true.
        /// </summary>
        public bool SupplierOfferEnabled { get; set; }

        /// <summary>
        /// This list is deserialized from ExtraKeyDamages for the exterior and interior damage
        /// summary tags. A null list given to the factory is serialized as JSON null and comes back
        /// as null.
        /// </summary>
        public List<AppraisalDamage> Damages { get; set; }

        public List<AppraisalInclusionSummary> InclusionSummaries { get; set; }

        public List<AppraisalOptionSummary> OptionSummaries { get; set; }

        /// <summary>
        /// This list is deserialized from ExtraKeyAppraisalHistory only for the
        /// AppraisalHistoryDialog tag.
        /// </summary>
        public List<AppraisalSearchResult> AppraisalHistories { get; set; }

        /// <summary>
        /// This is read from the Bundle, with true as the default if the key is missing.
        /// OnCreateDialog also works out a separate isExterior from the tag itself. Both come from
        /// the same factory argument, so they agree for fragments built by
        /// InitDamageSummaryFragment.
        /// </summary>
        public bool IsExterior { get; set; }

        /// <summary>
        /// No factory writes this into Arguments, so it must be set on the instance by the caller.
        /// Several dialogs copy it before their data is loaded.
        /// </summary>
        public string CurrencySymbol { get; set; }

        /// <summary>
        /// This is set only when the factory received a non-empty value. Otherwise it stays null
        /// and is passed to RedBookDirectDialog.SetData as null.
        /// </summary>
        public string RegoNumber { get; set; }

        /// <summary>
        /// This stays null unless InitRedBookDirectGridDialog received a non-empty title.
        /// </summary>
        public string Title { get; set; }

        #endregion

        #region Dialog initializer

        /// <summary>
        /// This factory serves the simple message dialogs, such as alert, error, timeout, progress
        /// and the confirm variants. The message is always stored, as "" by default, so
        /// SetCommonDialogSettings always finds the key. It returns null instead of a fragment when
        /// an ErrorDialog is requested while another one is still alive, so callers must handle
        /// null.
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertIfStatementToSwitchStatement")]
        public static AppDialogFragment InitDialogFragment(string tag, string message = "")
        {
            // This suppresses a second error dialog while _isOpeningErrorDialog is still set.
            // Other tags are never blocked by this check.
            if (tag == ErrorDialog && _isOpeningErrorDialog)
            {
                return null;
            }

            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, tag);
            args.PutString(ExtraKeyMessage, message);
            // The flag is raised here, when the fragment is built, and is lowered only in
            // OnDestroy of an ErrorDialog instance.
            if (tag == ErrorDialog)
            {
                _isOpeningErrorDialog = true;
            }

            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// The inclusion is stored as JSON because a Bundle cannot hold the object directly. A null
        /// inclusion stores no key, so OnCreate leaves Inclusion null.
        /// </summary>
        public static AppDialogFragment InitInclusionFragment(VehicleInclusion inclusion)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, InclusionDialog);
            if (inclusion != null)
            {
                var data = JsonConvert.SerializeObject(inclusion);
                args.PutString(ExtraKeyInclusion, data);
            }

            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// This works like InitInclusionFragment but uses the settings tag. OnCreate reads both
        /// tags from the same ExtraKeyInclusion key.
        /// </summary>
        public static AppDialogFragment InitSettingInclusionFragment(VehicleInclusion inclusion)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, SettingInclusionDialog);
            if (inclusion != null)
            {
                var data = JsonConvert.SerializeObject(inclusion);
                args.PutString(ExtraKeyInclusion, data);
            }

            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// The option goes to ExtraKeyOption as JSON, and is left out when null.
        /// </summary>
        public static AppDialogFragment InitSettingOptionFragment(VehicleOptionType option)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, SettingOptionDialog);
            if (option != null)
            {
                var data = JsonConvert.SerializeObject(option);
                args.PutString(ExtraKeyOption, data);
            }

            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// This shares ExtraKeyOption and the deserializing branch in OnCreate with
        /// SettingOptionDialog.
        /// </summary>
        public static AppDialogFragment InitOptionFragment(VehicleOptionType option)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, OptionDialog);
            if (option != null)
            {
                var data = JsonConvert.SerializeObject(option);
                args.PutString(ExtraKeyOption, data);
            }

            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// Null and empty names are both left out, so OnCreate skips its branch and
        /// OrganizationName stays null rather than "".
        /// </summary>
        public static AppDialogFragment InitOrganizationFormFragment(string organizationName)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, SearchOrganisationFormDialog);
            if (!string.IsNullOrEmpty(organizationName))
            {
                args.PutString(ExtraKeyOrganizationName, organizationName);
            }

            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// Each field is stored only if it is non-empty. For example, giving only a phone number
        /// stores just ExtraKeyPhoneNumber; OnCreate then sets GivenName, Surname and Email to ""
        /// and PhoneNumber to the value. If no field is given, nothing is stored and all four
        /// properties stay null.
        /// </summary>
        public static AppDialogFragment InitPersonFormFragment(string givenName, string surname, string phoneNumber, string email)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, SearchCustomerFormDialog);

            if (!string.IsNullOrEmpty(givenName))
            {
                args.PutString(ExtraKeyGivenName, givenName);
            }

            if (!string.IsNullOrEmpty(surname))
            {
                args.PutString(ExtraKeySurname, surname);
            }

            if (!string.IsNullOrEmpty(phoneNumber))
            {
                args.PutString(ExtraKeyPhoneNumber, phoneNumber);
            }

            if (!string.IsNullOrEmpty(email))
            {
                args.PutString(ExtraKeyEmail, email);
            }

            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// An empty or null value stores no key, so RegoNumber stays null.
        /// </summary>
        public static AppDialogFragment InitRedBookDirectDialog(string regoNumber)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, RedBookDirectDialog);
            if (!string.IsNullOrEmpty(regoNumber))
            {
                args.PutString(ExtraKeyRegoNumber, regoNumber);
            }
            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// The title is stored under ExtraKeyRedBookGridTitleDialog only when it is non-empty.
        /// </summary>
        public static AppDialogFragment InitRedBookDirectGridDialog(string title)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, RedBookDirectGridDialog);
            if (!string.IsNullOrEmpty(title))
            {
                args.PutString(ExtraKeyRedBookGridTitleDialog, title);
            }
            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// The enabled flag is written only inside the non-null branch. A null offer therefore
        /// loses the enabled argument entirely.
        /// </summary>
        public static AppDialogFragment InitSupplierOfferFragment(AppraisalSupplierOffer supplierOffer, bool enabled = true)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, SupplierOfferDialog);

            if (supplierOffer != null)
            {
                var data = JsonConvert.SerializeObject(supplierOffer);
                args.PutString(ExtraKeySupplierOffer, data);
                args.PutBoolean(ExtraKeySupplierOfferEnabled, enabled);
            }
            
            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// The tag is chosen from isExterior, and isExterior is also stored on its own. The damages
        /// are always serialized, so ExtraKeyDamages is present even for an empty or null list.
        /// </summary>
        public static AppDialogFragment InitDamageSummaryFragment(bool isExterior, List<AppraisalDamage> damages)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, isExterior ? ExteriorDamageSummaryDialog : InteriorDamageSummaryDialog);
            args.PutBoolean(ExtraKeyIsExterior, isExterior);
            args.PutString(ExtraKeyDamages, JsonConvert.SerializeObject(damages));
            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// The list is always serialized, so OnCreate always finds the key for this tag.
        /// </summary>
        public static AppDialogFragment InitInclusionSummaryFragment(List<AppraisalInclusionSummary> inclusionSummaries)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, InclusionSummaryDialog);
            args.PutString(ExtraKeyInclusionSummaries, JsonConvert.SerializeObject(inclusionSummaries));
            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// This works like InitInclusionSummaryFragment but uses the option summary key and tag.
        /// </summary>
        public static AppDialogFragment InitOptionSummaryFragment(List<AppraisalOptionSummary> optionSummaries)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, OptionSummaryDialog);
            args.PutString(ExtraKeyOptionSummaries, JsonConvert.SerializeObject(optionSummaries));
            return new AppDialogFragment { Arguments = args };
        }

        /// <summary>
        /// The histories are serialized as JSON under ExtraKeyAppraisalHistory and read back in
        /// OnCreate only for AppraisalHistoryDialog.
        /// </summary>
        public static AppDialogFragment InitAppraisalHistoryFragment(List<AppraisalSearchResult> appraisalHistories)
        {
            var args = new Bundle();
            args.PutString(ExtraKeyDialogTag, AppraisalHistoryDialog);
            args.PutString(ExtraKeyAppraisalHistory, JsonConvert.SerializeObject(appraisalHistories));
            return new AppDialogFragment { Arguments = args };
        }
        #endregion

        #region Create dialog
        /// <summary>
        /// OnCreate runs before OnCreateDialog, so every property the dialog builder reads has to
        /// be restored here. The branches are tried in order, and each returns once its tag's data
        /// is loaded. A tag whose optional key is missing falls through the remaining checks
        /// without a match and leaves the properties at their defaults.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // When Arguments is null, the tag becomes DefaultDialog. No later branch matches that
            // tag, and each check compares the tag before it touches Arguments, so the null Bundle
            // is never dereferenced.
            if (Arguments != null && Arguments.ContainsKey(ExtraKeyDialogTag))
            {
                var dialog = Arguments.GetString(ExtraKeyDialogTag, DefaultDialog);
                DialogTag = dialog;
            }
            else
            {
                DialogTag = DefaultDialog;
            }

            // The key check matters because InitInclusionFragment and InitSettingInclusionFragment
            // leave out the key for a null inclusion. Without the key, Inclusion stays null.
            if (DialogTag == InclusionDialog || DialogTag == SettingInclusionDialog)
            {
                if (Arguments.ContainsKey(ExtraKeyInclusion))
                {
                    var data = Arguments.GetString(ExtraKeyInclusion, "");
                    Inclusion = JsonConvert.DeserializeObject<VehicleInclusion>(data);
                    return;
                }
            }

            if (DialogTag == OptionDialog || DialogTag == SettingOptionDialog)
            {
                if (Arguments.ContainsKey(ExtraKeyOption))
                {
                    var data = Arguments.GetString(ExtraKeyOption, "");
                    Option = JsonConvert.DeserializeObject<VehicleOptionType>(data);
                    return;
                }
            }

            // The tag is compared first so that the short-circuit skips ContainsKey for every
            // other tag.
            if (DialogTag == SearchOrganisationFormDialog && Arguments.ContainsKey(ExtraKeyOrganizationName))
            {
                OrganizationName = Arguments.GetString(ExtraKeyOrganizationName, "");
                return;
            }

            // The branch runs when at least one of the four keys is present. Missing fields are
            // then read as "" instead of null.
            if (DialogTag == SearchCustomerFormDialog
                && (Arguments.ContainsKey(ExtraKeyGivenName)
                    || Arguments.ContainsKey(ExtraKeySurname)
                    || Arguments.ContainsKey(ExtraKeyPhoneNumber)
                    || Arguments.ContainsKey(ExtraKeyEmail)))
            {
                GivenName = Arguments.GetString(ExtraKeyGivenName, "");
                Surname = Arguments.GetString(ExtraKeySurname, "");
                PhoneNumber = Arguments.GetString(ExtraKeyPhoneNumber, "");
                Email = Arguments.GetString(ExtraKeyEmail, "");
                return;
            }

            if(DialogTag == RedBookDirectDialog && Arguments.ContainsKey(ExtraKeyRegoNumber))
            {
                RegoNumber = Arguments.GetString(ExtraKeyRegoNumber, "");
                return;
            }

            if(DialogTag == RedBookDirectGridDialog && Arguments.ContainsKey(ExtraKeyRedBookGridTitleDialog))
            {
                Title = Arguments.GetString(ExtraKeyRedBookGridTitleDialog, "");
                return;
            }

            if (DialogTag == SupplierOfferDialog && Arguments.ContainsKey(ExtraKeySupplierOffer))
            {
                // The enabled flag is read with true as its default. It is always stored alongside
                // the offer, so the default is used only if the Bundle lacks that key.
                SupplierOfferEnabled = Arguments.GetBoolean(ExtraKeySupplierOfferEnabled, true);
                var data = Arguments.GetString(ExtraKeySupplierOffer, "");
                SupplierOffer = JsonConvert.DeserializeObject<AppraisalSupplierOffer>(data);
                return;
            }

            // Both summary tags share one payload. IsExterior comes from the Bundle and is not
            // recomputed from the tag here.
            if (DialogTag == ExteriorDamageSummaryDialog || DialogTag == InteriorDamageSummaryDialog)
            {
                if (Arguments.ContainsKey(ExtraKeyIsExterior))
                {
                    IsExterior = Arguments.GetBoolean(ExtraKeyIsExterior, true);
                    Damages = JsonConvert.DeserializeObject<List<AppraisalDamage>>(Arguments.GetString(ExtraKeyDamages, ""));
                    return;
                }
            }

            // No ContainsKey check is needed here, because InitInclusionSummaryFragment always
            // writes this key.
            if (DialogTag == InclusionSummaryDialog)
            {
                InclusionSummaries = JsonConvert.DeserializeObject<List<AppraisalInclusionSummary>>(Arguments.GetString(ExtraKeyInclusionSummaries, ""));
                return;
            }

            // Only one tag can match, so these last two branches never both run, even without a
            // return statement.
            if (DialogTag == OptionSummaryDialog)
            {
                OptionSummaries = JsonConvert.DeserializeObject<List<AppraisalOptionSummary>>(Arguments.GetString(ExtraKeyOptionSummaries, ""));
            }

            if (DialogTag == AppraisalHistoryDialog)
            {
                AppraisalHistories = JsonConvert.DeserializeObject<List<AppraisalSearchResult>>(Arguments.GetString(ExtraKeyAppraisalHistory, ""));
            }
        }
        
        /// <summary>
        /// This maps DialogTag to a concrete dialog class and style. It wires _clickListener into
        /// the buttons and pulls shared state from TargetFragment when that fragment has the
        /// expected type. A TargetFragment that is null or of another type leaves the dialog's
        /// fields unset, so the dialog gets no data from it.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            switch (DialogTag)
            {
                case ProgressDialog:
                    {
                        // This is a spinner with no determinate progress and an empty message.
                        // CanceledOnTouchOutside is ignored for this dialog.
                        var dialog = new ProgressDialog(Context, Resource.Style.DialogStyle);
                        dialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                        dialog.Indeterminate = true;
                        dialog.SetMessage("");
                        dialog.SetCanceledOnTouchOutside(false);
                        return dialog;
                    }

                // All three tags produce the same AppAlertDialog, with the stored message and a
                // single OK button.
                case AlertDialog:
                case ErrorDialog:
                case TimeoutDialog:
                    {
                        var dialog = new AppAlertDialog(Context, Resource.Style.AlertDialogStyle);
                        SetCommonAlertDialogSettings(dialog);
                        return dialog;

                    }

                case AppraisalCreateAlertDialog:
                    {
                        var dialog = new AppraisalCreateAlertDialog(Context, Resource.Style.AlertDialogStyle);
                        SetCommonAlertDialogSettings(dialog);
                        return dialog;
                    }

                case AppraisalUpdateAlertDialog:
                    {
                        var dialog = new AppraisalUpdateAlertDialog(Context, Resource.Style.AlertDialogStyle);
                        SetCommonAlertDialogSettings(dialog);
                        return dialog;
                    }

                // The generic confirm dialog gets Yes and No buttons, both handled by
                // _clickListener.
                case ConfirmDialog:
                    {
                        var dialog = new AppAlertDialog(Context, Resource.Style.AlertDialogStyle);
                        SetCommonConfirmDialogSettings(dialog);
                        return dialog;
                    }

                case EnterAppraisalPriceConfirmDialog:
                    {
                        var dialog = new EnterAppraisalPriceConfirmDialog(Context, Resource.Style.AlertDialogStyle);
                        SetCommonConfirmDialogSettings(dialog);
                        return dialog;
                    }

                case SavingChangesConfirmDialog:
                    {
                        var dialog =new SavingChangesConfirmDialog(Context, Resource.Style.AlertDialogStyle);
                        SetCommonConfirmDialogSettings(dialog);
                        return dialog;
                    }

                case SignOutConfirmDialog:
                    {
                        var dialog = new SignOutConfirmDialog(Context, Resource.Style.AlertDialogStyle);
                        // Only the sign-out dialog replaces the Yes/No captions, using the log-out
                        // and cancel strings instead.
                        SetCommonConfirmDialogSettings(dialog, StringResources.MenuLogOut, StringResources.ButtonCancel);
                        return dialog;
                    }

                case DiscardConfirmDialog:
                    {
                        var dialog = new DiscardConfirmDialog(Context, Resource.Style.AlertDialogStyle);
                        SetCommonConfirmDialogSettings(dialog);
                        return dialog;
                    }

                case StreetAddressDialog:
                    {
                        var dialog = new StreetAddressDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        // The `is` test already rejects null, so the null check here adds nothing.
                        if (TargetFragment != null && TargetFragment is CustomerPageFragment)
                        {
                            dialog.AddressSB = ((CustomerPageFragment)TargetFragment).CustomerSB;
                        }
                        dialog.SetCanceledOnTouchOutside(CanceledOnTouchOutside);
                        return dialog;
                    }

                case VehicleWarrantyDialog:
                    {
                        var dialog = new VehicleWarrantyDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        dialog.SetCanceledOnTouchOutside(CanceledOnTouchOutside);
                        if (TargetFragment != null && TargetFragment is WarrantyPageFragment)
                        {
                            dialog.WarrantySB = ((WarrantyPageFragment)TargetFragment).VehicleSB;
                        }
                        return dialog;
                    }

                // These two type checks are independent, so the dialog takes its data from either
                // a VehiclePageFragment or a PriceFragment. If neither matches, RedbookSB is left
                // unset.
                case RedBookFormDialog:
                    {
                        var dialog = new RedBookFormDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        if (TargetFragment != null && TargetFragment is VehiclePageFragment)
                        {
                            dialog.RedbookSB = ((VehiclePageFragment)TargetFragment).VehicleSB;
                        }
                        if (TargetFragment != null && TargetFragment is PriceFragment)
                        {
                            dialog.RedbookSB = ((PriceFragment)TargetFragment).PricingSB;
                        }
                        return dialog;
                    }

                case RedBookGridDialog:
                    {
                        var dialog = new RedBookGridDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        if (TargetFragment != null && TargetFragment is VehiclePageFragment)
                        {
                            dialog.VehicleSB = ((VehiclePageFragment)TargetFragment).VehicleSB;
                        }
                        return dialog;
                    }

                case RedBookDirectDialog:
                    {
                        var dialog = new RedBookDirectDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        if (TargetFragment != null && TargetFragment is VehiclePageFragment)
                        {
                            dialog.AddressSB = ((VehiclePageFragment)TargetFragment).VehicleSB;
                        }
                        // The value restored in OnCreate is passed through here. It may be null
                        // when no value was given to InitRedBookDirectDialog.
                        dialog.SetData(RegoNumber);
                        return dialog;
                    }

                case RedBookDirectGridDialog:
                    {
                        var dialog = new RedBookDirectGridDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        // The title is set from the restored Title, which is null when the factory
                        // received none.
                        dialog.SetDialogTitle(Title);
                        if (TargetFragment != null && TargetFragment is VehiclePageFragment)
                        {
                            dialog.VehicleSB = ((VehiclePageFragment)TargetFragment).VehicleSB;
                        }
                        return dialog;
                    }
                    
                case RedBookPriceGridDialog:
                    {
                        var dialog = new RedBookPriceGridDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        if (TargetFragment != null && TargetFragment is PriceFragment)
                        {
                            dialog.PriceSB = ((PriceFragment)TargetFragment).PricingSB;
                        }
                        return dialog;
                    }

                // This mirrors RedBookFormDialog and takes GlassGuideSB from whichever of the two
                // page fragments is the target.
                case GlassGuideFormDialog:
                    {
                        var dialog = new GlassGuideFormDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        if (TargetFragment != null && TargetFragment is VehiclePageFragment)
                        {
                            dialog.GlassGuideSB = ((VehiclePageFragment)TargetFragment).VehicleSB;
                        }
                        if (TargetFragment != null && TargetFragment is PriceFragment)
                        {
                            dialog.GlassGuideSB = ((PriceFragment)TargetFragment).PricingSB;
                        }
                        return dialog;
                    }

                case GlassGuideGridDialog:
                    {
                        var dialog = new GlassGuideGridDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        if (TargetFragment != null && TargetFragment is VehiclePageFragment)
                        {
                            dialog.VehicleSB = ((VehiclePageFragment)TargetFragment).VehicleSB;
                        }
                        return dialog;
                    }

                case GlassGuidePriceGridDialog:
                    {
                        var dialog = new GlassGuidePriceGridDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        if (TargetFragment != null && TargetFragment is PriceFragment)
                        {
                            dialog.PriceSB = ((PriceFragment)TargetFragment).PricingSB;
                        }
                        return dialog;
                    }

                case VinLinkDialog:
                    {
                        var dialog = new VinLinkDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        return dialog;
                    }
                    
                case VinLinkGridDialog:
                    {
                        var dialog = new VinLinkGridDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        return dialog;
                    }

                case InclusionDialog:
                    {
                        var dialog = new InclusionDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonSave, _clickListener);
                        // The currency symbol is assigned before SetInclusion, so it is already in
                        // place when the inclusion is handed over.
                        dialog.CurrencySymbol = CurrencySymbol;
                        dialog.SetInclusion(Inclusion);
                        return dialog;
                    }

                case OptionDialog:
                    {
                        var dialog = new OptionDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonSave, _clickListener);
                        // As with InclusionDialog, the symbol is set before SetOption.
                        dialog.CurrencySymbol = CurrencySymbol;
                        dialog.SetOption(Option);
                        return dialog;
                    }

                case MechanicalNoteDialog:
                    {
                        var dialog = new MechanicalNoteDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonClose, _clickListener);
                        return dialog;
                    }

                case TotalPriceDialog:
                    {
                        var dialog = new TotalPriceInfoDialog(Context, Resource.Style.AlertDialogStyle);
                        // CurrencySymbol is set before UpdateData, so the symbol is in place when
                        // the data is updated.
                        dialog.CurrencySymbol = CurrencySymbol;
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonClose, _clickListener);
                        dialog.UpdateData();
                        return dialog;
                    }

                case ServiceHistoryDialog:
                    {
                        var dialog = new ServiceHistoryDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonClose, _clickListener);
                        return dialog;
                    }

                case SearchOrganisationFormDialog:
                    {
                        var dialog = new SearchOrganisationFormDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        dialog.SetOrganizationName(OrganizationName);
                        return dialog;
                    }

                case SearchCustomerFormDialog:
                    {
                        var dialog = new SearchCustomerFormDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        // These are the four values restored in OnCreate. Each one is null (none
                        // stored), "" (others stored) or the stored text.
                        dialog.SetPerson(GivenName, Surname, PhoneNumber, Email);
                        return dialog;
                    }

                case SearchCustomerGridDialog:
                    {
                        var dialog = new SearchCustomerGridDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        return dialog;
                    }

                case SupplierOfferDialog:
                    {
                        var dialog = new SupplierOfferDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonSubmit, _clickListener);
                        
                        if (TargetFragment != null && TargetFragment is SupplierDetailsFragment)
                        {
                            dialog.SupplierSB = ((SupplierDetailsFragment)TargetFragment).SupplierSB;
                        }

                        dialog.CurrencySymbol = CurrencySymbol;
                        // This passes both the offer and the flag. A null offer arrives here
                        // together with a false flag.
                        dialog.SetSupplierOffer(SupplierOffer, SupplierOfferEnabled);
                        return dialog;
                    }

                case ExteriorDamageSummaryDialog:
                case InteriorDamageSummaryDialog:
                    {
                        // This works out exteriority from the tag for the constructor. The
                        // separately stored IsExterior goes to SetData.
                        var isExterior = DialogTag == ExteriorDamageSummaryDialog;
                        var dialog = new DamageSummaryDialog(Context, Resource.Style.AlertDialogStyle, isExterior);
                        dialog.CurrencySymbol = CurrencySymbol;
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonClose, _clickListener);
                        dialog.SetData(IsExterior, Damages);
                        return dialog;
                    }

                case InclusionSummaryDialog:
                    {
                        var dialog = new InclusionSummaryDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.CurrencySymbol = CurrencySymbol;
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonClose, _clickListener);
                        dialog.SetData(InclusionSummaries);
                        return dialog;
                    }

                case OptionSummaryDialog:
                    {
                        var dialog = new OptionSummaryDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.CurrencySymbol = CurrencySymbol;
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonClose, _clickListener);
                        dialog.SetData(OptionSummaries);
                        return dialog;
                    }

                case SettingInclusionDialog:
                    {
                        var dialog = new SettingInclusionDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.CurrencySymbol = CurrencySymbol;
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonSave, _clickListener);

                        // When the target is not a BaseSettingsFragment, SetInclusion is still
                        // called, with a null shareBusiness.
                        SettingsShareBusiness shareBusiness = null;
                        if (TargetFragment != null && TargetFragment is BaseSettingsFragment)
                        {
                            shareBusiness = ((BaseSettingsFragment)TargetFragment).ShareBusiness;
                        }

                        dialog.SetInclusion(Inclusion, shareBusiness);
                        return dialog;
                    }

                case SettingOptionDialog:
                    {
                        var dialog = new SettingOptionDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.CurrencySymbol = CurrencySymbol;
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonSave, _clickListener);

                        // Both dependencies come from the same settings fragment. Otherwise both
                        // are passed as null.
                        SettingsShareBusiness shareBusiness = null;
                        BaseDatabaseStorage dbStorage = null;
                        if (TargetFragment != null && TargetFragment is BaseSettingsFragment)
                        {
                            shareBusiness = ((BaseSettingsFragment)TargetFragment).ShareBusiness;
                            dbStorage = ((BaseSettingsFragment)TargetFragment).DatabaseStorage;
                        }

                        dialog.SetOption(Option, shareBusiness, dbStorage);
                        return dialog;
                    }

                case SettingUserConfigDialog:
                    {
                        var dialog = new UserConfigDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonSave, _clickListener);

                        // This hard cast requires the hosting Context to be a MainActivity and
                        // throws InvalidCastException otherwise. The integration flag is read from
                        // AppStorage and defaults to false when no value is stored.
                        var mainActivity = (MainActivity)Context;
                        var dmsIntegration = mainActivity.AppStorage.GetValue("StorageKeySettingDMSIntegration", false);

                        if (TargetFragment != null && TargetFragment is SettingUserConfigFragment)
                        {
                            var locationList = ((SettingUserConfigFragment)TargetFragment).LocationList;

                            // From the list fragment, a null user is passed along with the
                            // locations. The details fragment below supplies its User instead.
                            dialog.SetData(null, locationList, dmsIntegration);
                        }
                        else if (TargetFragment != null && TargetFragment is SettingUserDetailsFragment)
                        {
                            var locationList = ((SettingUserDetailsFragment)TargetFragment).LocationList;
                            var user = ((SettingUserDetailsFragment)TargetFragment).User;

                            dialog.SetData(user, locationList, dmsIntegration);
                        }
                        return dialog;
                    }

                case SettingSupplierConfigDialog:
                    {
                        var dialog = new SupplierConfigDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonSave, _clickListener);

                        if (TargetFragment != null && TargetFragment is SettingSupplierConfigFragment)
                        {
                            // The config fragment passes a null supplier, and the details fragment
                            // passes its Supplier. Any other target skips SetSupplier entirely.
                            dialog.SetSupplier(null);
                        }
                        else if (TargetFragment != null && TargetFragment is SettingSupplierDetailsFragment)
                        {
                            var supplier = ((SettingSupplierDetailsFragment)TargetFragment).Supplier;
                            dialog.SetSupplier(supplier);
                        }
                        return dialog;
                    }

                case LocationOptionDialog:
                    {
                        var dialog = new LocationDialog(Context, Resource.Style.AlertDialogStyle);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        if (TargetFragment != null && TargetFragment is InsightsFragment)
                        {
                            dialog.Locations = ((InsightsFragment)TargetFragment).Locations;
                        }
                        return dialog;
                    }

                case AppraisalHistoryDialog:
                    {
                        // The history and search dialogs use the FullScreenDialog style instead of
                        // AlertDialogStyle.
                        var dialog = new AppraisalHistoryDialog(Context, Resource.Style.FullScreenDialog);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        if(TargetFragment != null && TargetFragment is BaseFragment)
                        {
                            // LoadData runs only when the target is a BaseFragment. Otherwise the
                            // dialog is shown without AppraisalHistories being loaded.
                            var menuShareBusiness = ((BaseFragment)TargetFragment)?._menuBusiness;
                            dialog.LoadData(AppraisalHistories, menuShareBusiness); 
                        }
                        return dialog;
                    }

                case SearchAppraisalDialog:
                    {
                        var dialog = new SearchAppraisalDialog(Context, Resource.Style.FullScreenDialog);
                        dialog.SetButton((int)DialogButtonType.Positive, StringResources.ButtonOk, _clickListener);
                        if (TargetFragment != null && TargetFragment is BaseFragment)
                        {
                            var menuShareBusiness = ((BaseFragment)TargetFragment)?._menuBusiness;
                            dialog.LoadData(menuShareBusiness);
                        }
                        return dialog;
                    }

                // This catches DefaultDialog and any tag with no case. For example, a fragment
                // with no Arguments gets DialogTag "DefaultDialog" and shows the message
                // "DefaultDialog not implemented".
                default:
                    {
                        var dialog = new DefaultDialog(Context);
                        dialog.SetMessage(DialogTag + " not implemented");
                        return dialog;
                    }
            }

        }

        /// <summary>
        /// The message is applied only when ExtraKeyMessage exists. InitDialogFragment always
        /// writes it, so fragments built another way show no message. The outside-touch setting is
        /// applied every time.
        /// </summary>
        private void SetCommonDialogSettings(AppAlertDialog dialog)
        {
            if (Arguments != null && Arguments.ContainsKey(ExtraKeyMessage))
            {
                var message = Arguments.GetString(ExtraKeyMessage, "");
                dialog.SetMessage(message);
            }
            dialog.SetCanceledOnTouchOutside(CanceledOnTouchOutside);
        }

        /// <summary>
        /// This applies the default Yes/No captions before the shared setup.
        /// </summary>
        private void SetCommonConfirmDialogSettings(AppAlertDialog dialog)
        {
            SetCommonConfirmDialogSettings(dialog,StringResources.ButtonYes, StringResources.ButtonNo);
        }

        /// <summary>
        /// The common settings come first, then both buttons. The positive and negative buttons
        /// share _clickListener, which tells them apart by the button id it receives.
        /// </summary>
        private void SetCommonConfirmDialogSettings(AppAlertDialog dialog, string yesButtonText, string noButtonText)
        {
            SetCommonDialogSettings(dialog);
            dialog.SetButton((int)DialogButtonType.Positive, yesButtonText, _clickListener);
            dialog.SetButton((int)DialogButtonType.Negative, noButtonText, _clickListener);
        }

        /// <summary>
        /// This gives a single positive button with the OK caption.
        /// </summary>
        private void SetCommonAlertDialogSettings(AppAlertDialog dialog)
        {
            SetCommonAlertDialogSettings(dialog, StringResources.ButtonOk);
        }

        private void SetCommonAlertDialogSettings(AppAlertDialog dialog, string okButtonText)
        {
            SetCommonDialogSettings(dialog);
            dialog.SetButton((int)DialogButtonType.Positive, okButtonText, _clickListener);
        }

        /// <summary>
        /// Call this before the dialog is shown, because OnCreateDialog copies the current listener
        /// into the buttons. A later call does not reach buttons that already exist.
        /// </summary>
        public void SetOnButtonClickListener(IDialogInterfaceOnClickListener listener)
        {
            _clickListener = listener;
        }

        /// <summary>
        /// This clears the static guard only when an ErrorDialog is destroyed, which lets
        /// InitDialogFragment create the next error dialog. Destroying any other kind of dialog
        /// leaves the flag unchanged.
        /// </summary>
        public override void OnDestroy()
        {
            if (DialogTag == ErrorDialog)
            {
                _isOpeningErrorDialog = false;
            }
            base.OnDestroy();
        }
        #endregion
    }
}
