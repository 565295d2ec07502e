using System;
using System.Collections.Generic;
using System.Linq;


namespace VehicleAppraisal.Share
{
    public class AppraisalInstance
    {
        /// <summary>
        /// Backing field for ExternalVehicleDescription, whose setter also writes the value into
        /// the current Vehicle.
        /// </summary>
        private string _externalVehicleDescription;
        /// <summary>
        /// Created on first read of Instance; the private constructor means no other instance can
        /// be made from outside the class.
        /// </summary>
        private static AppraisalInstance _instance;

        /// <summary>
        /// Counts toward HasData even when no customer object has been set yet.
        /// </summary>
        public bool HasInputInCustomerPage { get; set; }

        /// <summary>
        /// True when there is no existing appraisal (the null-conditional yields null) or its
        /// AppraisalId is null or empty.
        /// </summary>
        public bool IsNewInApp => string.IsNullOrEmpty(ExistingAppraisal?.AppraisalId);

        /// <summary>
        /// A third-party id of null or -1 both mean the appraisal has not yet been created on the
        /// DMS side.
        /// </summary>
        public bool IsNewInDms => ExistingAppraisal == null || ExistingAppraisal.ThirdPartyAppraisalId == null || ExistingAppraisal.ThirdPartyAppraisalId == -1;

        public bool IsNewInAppAndDms => IsNewInApp && IsNewInDms;

        public bool IsOpenFromPending { get; set; }

        public Appraisal ExistingAppraisal { get; set; }

        public string CreationUserName { get; set; }

        public Customer Organization { get; set; }

        public Customer Customer { get; set; }

        /// <summary>
        /// The first search result flagged IsSelected; null when the list is null, empty or has no
        /// flagged entry, because Find returns the default.
        /// </summary>
        public Customer SelectedCustomer
        {
            get
            {
                if (CustomerSearchResults != null && CustomerSearchResults.Count > 0)
                {
                    return CustomerSearchResults.Find(obj => obj.IsSelected);
                }

                return null;
            }
        }

        public List<Customer> CustomerSearchResults { get; set; }

        public bool IsOrganization { get; set; }

        public CustomerPhone CustomerPhone { get; set; }

        public CustomerAddress CustomerAddress { get; set; }

        public Share.Vehicle Vehicle { get; set; }

        public VehicleWarrantyInformation VehicleWarrantyInformation { get; set; }

        public bool? IsEncumbered { get; set; }

        public string Financier { get; set; }

        public double? OutstandingAmount { get; set; }

        public double? MonthlyRepaymentAmount { get; set; }

        public int? ExteriorBodyStyleId { get; set; }

        public int? InteriorNoOfSeatsId { get; set; }

        public List<AppraisalExteriorCondition> ExteriorConditionList { get; set; }

        public List<AppraisalInteriorCondition> InteriorConditionList { get; set; }

        /// <summary>
        /// Total* values are written only by the Update* methods and Init, and read by the value
        /// formulas further down.
        /// </summary>
        public double TotalExteriorConditionCost { get; private set; }

        public double TotalInteriorConditionCost { get; private set; }

        public List<AppraisalTyreCondition> TyreConditionList { get; set; }

        public int? UpholsteryTypeId { get; set; }

        public int? OverallConditionId { get; set; }

        public int? FloormatConditionId { get; set; }

        public int? ParcelShelfConditionId { get; set; }

        public List<AppraisalInclusion> InclusionList { get; set; }

        public double TotalInclusionCost { get; private set; }

        public List<AppraisalOption> OptionList { get; set; }

        public List<VehicleOptionTypeCategory> SelectedOptionCategoryList { get; set; }

        public double TotalOptionCost { get; private set; }

        public List<AppraisalImage> Images { get; set; }

        public VehicleShadedOutlineStyle VehicleShadedOutlineStyle { get; set; }

        public RedbookSearchModel RedbookSearchModel { get; set; }

        public List<RedBook> RedbookSearchResults { get; set; }

        public RedBookDirectSearchModel RedbookDirectSearchModel { get; set; }

        public List<RedBookVehicle> RedbookDirectSearchResults { get; set; }

        public List<MotorVehicleSearch> MotorSearchResults { get; set; }

        public RedBook RedbookResultItem { get; set; }

        public MotorVehicleSearch MotorVehicleSearchResultItem { get; set; }

        public GlassGuideSearchModel GlassGuideSearchModel { get; set; }

        public List<GlassGuide> GlassGuideSearchResults { get; set; }

        public GlassGuide GlassGuideResultItem { get; set; }

        public VinLinkSearchModel VinLinkSearchModel { get; set; }

        public List<VinLink> VinLinkSearchResults { get; set; }

        public VinLink VinLinkResultItem { get; set; }

        public List<ServiceHistory> ServiceHistoryResults { get; set; }

        public List<AppraisalSupplierOffer> Suppliers { get; set; }

        public List<AppraisalAppraiser> AppraisalAppraisers { get; set; }

        public List<AppraisalValuer> AppraisalValuers { get; set; }

        public RedbookSearchModel AppraisalSearch { get; set; }

        /// <summary>
        /// When 0 or less, GetAppraisalValue returns 0 whatever the other amounts are.
        /// </summary>
        public double BaseValue { get; set; }

        public double AppraisalValue { get; set; }

        public double OtherValue { get; set; }

        public double EstimatedConditioningCost { get; set; }

        public double ActualConditioningCost { get; set; }

        public double MechanicalCost { get; set; }

        public string MechanicalNote { get; set; }

