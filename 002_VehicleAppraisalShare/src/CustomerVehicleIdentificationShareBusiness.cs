/*
 * Validates and stores the customer and organization entered on the identification screen, and
 * sends the lookups that screen needs. Validation reports each problem through the screen's error
 * methods instead of throwing. Only the format check returns a result. The save methods write into
 * the shared AppraisalInstance singleton and keep Customer, Organization.Contact, CustomerPhone
 * and CustomerAddress consistent with one another. The request methods build service URLs and pass
 * them to Screen.Client with a tag string; they return nothing to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using VehicleAppraisal.Share.Localization;
using VehicleAppraisal.Share.ShareBusiness;

namespace VehicleAppraisal.Share
{
    public class CustomerVehicleIdentificationShareBusiness : BaseShareBusiness<ICustomerVehicleIdentificationScreen>, IAddressShareBusiness
    {
        public CustomerVehicleIdentificationShareBusiness(ICustomerVehicleIdentificationScreen screen) : base(screen)
        {
        }

        /// <summary>
        /// Checks the three required fields one by one, so every empty field is reported in a
        /// single pass. Nothing is returned, so a caller cannot learn from this method whether
        /// validation passed. A value made only of whitespace counts as filled, because
        /// IsNullOrEmpty is used.
        /// </summary>
        public void ValidateCustomer(string givenName, string surName, string phoneNumber)
        {
            if (string.IsNullOrEmpty(givenName))
            {
                Screen.ShowEmptyGivenNameError(StringResources.ErrorGivenNameRequired);
            }

            if (string.IsNullOrEmpty(surName))
            {
                Screen.ShowEmptySurnameError(StringResources.ErrorSurnameRequired);
            }

            if (string.IsNullOrEmpty(phoneNumber))
            {
                Screen.ShowEmptyPhoneNumberError(StringResources.ErrorPhoneNumberRequired);
            }
        }

        /// <summary>
        /// Checks format only for fields that were filled in. Empty values pass here, and
        /// required-field errors are left to ValidateCustomer. Both checks always run, and false is
        /// returned if either one fails.
        /// </summary>
        public bool ValidateFormatFieldCustomer(string phoneNumber, string email)
        {
            bool result = true;

            if (!string.IsNullOrEmpty(phoneNumber) && !ValidationUtil.IsNumber(phoneNumber))
            {
                // The phone format error reuses the screen's empty-phone error slot, with a
                // different message.
                Screen.ShowEmptyPhoneNumberError(StringResources.ErrorPhoneNumberFormatInvalid);
                result = false;
            }

            if (!string.IsNullOrEmpty(email) && !ValidationUtil.IsEmailAddress(email))
            {
                Screen.ShowEmptyEmailError(StringResources.ErrorEmailFormatInvalid);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns the organization's id when an organization is set, and otherwise the individual
        /// customer's id, as a string. An id that is null or not positive gives an empty string.
        /// The customer's id is never consulted while Organization is non-null, even when the
        /// organization has no valid id. Example: an Organization with CustomerId 0 and a Customer
        /// with 42 give an empty string.
        /// </summary>
        public string GetCustomerId()
        {
            Customer organization = AppraisalInstance.Instance.Organization;
            Customer customer = AppraisalInstance.Instance.Customer;

            if (organization != null)
            {
                if (organization.CustomerId != null && organization.CustomerId > 0)
                {
                    return organization.CustomerId.ToString();
                }
            }
            else if (customer != null)
            {
                if (customer.CustomerId != null && customer.CustomerId > 0)
                {
                    return customer.CustomerId.ToString();
                }
            }

            return "";
        }

        /// <summary>
        /// Adopts a customer chosen from a search. If an organization is already set, the customer
        /// also becomes its contact, so both references point at the same object. Phone and address
        /// are taken only when their lists have entries; otherwise the shared values are set to
        /// null, so nothing from an earlier customer remains. A null argument changes nothing.
        /// </summary>
        public void SaveCustomer(Customer customer)
        {
            if (customer != null)
            {
                if (AppraisalInstance.Instance.Organization != null)
                {
                    AppraisalInstance.Instance.Organization.Contact = customer;
                }

                AppraisalInstance.Instance.Customer = customer;
                AppraisalInstance.Instance.CustomerPhone = customer.PhoneList != null && customer.PhoneList.Count > 0 ? customer.Phone : null;
                AppraisalInstance.Instance.CustomerAddress = customer.AddressList != null && customer.AddressList.Count > 0 ? customer.AddressList[0] : null;
            }
        }

        /// <summary>
        /// Adopts an organization and makes its Contact the current customer. A null Contact sets
        /// Customer to null and clears the shared phone and address.
        /// </summary>
        public void SaveOrganization(Customer organization)
        {
            if (organization != null)
            {
                AppraisalInstance.Instance.Organization = organization;
                AppraisalInstance.Instance.Customer = organization.Contact;
                AppraisalInstance.Instance.CustomerPhone = organization.Contact != null && organization.Contact.PhoneList != null && organization.Contact.PhoneList.Count > 0
                    ? organization.Contact.Phone : null;
                AppraisalInstance.Instance.CustomerAddress = organization.Contact != null && organization.Contact.AddressList != null && organization.Contact.AddressList.Count > 0
                    ? organization.Contact.AddressList[0] : null;
            }
        }

        /// <summary>
        /// Builds the customer from the form values. It updates any existing shared customer in
        /// place rather than replacing it, so properties not set here, such as CustomerId, are
        /// kept. The phone and address lists are always replaced. An empty phone number gives an
        /// empty list but leaves the shared CustomerPhone as it was. A non-empty organizationName
        /// creates or updates the organization with this customer as its contact; an empty name
        /// removes any existing organization.
        /// </summary>
        public void SaveCustomer(string organizationName, string givenName, string surName, string phoneNumber, string email)
        {
            List<CustomerPhone> phoneList = new List<CustomerPhone>();

            if (!string.IsNullOrEmpty(phoneNumber))
            {
                CustomerPhone phone = new CustomerPhone();
                phone.PhoneNumber = phoneNumber;
                AppraisalInstance.Instance.CustomerPhone = phone;
                phoneList.Add(phone);
            }

            List<CustomerAddress> addressList = new List<CustomerAddress>();

            // When no address has been picked, a placeholder address with "." or empty text fields
            // is stored, so the customer always carries exactly one address.
            if (AppraisalInstance.Instance.CustomerAddress == null)
            {
                AppraisalInstance.Instance.CustomerAddress = new CustomerAddress
                {
                    StreetNumber = string.Empty,
                    StreetLine1 = ".",
                    StreetLine2 = string.Empty,
                    CountryId = null,
                    Suburb = ".",
                    CountryName = ".",
                    State = ".",
                    Postcode = "."
                };
            }

            addressList.Add(AppraisalInstance.Instance.CustomerAddress);

            Customer customer = AppraisalInstance.Instance.Customer;
            if (customer == null)
            {
                customer = new Customer
                {
                    GivenName = givenName,
                    Surname = surName,
                    Email = email,
                    PhoneList = phoneList,
                    AddressList = addressList,
                };
                AppraisalInstance.Instance.Customer = customer;
            }
            else
            {
                customer.GivenName = givenName;
                customer.Surname = surName;
                customer.Email = email;
                customer.PhoneList = phoneList;
                customer.AddressList = addressList;
            }

            Customer organization = AppraisalInstance.Instance.Organization;
            if (organization == null)
            {
                if (!string.IsNullOrEmpty(organizationName))
                {
                    organization = new Customer
                    {
                        CustomerName = organizationName,
                        Contact = customer
                    };
                    AppraisalInstance.Instance.Organization = organization;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(organizationName))
                {
                    organization.CustomerName = organizationName;
                    organization.Contact = customer;
                }
                else
                {
                    // With the organization dropped, GetCustomerId falls back to the customer's
                    // own id.
                    AppraisalInstance.Instance.Organization = null;
                }
            }
        }

        public async Task<List<Country>> GetCountryList()
        {
            return await Screen.DatabaseStorage.GetAll<Country>();
        }

        /// <summary>
        /// Searches by organization name only; the other filters are sent empty, and the first 99
        /// results are requested. A null name is sent as an empty parameter. Uri.EscapeDataString
        /// encodes characters such as &amp; or spaces so they cannot split the query string.
        /// </summary>
        public async Task RequestOrganizationList(string customerName)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("{0}?", ServiceConstants.ServiceCustomersUrl);
            stringBuilder.AppendFormat("customerName={0}", Uri.EscapeDataString(customerName ?? string.Empty));
            stringBuilder.AppendFormat("&givenName=&surname=&phoneNumber=&emailAddress=");
            stringBuilder.AppendFormat("&start={0}&limit={1}", 0, 99);

            string url = stringBuilder.ToString();
            await Screen.Client.ExecuteGet<CustomerListResponseObject>("ServiceOrganizationListTag", url);
        }

        /// <summary>
        /// Searches individuals; customerName is sent empty, and each other filter is escaped, with
        /// null treated as empty. The optional cancellation source is passed on to the client, so
        /// the caller can cancel the request.
        /// </summary>
        public async Task RequestCustomerList(string givenName, string surName, string phoneNumber, string emailAddress, System.Threading.CancellationTokenSource cancellationTokenSource = null)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("{0}?", ServiceConstants.ServiceCustomersUrl);
            stringBuilder.AppendFormat("customerName=");
            stringBuilder.AppendFormat("&givenName={0}&surname={1}", Uri.EscapeDataString(givenName ?? string.Empty), Uri.EscapeDataString(surName ?? string.Empty));
            stringBuilder.AppendFormat("&phoneNumber={0}&emailAddress={1}", Uri.EscapeDataString(phoneNumber ?? string.Empty), Uri.EscapeDataString(emailAddress ?? string.Empty));
            stringBuilder.AppendFormat("&start={0}&limit={1}", 0, 99);

            string url = stringBuilder.ToString();
            await Screen.Client.ExecuteGet<CustomerListResponseObject>("ServiceCustomerListTag", url, cancellationTokenSource);
        }

        /// <summary>
        /// The progress dialog is shown before the null checks. A null customer, or one without an
        /// id, therefore shows the dialog but sends no request.
        /// </summary>
        public async Task RequestCustomer(Customer customer)
        {
            Screen.ShowProgressDialog();
            if (customer != null && customer.CustomerId != null)
            {
                string url = string.Format("{0}/{1}", ServiceConstants.ServiceCustomersUrl, customer.CustomerId.Value);
                await Screen.Client.ExecuteGet<CustomerResponseObject>("ServiceCustomerTag", url);
            }
        }

        /// <summary>
        /// Requests the service's default country, tagged ServiceCountryTag.
        /// </summary>
        public async Task GetDefaultCountry()
        {
            await Screen.Client.ExecuteGet<CountryResponseObject>("ServiceCountryTag", ServiceConstants.ServiceDefaultCountryUrl);
        }

        /// <summary>
        /// Appends the country id as a path segment; for example, countryId 13 gives
        /// ServiceStateListUrl followed by "/13".
        /// </summary>
        public async Task GetStateByCountry(int countryId)
        {
            string url = string.Format("{0}/{1}", ServiceConstants.ServiceStateListUrl, countryId);
            await Screen.Client.ExecuteGet<StateListResponseObject>("ServiceStateListTag", url);
        }
    }
}
