/*
 * Models a customer bound from JSON and stored through SQLite, with phone and address lists and an
 * optional Contact that is itself a Customer. The derived PhoneNumber, Phone and Address
 * properties read from Contact whenever it is set, and from the customer's own lists otherwise;
 * JSON and the SQLite mapping both skip them. Five subclasses each add only a drop-down title
 * built from the ID, the names and the first address. CustomerAddress formats itself as one
 * comma-joined line and can fill in its country name from a supplied country list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

using SQLite;

namespace VehicleAppraisal.Share
{
    public class Customer
    {
        //Customer Proposed Private Property
        [JsonProperty("Id")]
        public int? CustomerId { get; set; }
        
        [JsonProperty("ThirdPartyCustomerId")]
        public int? ThirdPartyCustomerId { get; set; }

        [JsonProperty("CustomerName")]
        public string CustomerName { get; set; }

        [JsonProperty("FirstName")]
        public string GivenName { get; set; }

        [JsonProperty("Surname")]
        public string Surname { get; set; }

        [JsonProperty("EmailAddress")]
        public string Email { get; set; }

        [JsonProperty("StatusId")]
        public int? Status { get; set; }

        [JsonProperty("CustomerPhones")]
        public List<CustomerPhone> PhoneList { get; set; }

        [JsonProperty("CustomerAddresses")]
        public List<CustomerAddress> AddressList { get; set; }

        [JsonProperty("Contact")]
        public Customer Contact { get; set; }

        /// <summary>
        /// When Contact is set, its PhoneList is used even if it is null or empty, and this
        /// customer's own PhoneList is not used as a fallback.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public string PhoneNumber                   
        {
            get 
            {
                if(this.Contact == null)
                {
                    return GetPrimaryPhoneNumber(this.PhoneList);
                }

                return GetPrimaryPhoneNumber(this.Contact.PhoneList);
            }
        }

        /// <summary>
        /// Picks by priority: the first mobile entry, else the first home entry, else the first
        /// entry with no type; entries of any other type are never chosen. The chosen entry's
        /// number is returned as stored, even if empty. A mobile entry with an empty number
        /// therefore wins over a home entry here, while GetPrimaryPhone moves on to the home entry.
        /// A null or empty list gives an empty string.
        /// </summary>
        private string GetPrimaryPhoneNumber(List<CustomerPhone> customerPhones)
        {
            if (customerPhones?.Count > 0)
            {
                var mobilePhone = customerPhones.Find(phone => phone.PhoneType.HasValue && phone.PhoneType.Value == CustomerPhone.MobilePhone);
                if (mobilePhone != null)
                {
                    return mobilePhone.PhoneNumber;
                }

                var homePhone = customerPhones.Find(phone => phone.PhoneType.HasValue && phone.PhoneType.Value == CustomerPhone.HomePhone);
                if (homePhone != null)
                {
                    return homePhone.PhoneNumber;
                }

                var firstPhone = customerPhones.Find(phone => !phone.PhoneType.HasValue);
                if (firstPhone != null)
                {
                    return firstPhone.PhoneNumber;
                }
            }
            return string.Empty;
        }

        [JsonIgnore]
        [Ignore]
        public CustomerPhone Phone
        {
            get 
            {
                if (this.Contact == null)
                {
                    return GetPrimaryPhone(this.PhoneList);
                }

                return GetPrimaryPhone(this.Contact.PhoneList);
            }
        }

        /// <summary>
        /// Same priority as GetPrimaryPhoneNumber, but it returns the phone object and moves to the
        /// next priority whenever the found entry's number is null or empty. For example, an empty
        /// mobile entry plus a home entry with a number returns the home entry. Returns null when
        /// nothing qualifies or the list is null or empty.
        /// </summary>
        private CustomerPhone GetPrimaryPhone(List<CustomerPhone> customerPhones)
        {
            if (customerPhones?.Count > 0)
            {
                var mobilePhone = customerPhones.Find(phone => phone.PhoneType.HasValue && phone.PhoneType.Value == CustomerPhone.MobilePhone);
                if (!string.IsNullOrEmpty(mobilePhone?.PhoneNumber))
                {
                    return mobilePhone;
                }

                var homePhone = customerPhones.Find(phone => phone.PhoneType.HasValue && phone.PhoneType.Value == CustomerPhone.HomePhone);
                if (!string.IsNullOrEmpty(homePhone?.PhoneNumber))
                {
                    return homePhone;
                }

                var firstPhone = customerPhones.Find(phone => !phone.PhoneType.HasValue);
                if (!string.IsNullOrEmpty(firstPhone?.PhoneNumber))
                {
                    return firstPhone;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses only the first address of the chosen list. If Contact is set but has no addresses,
        /// the result is empty and this customer's own AddressList is not checked. No country list
        /// is passed, so a country shows only if an earlier call already filled CountryName.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public string Address 
        { 
            get 
            {
                if (this.Contact != null)
                {
                    if (this.Contact.AddressList !=null && this.Contact.AddressList.Count > 0)
                    {
                        return this.Contact.AddressList[0].GetAddressString();
                    }
                }
                else if(this.AddressList != null && this.AddressList.Count > 0)
                {
                    return this.AddressList[0].GetAddressString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// UI and edit-tracking flags, kept out of both JSON and the SQLite table.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public bool IsSelected { get; set; }

        [JsonIgnore]
        [Ignore]
        public bool IsUpdated { get; set; }

        [JsonIgnore]
        [Ignore]
        public bool IsAdded { get; set; }
    }

    /// <summary>
    /// The title is the ID and CustomerName, followed by the formatted first address if that
    /// address is not null. A null CustomerId formats as empty, giving a title that starts with " -
    /// ".
    /// </summary>
    public class CustomerNameDropDownItem : Customer,IDropDownItem
    {
        public string GetDropDownTitle() 
        {
            var title = string.Format("{0} - {1}", this.CustomerId, this.CustomerName);
            if(this.AddressList != null && this.AddressList.Count>0 && this.AddressList[0] != null)
            {
                title += string.Format(" - {0}", this.AddressList[0].GetAddressString());
            }
            return title;
        }
    }

    /// <summary>
    /// Same layout, but with given name and surname in place of CustomerName; SurNameDropDownItem
    /// builds an identical title.
    /// </summary>
    public class GivenNameDropDownItem : Customer, IDropDownItem
    {
        public string GetDropDownTitle()
        {
            var title = string.Format("{0} - {1} {2}", this.CustomerId, this.GivenName, this.Surname);
            if (this.AddressList != null && this.AddressList.Count > 0 && this.AddressList[0] != null)
            {
                title += string.Format(" - {0}", this.AddressList[0].GetAddressString());
            }
            return title;
        }
    }

    public class SurNameDropDownItem : Customer, IDropDownItem
    {
        public string GetDropDownTitle()
        {
            var title = string.Format("{0} - {1} {2}", this.CustomerId, this.GivenName, this.Surname);
            if (this.AddressList != null && this.AddressList.Count > 0 && this.AddressList[0] != null)
            {
                title += string.Format(" - {0}", this.AddressList[0].GetAddressString());
            }
            return title;
        }
    }

    /// <summary>
    /// Omits the ID prefix when CustomerId is null or not positive. CustomerId 7 with names A and B
    /// and no address gives "7 - A B", while CustomerId 0 gives "A B". EmailAddressDropDownItem
    /// formats its title the same way.
    /// </summary>
    public class PhoneNumberDropDownItem : Customer, IDropDownItem
    {
        public string GetDropDownTitle()
        {
            var title = (this.CustomerId.HasValue && this.CustomerId.Value > 0 ? string.Format("{0} - ", this.CustomerId) : "") ;
            title += string.Format("{0} {1}", this.GivenName, this.Surname);
            if (this.AddressList != null && this.AddressList.Count > 0 && this.AddressList[0] != null)
            {
                title += string.Format(" - {0}", this.AddressList[0].GetAddressString());
            }
            return title;
        }
    }

    public class EmailAddressDropDownItem: Customer, IDropDownItem 
    {
        public string GetDropDownTitle()
        {
            var title = (this.CustomerId.HasValue && this.CustomerId.Value > 0 ? string.Format("{0} - ", this.CustomerId) : "");
            title += string.Format("{0} {1}", this.GivenName, this.Surname);
            if (this.AddressList != null && this.AddressList.Count > 0 && this.AddressList[0] != null)
            {
                title += string.Format(" - {0}", this.AddressList[0].GetAddressString());
            }
            return title;
        }
    }

    /// <summary>
    /// Postal address fields bound from JSON. CountryName is excluded from JSON and is filled only
    /// by GetAddressString.
    /// </summary>
    public class CustomerAddress
    {
        //Customer Proposed Private Property
        [JsonProperty("CustomerId")]
        public int? CustomerId { get; set; }

        [JsonProperty("AddressTypeId")]
        public int? AddressType { get; set; }

        [JsonProperty("CountryId")]
        public int? CountryId { get; set; }

        [JsonIgnore]
        public string CountryName { get; set; }

        [JsonProperty("StreetNumber")]
        public string StreetNumber { get; set; }

        [JsonProperty("StreetLine1")]
        public string StreetLine1 { get; set; }

        [JsonProperty("StreetLine2")]
        public string StreetLine2 { get; set; }

        [JsonProperty("Suburb")]
        public string Suburb { get; set; }

        [JsonProperty("State")]
        public string State { get; set; }

        [JsonProperty("Postcode")]
        public string Postcode { get; set; }

        /// <summary>
        /// When a country list is given and contains CountryId, this overwrites CountryName, which
        /// then stays set for later calls made without a list. A "." in any field counts as blank.
        /// The street number and first street line are joined with a space and trimmed, then all
        /// parts are joined with ", " and empty ones skipped. For example, StreetNumber ".",
        /// StreetLine1 "A", Suburb "B" and Postcode "C" give "A, B, C".
        /// </summary>
        public string GetAddressString(List<Share.Country> countryList = null)
        {
            //Get Country Name
            if(this.CountryId.HasValue &&  countryList?.Count > 0)
            {
                var countryIndex = countryList.FindIndex(country => country.CountryId == this.CountryId);
                if (countryIndex >= 0)
                {
                    this.CountryName = countryList[countryIndex].Description;
                }
            }

            var strNumber = StreetNumber != null && StreetNumber.Equals(".") ? string.Empty : StreetNumber;
            var strName = StreetLine1 != null && StreetLine1.Equals(".") ? string.Empty : StreetLine1;
            var streetAddress = (strNumber + " " + strName)?.Trim();

            var addressComponents = new[] { streetAddress, StreetLine2, Suburb, State, Postcode, CountryName };
            var nonEmptyComponents = addressComponents.Where(component => !string.IsNullOrEmpty(component) && !component.Equals("."));
            return string.Join(", ", nonEmptyComponents);
        }
    }

    public class CustomerPhone
    {
        /// <summary>
        /// PhoneType codes that give mobile and then home entries priority when Customer picks a
        /// primary phone.
        /// </summary>
        public const int MobilePhone = 4;

        public const int HomePhone = 5;

        //Customer Proposed Private Property
        [JsonProperty("CustomerId")]
        public int? CustomerId { get; set; }

        [JsonProperty("PhoneTypeId")]
        public int? PhoneType { get; set; }

        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }
    }
}