        public double AdjustmentValue { get; set; }

        public double? OfferPrice { get; set; }

        public int? NoOfStar { get; set; }

        public string PdfUri { get; set; }

        public bool IsCarPresent { get; set; }

        public int? WeatherConditionId { get; set; }

        public int? VehicleConditionId { get; set; }

        public bool? IsTestDrive { get; set; }

        public string TestDriveNote { get; set; }

        public string AppraisalNote { get; set; }

        public int? AppraisalStatus { get; set; }

        public int? LocationId { get; set; }

        public byte[] Signature { get; set; }

        public int? ThirdPartyAppraisalId { get; set; }

        public int? ThirdPartyVehicleId { get; set; }

        public int? ThirdPartyCustomerId { get; set; }

        public string Salesperson { get; set; }

        public string SalespersonName { get; set; }

        public string SalespersonPhone { get; set; }

        public string AppraisedByUserName { get; set; }

        public string ValuedByUserName { get; set; }

        public bool IsLocked { get; set; }

        public bool IsCarHistoryReport { get; set; }

        public bool RegoSearchByRedBookEnabled { get; set; }

        public bool RegoSearchByMotorWebEnabled { get; set; }

        /// <summary>
        /// The write-through happens only while a Vehicle is set; a Vehicle assigned later does not
        /// receive an earlier value.
        /// </summary>
        public string ExternalVehicleDescription
        {
            get => _externalVehicleDescription;

            set
            {
                _externalVehicleDescription = value;
                if (Vehicle != null)
                {
                    Vehicle.Description = _externalVehicleDescription;
                }
            }
        }

        public bool EnteringPriceInNewAppraisal { get; set; }

        /// <summary>
        /// Builds the instance on first use and returns the same object on every later call.
        /// </summary>
        public static AppraisalInstance Instance => _instance ?? (_instance = new AppraisalInstance());

        /// <summary>
        /// Assembles the customer graph from the separately edited parts. With an Organization, the
        /// Customer becomes its Contact and the contact's address and phone lists are replaced by
        /// one-item lists of the chosen address and phone. Without one, the Customer itself gets
        /// those lists. The returned object is the same Organization or Customer reference, so
        /// reading this property changes those objects. The result is null when both are null, and
        /// with only an Organization it is returned with its lists untouched.
        /// </summary>
        public Customer AppraisalCustomerObject
        {
            get
            {
                var customer = Organization;
                if (customer != null)
                {
                    if (Customer != null)
                    {
                        customer.Contact = Customer;
                        if (CustomerAddress != null)
                        {
                            customer.Contact.AddressList = new List<CustomerAddress> { CustomerAddress };
                        }

                        if (CustomerPhone != null)
                        {
                            customer.Contact.PhoneList = new List<CustomerPhone> { CustomerPhone };
                        }
                    }
                }
                else
                {
                    customer = Customer;
                    if (customer != null)
                    {
                        if (CustomerAddress != null)
                        {
                            customer.AddressList = new List<CustomerAddress> { CustomerAddress };
                        }

                        if (CustomerPhone != null)
                        {
                            customer.PhoneList = new List<CustomerPhone> { CustomerPhone };
                        }
                    }
                }

                return customer;
            }
        }

        /// <summary>
        /// A status with no value (not yet saved) or a status of 1 counts as open.
        /// </summary>
        public bool IsOpen => !AppraisalStatus.HasValue || AppraisalStatus.Value == 1;

        public bool DisplayCreateCustomerPermissionError { get; set; }

        /// <summary>
        /// Set from outside; GetFirstCustomerFieldError reports the phone field while this is true,
        /// even if a number is present.
        /// </summary>
        public bool InvalidPhoneNumberFormat { get; set; }

        /// <summary>
        /// Private so that Instance is the only way to get an object.
        /// </summary>
        private AppraisalInstance()
        {
        }

        /// <summary>
        /// Resets every field to the blank-appraisal state. The non-null defaults here (body style
        /// 1, seats 2, IsCarPresent true) are the same baselines HasData compares against, so a
        /// freshly reset instance reports no data. Lists are set to empty rather than null, which
        /// the Clear* methods and HasTakenPartIn depend on.
        /// </summary>
        public void Init()
        {
            HasInputInCustomerPage = false;
            ExistingAppraisal = null;
            CreationUserName = null;
            Organization = null;
            Customer = null;
            CustomerSearchResults = new List<Customer>();
            CustomerAddress = null;
            CustomerPhone = null;
            Vehicle = null;
            IsEncumbered = null;
            Financier = null;
            MonthlyRepaymentAmount = null;
            Salesperson = null;
            AppraisedByUserName = null;
            ValuedByUserName = null;
            OutstandingAmount = null;
            // Default ids 1 and 2 are restored here and also used in Init(Appraisal) when the
            // saved appraisal has no value for them.
            ExteriorBodyStyleId = 1;
            ExteriorConditionList = new List<AppraisalExteriorCondition>();
            InteriorNoOfSeatsId = 2;
            InteriorConditionList = new List<AppraisalInteriorCondition>();
            TyreConditionList = new List<AppraisalTyreCondition>();
            UpholsteryTypeId = null;
            OverallConditionId = null;
            FloormatConditionId = null;
            ParcelShelfConditionId = null;
            InclusionList = new List<AppraisalInclusion>();
            OptionList = new List<AppraisalOption>();
            SelectedOptionCategoryList = new List<VehicleOptionTypeCategory>();
            Images = new List<AppraisalImage>();
            RedbookSearchModel = null;
            RedbookSearchResults = new List<RedBook>();
            RedbookDirectSearchModel = null;
            RedbookDirectSearchResults = new List<RedBookVehicle>();
            MotorSearchResults = new List<MotorVehicleSearch>();
            RedbookResultItem = null;
            MotorVehicleSearchResultItem = null;
            GlassGuideSearchModel = null;
            GlassGuideSearchResults = new List<GlassGuide>();
            GlassGuideResultItem = null;
            VinLinkSearchModel = null;
            VinLinkSearchResults = new List<VinLink>();
            VinLinkResultItem = null;
            ServiceHistoryResults = new List<ServiceHistory>();
            Suppliers = new List<AppraisalSupplierOffer>();
            AppraisalAppraisers = new List<AppraisalAppraiser>();
            AppraisalValuers = new List<AppraisalValuer>();
            BaseValue = 0;
            AppraisalValue = 0;
            OtherValue = 0;
            EstimatedConditioningCost = 0;
            ActualConditioningCost = 0;
            MechanicalCost = 0;
            MechanicalNote = null;
            OfferPrice = null;
            NoOfStar = null;
            IsCarPresent = true;
            WeatherConditionId = null;
            VehicleConditionId = null;
            IsTestDrive = null;
            TestDriveNote = null;
            AppraisalNote = null;
            AppraisalStatus = null;
            LocationId = null;
            Signature = null;
            EnteringPriceInNewAppraisal = false;
            IsOpenFromPending = false;
            ThirdPartyAppraisalId = null;
            ThirdPartyVehicleId = null;
            ThirdPartyCustomerId = null;
            // Vehicle is already null at this point, so the setter does not clear the previous
            // vehicle's description.
            ExternalVehicleDescription = null;
            TotalInteriorConditionCost = 0;
            TotalExteriorConditionCost = 0;
            TotalInclusionCost = 0;
            TotalOptionCost = 0;
            // An empty string rather than null.
            PdfUri = string.Empty;
            IsCarHistoryReport = false;
            IsLocked = false;
            AppraisalSearch = null;
        }

        /// <summary>
        /// Starts from a full reset, so fields the appraisal does not carry keep their blank
        /// defaults; a null appraisal leaves a blank state. OwnerCustomer is read without a null
        /// check, so a non-null appraisal has to carry an owner.
        /// </summary>
        public void Init(Appraisal appraisal)
        {
            Init();

            if (appraisal != null)
            {
                ExistingAppraisal = appraisal;
                // The loaded appraisal starts with mail notification switched off.
                ExistingAppraisal.IsMailNotify = false;
                CreationUserName = appraisal.CreationUserName;

                // Initially exist
                ThirdPartyVehicleId = appraisal.ThirdPartyVehicledId;
                ThirdPartyCustomerId = appraisal.ThirdPartyOwnerCustomerId;
                ThirdPartyAppraisalId = appraisal.ThirdPartyAppraisalId;

                // An owner with a Contact is treated as an organisation: the owner becomes
                // Organization, and the customer, address and phone come from the contact.
                // Otherwise the owner is the individual customer.
                if (ExistingAppraisal.OwnerCustomer.Contact != null)
                {
                    Organization = ExistingAppraisal.OwnerCustomer;
                    Customer = ExistingAppraisal.OwnerCustomer.Contact;
                    if (ExistingAppraisal.OwnerCustomer.Contact.AddressList != null && ExistingAppraisal.OwnerCustomer.Contact.AddressList.Count > 0)
                    {
                        CustomerAddress = ExistingAppraisal.OwnerCustomer.Contact.AddressList[0];
                    }

                    if (ExistingAppraisal.OwnerCustomer.Contact.PhoneList != null && ExistingAppraisal.OwnerCustomer.Contact.PhoneList.Count > 0)
                    {
                        // The phone is taken from the Phone property, but only when PhoneList has
                        // entries, so a null or empty list leaves CustomerPhone null.
                        CustomerPhone = ExistingAppraisal.OwnerCustomer.Contact.Phone;
                    }
                }
                else
                {
                    Customer = ExistingAppraisal.OwnerCustomer;
                    if (ExistingAppraisal.OwnerCustomer.AddressList != null && ExistingAppraisal.OwnerCustomer.AddressList.Count > 0)
                    {
                        CustomerAddress = ExistingAppraisal.OwnerCustomer.AddressList[0];
                    }

                    if (ExistingAppraisal.OwnerCustomer.PhoneList != null && ExistingAppraisal.OwnerCustomer.PhoneList.Count > 0)
                    {
                        CustomerPhone = ExistingAppraisal.OwnerCustomer.Phone;
                    }
                }

                // Vehicle must be set before MapPricingsToResultItems, which reads its pricing
                // mappings.
                Vehicle = ExistingAppraisal.Vehicle;

                MapPricingsToResultItems();

                IsEncumbered = ExistingAppraisal.IsEncumbered;
                Financier = ExistingAppraisal.Financier;
                MonthlyRepaymentAmount = ExistingAppraisal.MonthlyRepaymentAmount;
                Salesperson = ExistingAppraisal.Salesperson;
                SalespersonName = ExistingAppraisal.SalespersonName;
                SalespersonPhone = ExistingAppraisal.SalespersonPhone;
                AppraisedByUserName = ExistingAppraisal.AppraisedByUserName;
                ValuedByUserName = ExistingAppraisal.ValuedByUserName;
                OutstandingAmount = ExistingAppraisal.OutstandingAmount;
                LocationId = ExistingAppraisal.LocationId;
                NoOfStar = ExistingAppraisal.NoOfStar;
                // Missing money amounts become 0 and a missing IsCarPresent becomes true, matching
                // the Init defaults. AppraisalValue is recomputed at the end of this method
                // anyway.
                AppraisalValue = ExistingAppraisal.AppraisalPrice ?? 0.0;
                OtherValue = ExistingAppraisal.OtherValue ?? 0;
                OfferPrice = ExistingAppraisal.OfferPrice;
                EstimatedConditioningCost = ExistingAppraisal.EstimatedConditioningCost ?? 0;
                ActualConditioningCost = ExistingAppraisal.ActualConditioningCost ?? 0;
                MechanicalCost = ExistingAppraisal.MechanicalCost ?? 0;
                MechanicalNote = ExistingAppraisal.MechanicalNote;
                IsCarPresent = ExistingAppraisal.IsCarPresent ?? true;
                WeatherConditionId = ExistingAppraisal.WeatherCondition;
                VehicleConditionId = ExistingAppraisal.Condition;
                UpholsteryTypeId = ExistingAppraisal.UpholsteryType;
                OverallConditionId = ExistingAppraisal.OverallCondition;
                FloormatConditionId = ExistingAppraisal.FloormatCondition;
                ParcelShelfConditionId = ExistingAppraisal.ParcelShelfCondition;
                IsTestDrive = ExistingAppraisal.IsTestDrive;
                TestDriveNote = ExistingAppraisal.TestDriveNote;
                AppraisalNote = ExistingAppraisal.AppraisalNote;
                // Non-null lists are taken by reference, so later edits through this instance also
                // change the lists held by ExistingAppraisal.
                ExteriorConditionList = ExistingAppraisal.ExteriorConditions ?? new List<AppraisalExteriorCondition>();
                InteriorConditionList = ExistingAppraisal.InteriorConditions ?? new List<AppraisalInteriorCondition>();
                InclusionList = ExistingAppraisal.Inclusions ?? new List<AppraisalInclusion>();
                OptionList = ExistingAppraisal.Options ?? new List<AppraisalOption>();
                Images = ExistingAppraisal.Images ?? new List<AppraisalImage>();
                TyreConditionList = ExistingAppraisal.TyreConditions ?? new List<AppraisalTyreCondition>();
                Suppliers = ExistingAppraisal.Suppliers ?? new List<AppraisalSupplierOffer>();
                AppraisalAppraisers = ExistingAppraisal.AppraisalAppraisers ?? new List<AppraisalAppraiser>();
                AppraisalValuers = ExistingAppraisal.AppraisalValuers ?? new List<AppraisalValuer>();
                Signature = ExistingAppraisal.SignatureImage;
                AppraisalStatus = ExistingAppraisal.InsightStatus;
                IsLocked = ExistingAppraisal.IsLocked;
                BaseValue = ExistingAppraisal.BaseValue ?? 0;

                // Body style and seat count keep the Init defaults of 1 and 2 unless the saved
                // appraisal has a value.
                if (ExistingAppraisal.ExteriorBodyStyleId.HasValue)
                {
                    ExteriorBodyStyleId = ExistingAppraisal.ExteriorBodyStyleId;
                }

                if (ExistingAppraisal.InteriorNoOfSeatId.HasValue)
                {
                    InteriorNoOfSeatsId = ExistingAppraisal.InteriorNoOfSeatId;
                }

                // Each condition's type-specific image list is copied into the common
                // ConditionImages property.
                if (ExteriorConditionList != null && ExteriorConditionList.Count > 0)
                {
                    foreach (var condition in ExteriorConditionList)
                    {
                        condition.ConditionImages = condition.ExteriorConditionImages;
                    }
                }

                if (InteriorConditionList != null && InteriorConditionList.Count > 0)
                {
                    foreach (var condition in InteriorConditionList)
                    {
                        condition.ConditionImages = condition.InteriorConditionImages;
                    }
                }

                // Totals are recomputed before CalculateAppraisalValue because it reads them.
                // SelectedOptionCategoryList was emptied by Init, so the option total comes from
                // OptionList; no argument is passed, so the inclusion total comes from
                // InclusionList.
                UpdateTotalOptionCost();
                UpdateTotalInclusionCost();
                UpdateTotalInteriorConditionCost();
                UpdateTotalExteriorConditionCost();
                // Replaces the loaded AppraisalPrice with the computed value. For example, base
                // 10000, mechanical 500, inclusions 300, options 200, exterior 400, interior 100,
                // other 50 gives adjustment 50 and value 9550. A BaseValue of 0 gives 0.
                CalculateAppraisalValue();
            }
        }

        /// <summary>
        /// Turns the vehicle's stored pricing mappings into the Redbook and Glass Guide result
        /// items. Mappings from other sources are ignored, and when one source appears more than
        /// once the last mapping wins.
        /// </summary>
        private void MapPricingsToResultItems()
        {
            if (Vehicle?.VehicleModelPricingMappings == null)
            {
                return;
            }

            foreach (var pricingMapping in Vehicle.VehicleModelPricingMappings)
            {
                switch (pricingMapping.VehiclePricingGuideSourceId)
                {
                    case Enumerations.VehiclePricingGuideSource.Redbook:
                        RedbookResultItem = RedBook.FromPricingMapping(pricingMapping);
                        break;
                    case Enumerations.VehiclePricingGuideSource.GlassGuide:
                        GlassGuideResultItem = GlassGuide.FromPricingMapping(pricingMapping);
                        break;
                }
            }
        }

        /// <summary>
        /// Reverse of MapPricingsToResultItems: writes the chosen result items back as pricing
        /// mappings on the vehicle. It creates the mapping list if needed and does nothing without
        /// a vehicle or without any result item. Redbook stores average/good wholesale as
        /// below/above price; Glass Guide stores below/above average price.
        /// </summary>
        public void MapResultItemsToPricings()
        {
            if (Vehicle == null || (RedbookResultItem == null && GlassGuideResultItem == null))
            {
                return;
            }

            if (Vehicle.VehicleModelPricingMappings == null)
            {
                Vehicle.VehicleModelPricingMappings = new List<DomainModel.Vehicle.VehicleModelPricingMapping>();
            }

            if (RedbookResultItem != null)
            {
                AddOrUpdatePricing(
                    Enumerations.VehiclePricingGuideSource.Redbook,
                    RedbookResultItem.Id, Convert.ToDecimal(RedbookResultItem.AvgWholesalePrice),
                    Convert.ToDecimal(RedbookResultItem.GoodWholesalePrice));
            }

            if (GlassGuideResultItem != null)
            {
                AddOrUpdatePricing(
                    Enumerations.VehiclePricingGuideSource.GlassGuide,
                    GlassGuideResultItem.Id,
                    Convert.ToDecimal(GlassGuideResultItem.BelowAvgPrice),
                    Convert.ToDecimal(GlassGuideResultItem.AboveAvgPrice));
            }
        }

        /// <summary>
        /// Builds a fresh mapping for one guide source and either appends it or replaces the
        /// existing one for that source. SingleOrDefault throws if the list already holds more than
        /// one mapping of that source. A replacement keeps the old mapping's Id, and because it is
        /// removed and re-added it moves to the end of the list.
        /// </summary>
        private void AddOrUpdatePricing(Enumerations.VehiclePricingGuideSource pricingGuideSource, int pricingGuideKey, decimal belowPrice, decimal abovePrice)
        {
            var newPricing = new DomainModel.Vehicle.VehicleModelPricingMapping
            {
                VehicleId = Vehicle.VehicleId,
                BelowPrice = belowPrice,
                AbovePrice = abovePrice,
                ModelPricingGuideKey = pricingGuideKey,
                VehiclePricingGuideSourceId = pricingGuideSource
            };

            var oldPricing = Vehicle.VehicleModelPricingMappings.SingleOrDefault(pricing => pricing.VehiclePricingGuideSourceId == pricingGuideSource);
            if (oldPricing == null)
            {
                Vehicle.VehicleModelPricingMappings.Add(newPricing);
            }
            else
            {
                newPricing.Id = oldPricing.Id;
                Vehicle.VehicleModelPricingMappings.Remove(oldPricing);
                Vehicle.VehicleModelPricingMappings.Add(newPricing);
            }
        }

        /// <summary>
        /// A full reset followed by UpdateCustomer, so a null customer gives a blank appraisal.
        /// </summary>
        public void Init(Customer customer)
        {
            Init();
            UpdateCustomer(customer);
        }

        /// <summary>
        /// A null customer is ignored. Otherwise the previous organisation, CustomerAddress and
        /// CustomerPhone are cleared, so only the new customer's own are kept.
        /// </summary>
        public void UpdateCustomer(Customer customer)
        {
            if (customer != null)
            {
                Organization = null;
                CustomerAddress = null;
                CustomerPhone = null;
                // A customer with a Contact is an organisation: it becomes Organization, its
                // contact becomes Customer, and the address and phone come from the contact.
                // Customer is reassigned in both branches, so the previous one never survives.
                if (customer.Contact != null)
                {
                    Organization = customer;
                    Customer = customer.Contact;
                    if (Customer.AddressList != null && Customer.AddressList.Count > 0)
                    {
                        CustomerAddress = Customer.AddressList[0];
                    }

                    if (Customer.PhoneList != null && Customer.PhoneList.Count > 0)
                    {
                        CustomerPhone = Customer.Phone;
                    }
                }
                else
                {
                    Customer = customer;
                    if (Customer.AddressList != null && Customer.AddressList.Count > 0)
                    {
                        CustomerAddress = Customer.AddressList[0];
                    }

                    if (Customer.PhoneList != null && Customer.PhoneList.Count > 0)
                    {
                        CustomerPhone = Customer.Phone;
                    }
                }
            }
        }

        /// <summary>
        /// Discarding is the same as a full reset; there is no separate undo state.
        /// </summary>
        public void Discard()
        {
            Init();
        }

        /// <summary>
        /// Reports whether anything differs from the Init baseline. Body style other than 1, seats
        /// other than 2 and IsCarPresent not true all count as input. OtherValue, PdfUri,
        /// CreationUserName, SalespersonName and the search results are not checked, so setting
        /// only those still reports no data.
        /// </summary>
        public bool HasData() => HasInputInCustomerPage || Organization != null || Customer != null || CustomerAddress != null ||
                                 CustomerPhone != null || Vehicle != null || IsEncumbered != null || !string.IsNullOrEmpty(Financier) ||
                                 OutstandingAmount != null || MonthlyRepaymentAmount != null || !string.IsNullOrEmpty(Salesperson) ||
                                 !string.IsNullOrEmpty(AppraisedByUserName) || (ExteriorBodyStyleId != 1 || ExteriorConditionList?.Count > 0) ||
                                 (InteriorNoOfSeatsId != 2 || InteriorConditionList?.Count > 0) || TyreConditionList?.Count > 0 || UpholsteryTypeId != null ||
                                 OverallConditionId != null || FloormatConditionId != null || ParcelShelfConditionId != null || InclusionList?.Count > 0 ||
                                 OptionList?.Count > 0 || SelectedOptionCategoryList?.Count > 0 || Images?.Count > 0 || Suppliers?.Count > 0 || AppraisalAppraisers?.Count > 0 ||
                                 AppraisalValuers?.Count > 0 || BaseValue > 0 || AppraisalValue > 0 || EstimatedConditioningCost > 0 || ActualConditioningCost > 0 ||
                                 MechanicalCost > 0 || !string.IsNullOrEmpty(MechanicalNote) || OfferPrice > 0 || NoOfStar != null || IsCarPresent != true || WeatherConditionId != null ||
                                 VehicleConditionId != null || IsTestDrive != null || !string.IsNullOrEmpty(TestDriveNote) || !string.IsNullOrEmpty(AppraisalNote) ||
                                 AppraisalStatus != null || LocationId != null || Signature != null || !string.IsNullOrEmpty(ValuedByUserName);

        /// <summary>
        /// Sums ConditionValue over conditions whose Status is 1; for example 200 at status 1 and
        /// 150 at status 0 give 200. The total is reset to 0 first, so a null or empty list yields
        /// 0.
        /// </summary>
        public double UpdateTotalExteriorConditionCost()
        {
            TotalExteriorConditionCost = 0;
            if (ExteriorConditionList?.Count > 0)
            {
                TotalExteriorConditionCost += ExteriorConditionList.Sum(condition => condition.Status == 1 ? condition.ConditionValue : 0);
            }

            return TotalExteriorConditionCost;
        }

        public double UpdateTotalInteriorConditionCost()
        {
            TotalInteriorConditionCost = 0;
            if (InteriorConditionList?.Count > 0)
            {
                TotalInteriorConditionCost = InteriorConditionList.Sum(condition => condition.Status == 1 ? condition.ConditionValue : 0);
            }

            return TotalInteriorConditionCost;
        }

        /// <summary>
        /// A non-empty vehicleInclusionList takes precedence: its items with Status 1 and a Price
        /// are summed and InclusionList is ignored. A null or empty argument falls back to
        /// InclusionList, where Status and InclusionValue must both have values. Items without a
        /// price add 0.
        /// </summary>
        public double UpdateTotalInclusionCost(List<VehicleInclusion> vehicleInclusionList = null)
        {
            TotalInclusionCost = 0;
            if (vehicleInclusionList != null && vehicleInclusionList.Count > 0)
            {
                foreach (var inclusion in vehicleInclusionList)
                {
                    TotalInclusionCost += inclusion.Status == 1 && inclusion.Price.HasValue ? inclusion.Price.Value : 0;
                }
            }
            else if (InclusionList != null && InclusionList.Count > 0)
            {
                foreach (var inclusion in InclusionList)
                {
                    TotalInclusionCost += inclusion.Status.HasValue && inclusion.Status.Value == 1 && inclusion.InclusionValue.HasValue ? inclusion.InclusionValue.Value : 0;
                }
            }

            return TotalInclusionCost;
        }

        /// <summary>
        /// A non-empty SelectedOptionCategoryList takes precedence: only categories marked
        /// IsSelected count, and within them only options with StatusId 1, IsIncluded and a Price.
        /// Otherwise OptionList is summed over options with Status 1 and an OptionValue.
        /// </summary>
        public double UpdateTotalOptionCost()
        {
            TotalOptionCost = 0;
            if (SelectedOptionCategoryList != null && SelectedOptionCategoryList.Count > 0)
            {
                foreach (var category in SelectedOptionCategoryList)
                {
                    if (category.IsSelected && category.OptionTypeList != null && category.OptionTypeList.Count > 0)
                    {
                        foreach (var option in category.OptionTypeList)
                        {
                            TotalOptionCost += option.StatusId == 1 && option.IsIncluded && option.Price.HasValue ? option.Price.Value : 0;
                        }
                    }
                }
            }
            else if (OptionList != null && OptionList.Count > 0)
            {
                foreach (var option in OptionList)
                {
                    TotalOptionCost += option.Status.HasValue && option.Status.Value == 1 && option.OptionValue.HasValue ? option.OptionValue.Value : 0;
                }
            }

            return TotalOptionCost;
        }

        /// <summary>
        /// Net price adjustments minus mechanical cost; for example inclusions 300, options 200,
        /// exterior 400, interior 100, mechanical 500 give 0 - 500 = -500.
        /// </summary>
        public double GetTotalCost()
        {
            return GetTotalPrices() - MechanicalCost;
        }

        /// <summary>
        /// Base value less mechanical cost plus the adjustment (which includes OtherValue). It is 0
        /// whenever BaseValue is not positive, so the result is never derived from a missing base.
        /// </summary>
        public double GetAppraisalValue()
        {
            return BaseValue > 0 ? BaseValue - MechanicalCost + GetAdjustmentValue() : 0;
        }

        /// <summary>
        /// Stores the computed value in AppraisalValue and returns it.
        /// </summary>
        public double CalculateAppraisalValue()
        {
            return AppraisalValue = GetAppraisalValue();
        }

        /// <summary>
        /// Mechanical plus both condition totals, less OtherValue; for example 500 + 400 + 100 - 50
        /// = 950.
        /// </summary>
        public double GetEstimatedReconditionCost()
        {
            return MechanicalCost + TotalExteriorConditionCost + TotalInteriorConditionCost - OtherValue;
        }

        public double CalculateEstimatedReconditionCost()
        {
            return EstimatedConditioningCost = GetEstimatedReconditionCost();
        }
        
        /// <summary>
        /// Inclusions and options add value, condition costs subtract it, and OtherValue is added.
        /// GetTotalPrices is the same formula without OtherValue.
        /// </summary>
        public double GetAdjustmentValue()
        {
            return TotalInclusionCost + TotalOptionCost - TotalExteriorConditionCost - TotalInteriorConditionCost + OtherValue;
        }

        public double CalculateAdjustmentValue()
        {
            return AdjustmentValue = GetAdjustmentValue();
        }

        /// <summary>
        /// To use for total prices columns
        /// </summary>
        /// <returns></returns>
        public double GetTotalPrices()
        {
            return TotalInclusionCost + TotalOptionCost - TotalExteriorConditionCost - TotalInteriorConditionCost;
        }

        /// <summary>
        /// The results list is cleared in place rather than replaced, so any holder of the list
        /// sees it empty. It relies on Init having set it to a non-null list.
        /// </summary>
        public void ClearRedbookSearch()
        {
            RedbookSearchModel = null;
            RedbookSearchResults.Clear();
        }

        public void ClearGlassGuideSearch()
        {
            GlassGuideSearchModel = null;
            GlassGuideSearchResults.Clear();
        }

        /// <summary>
        /// Looks up the option inside the selected category with the given id; returns null when
        /// the category list is empty, the category is absent, or it has no options.
        /// </summary>
        public VehicleOptionType GetOption(int categoryId, int optionId)
        {
            var categoryList = SelectedOptionCategoryList;

            if (categoryList != null && categoryList.Count > 0)
            {
                var category = categoryList.Find(obj => obj.Id == categoryId);

                if (category?.OptionTypeList != null && category.OptionTypeList.Count > 0)
                {
                    return category.OptionTypeList.Find(obj => obj.Id == optionId);
                }
            }

            return null;
        }

        /// <summary>
        /// True when the selected list holds a category with the same Id that has an option which
        /// is included, priced, or described. Returns false when the selected list is null or
        /// empty.
        /// </summary>
        public bool HasOptionSelected(VehicleOptionTypeCategory optionCategory)
        {
            if (SelectedOptionCategoryList == null || SelectedOptionCategoryList.Count == 0)
            {
                return false;
            }

            return SelectedOptionCategoryList
                    .Any(c => c.Id == optionCategory.Id
                              && c.OptionTypeList
                                   .Any(o => o.IsIncluded || o.Price.HasValue || !string.IsNullOrEmpty(o.OptionDescription)));
        }

        /// <summary>
        /// Chooses in order: a non-empty external description; an empty string without a vehicle;
        /// the vehicle's own Description only when it is non-empty and the vehicle has pricing
        /// mappings; otherwise Family, Engine and Transmission joined by spaces. The result is
        /// trimmed at both ends.
        /// </summary>
        public string GetVehicleDescription()
        {
            return (!string.IsNullOrEmpty(ExternalVehicleDescription) 
                ? ExternalVehicleDescription 
                : Vehicle == null 
                    ? string.Empty
                    : !string.IsNullOrEmpty(Vehicle.Description) 
                       && Vehicle.VehicleModelPricingMappings?.Count > 0 
                        ? Vehicle.Description
                        : string.Join(" ", Vehicle.Family, Vehicle.Engine, Vehicle.Transmission))?.Trim();
        }

        /// <summary>
        /// Totals are brought up to date first, because the three value calculations that follow
        /// all read them.
        /// </summary>
        public void CalculateVehicleValue()
        {
            UpdateAllCosts();
            CalculateAppraisalValue();
            CalculateAdjustmentValue();
            CalculateEstimatedReconditionCost();
        }

        /// <summary>
        /// Recalculates only totals that are 0 or less, so a total that is already positive is kept
        /// as it is even if its list has changed since. It works through the shared Instance.
        /// </summary>
        private void UpdateAllCosts()
        {
            if (Instance.TotalExteriorConditionCost <= 0)
            {
                Instance.UpdateTotalExteriorConditionCost();
            }

            if (Instance.TotalInteriorConditionCost <= 0)
            {
                Instance.UpdateTotalInteriorConditionCost();
            }

            if (Instance.TotalInclusionCost <= 0)
            {
                Instance.UpdateTotalInclusionCost();
            }

            if (Instance.TotalOptionCost <= 0)
            {
                Instance.UpdateTotalOptionCost();
            }
        }

        /// <summary>
        /// Adopts a newly created organisation and its contact, marking both with IsAdded. The
        /// contact is dereferenced, so it must be set. Phone and address are taken from the
        /// organisation record, not the contact, and are null when its lists are empty.
        /// </summary>
        public void SetOrganizationAfterCreating(Customer organization)
        {
            Organization = organization;
            Organization.IsAdded = true;

            Organization.Contact = organization.Contact;
            Customer = organization.Contact;
            Customer.IsAdded = true;

            CustomerPhone = organization.PhoneList?.Count > 0 ? organization.Phone : null;
            CustomerAddress = organization.AddressList?.Count > 0 ? organization.AddressList[0] : null;
        }

        /// <summary>
        /// Attaches the newly created person to the current organisation, if any, as its contact,
        /// and takes phone and address from the person's own lists.
        /// </summary>
        public void SetCustomerAfterCreating(Customer customer)
        {
            if (Organization != null)
            {
                Organization.Contact = customer;
            }

            Customer = customer;
            Customer.IsAdded = true;

            CustomerPhone = customer.PhoneList?.Count > 0 ? customer.Phone : null;
            CustomerAddress = customer.AddressList?.Count > 0 ? customer.AddressList[0] : null;
        }

        /// <summary>
        /// After an update, a record without a Contact is handled as an individual and one with a
        /// Contact as an organisation. Only the updated record gets IsUpdated.
        /// </summary>
        public void SetCustomerAfterUpdating(Customer customer)
        {
            if (customer.Contact == null) // Individual
            {
                // Contact may be null here and got wrong setting when initially selected from search contact
                // In that case, need to assign search contact as the contact
                if (Organization != null)
                {
                    Organization.Contact = customer;
                }

                Customer = customer;
                Customer.IsUpdated = true;

                CustomerPhone = customer.PhoneList?.Count > 0 ? customer.Phone : null;
                CustomerAddress = customer.AddressList?.Count > 0 ? customer.AddressList[0] : null;
            }
            else // Organization
            {
                Organization = customer;
                Organization.Contact = customer.Contact;
                Organization.IsUpdated = true;

                Customer = customer.Contact;

                // In the organisation case, phone and address come from the organisation record,
                // while Customer is its contact.
                CustomerPhone = customer.PhoneList?.Count > 0 ? customer.Phone : null;
                CustomerAddress = customer.AddressList?.Count > 0 ? customer.AddressList[0] : null;
            }
        }
        
        /// <summary>
        /// Clears IsUpdated on the organisation, customer and vehicle; IsAdded flags are left as
        /// they are.
        /// </summary>
        public void PrepareSaving()
        {
            if (Organization != null)
            {
                Organization.IsUpdated = false;
            }

            if (Customer != null)
            {
                Customer.IsUpdated = false;
            }

            if (Vehicle != null)
            {
                Vehicle.IsUpdated = false;
            }
        }

        /// <summary>
        /// A locked appraisal always returns false. A new one always returns true. Otherwise the
        /// user must be the creator, salesperson, appraiser or valuer. The appraiser and valuer
        /// lists are searched only when the matching user-name field is null.
        /// </summary>
        public bool HasTakenPartIn(string username)
        {
            return !IsLocked && (IsNewInApp || CreationUserName == username || Salesperson == username || AppraisedByUserName == username ||
                   (AppraisedByUserName == null && AppraisalAppraisers.Any(appraiser => appraiser.AppraiserName == username)) || ValuedByUserName == username ||
                   (ValuedByUserName == null && AppraisalValuers.Any(valuer => valuer.ValuerUserName == username)));
        }

        /// <summary>
        /// Requires given name, surname and phone number; InvalidPhoneNumberFormat is not part of
        /// this check. Customer must be non-null.
        /// </summary>
        public bool IsCustomerValidated()
        {
            return !string.IsNullOrEmpty(Customer.GivenName) && !string.IsNullOrEmpty(Customer.Surname) &&
                   !string.IsNullOrEmpty(Customer.PhoneNumber);
        }

        /// <summary>
        /// Reports the first problem in the order first name, last name, phone (missing or flagged
        /// invalid format); None when Customer is null or nothing is wrong.
        /// </summary>
        public Enumerations.ValidationFields GetFirstCustomerFieldError()
        {
            if (Customer != null)
            {
                if (string.IsNullOrEmpty(Customer.GivenName))
                {
                    return Enumerations.ValidationFields.FirstName;
                }

                if (string.IsNullOrEmpty(Customer.Surname))
                {
                    return Enumerations.ValidationFields.LastName;
                }

                if (string.IsNullOrEmpty(Customer.PhoneNumber) || InvalidPhoneNumberFormat)
                {
                    return Enumerations.ValidationFields.PhoneNumber;
                }
            }

            return Enumerations.ValidationFields.None;
        }

        /// <summary>
        /// Requires rego, a positive make, type and body style, a description and an odometer
        /// reading. Vehicle must be non-null.
        /// </summary>
        public bool IsVehicleValidated()
        {
            return !string.IsNullOrEmpty(Vehicle.RegistrationNumber) && !(Vehicle.Make <= 0) && !(Vehicle.VehicleType <= 0) &&
                   !(Vehicle.BodyStyle <= 0) && !string.IsNullOrEmpty(Vehicle.Description) && Vehicle.OdometerReading != null;
        }

        /// <summary>
        /// Checks in the order rego, make, odometer, description, vehicle type, body style and
        /// returns the first failure; None when Vehicle is null or all pass.
        /// </summary>
        public Enumerations.ValidationFields GetFirstVehicleFieldError()
        {
            if (Vehicle != null)
            {
                if (string.IsNullOrEmpty(Vehicle.RegistrationNumber))
                {
                    return Enumerations.ValidationFields.Rego;
                }

                if (Vehicle.Make <= 0)
                {
                    return Enumerations.ValidationFields.Make;
                }

                if (Vehicle.OdometerReading == null)
                {
                    return Enumerations.ValidationFields.Odometer;
                }

                if (string.IsNullOrEmpty(Vehicle.Description))
                {
                    return Enumerations.ValidationFields.Description;
                }

                if (Vehicle.VehicleType <= 0)
                {
                    return Enumerations.ValidationFields.VehicleType;
                }

                if (Vehicle.BodyStyle <= 0)
                {
                    return Enumerations.ValidationFields.BodyStyle;
                }
            }

            return Enumerations.ValidationFields.None;
        }
    }
}
