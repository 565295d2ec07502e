/*
 * Holds a customer list and derives five drop-down lists from it, one each for customer name,
 * given name, surname, phone and email. Each getter walks CustomerList in order, keeps only
 * customers whose field for that list is filled, and copies every customer field into an item of
 * the list's own drop-down type. The lists therefore differ in which customers they contain and in
 * item type, not in the data each item holds. All five return null when CustomerList is null or
 * empty, and a freshly built list on every read otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VehicleAppraisal.Share
{
    public class CustomerListResponseObject : BaseResponseObject
    {
        /// <summary>
        /// Source for every derived list below; nothing here sorts or deduplicates it, so duplicate
        /// customers yield duplicate items.
        /// </summary>
        public List<Customer> CustomerList { get; set; }

        public List<IDropDownItem> CustomerNameList
        {
            get
            {
                // Null when there are no customers at all; when customers exist but none has a
                // name, the result is an empty list instead.
                if (CustomerList != null && CustomerList.Count > 0)
                {
                    // Typed to the concrete item class, then widened to the interface by the
                    // ToList call below.
                    List<CustomerNameDropDownItem> o = new List<CustomerNameDropDownItem>();
                    foreach (Customer item in CustomerList)
                    {
                        // Skips null or empty names; for example, three customers named "A", ""
                        // and null give a one-item list.
                        if (!String.IsNullOrEmpty(item.CustomerName))
                        {
                            CustomerNameDropDownItem i = new CustomerNameDropDownItem();
                            i.CustomerId = item.CustomerId;
                            i.CustomerName = item.CustomerName;
                            i.GivenName = item.GivenName;
                            i.Surname = item.Surname;
                            i.Email = item.Email;
                            i.PhoneList = item.PhoneList;
                            i.AddressList = item.AddressList;
                            o.Add(i);
                        }
                    }
                    // ToList with the interface type argument copies the items into a new List of
                    // IDropDownItem.
                    return o.ToList<IDropDownItem>();
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Same rules as CustomerNameList, filtered on a non-empty GivenName.
        /// </summary>
        public List<IDropDownItem> GivenNameList
        {
            get
            {
                if (CustomerList != null && CustomerList.Count > 0)
                {
                    List<GivenNameDropDownItem> o = new List<GivenNameDropDownItem>();
                    foreach (Customer item in CustomerList)
                    {
                        if (!String.IsNullOrEmpty(item.GivenName))
                        {
                            GivenNameDropDownItem i = new GivenNameDropDownItem();
                            i.CustomerId = item.CustomerId;
                            i.CustomerName = item.CustomerName;
                            i.GivenName = item.GivenName;
                            i.Surname = item.Surname;
                            i.Email = item.Email;
                            i.PhoneList = item.PhoneList;
                            i.AddressList = item.AddressList;
                            o.Add(i);
                        }
                    }
                    return o.ToList<IDropDownItem>();
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Same pattern, filtered on a non-empty Surname and built as SurNameDropDownItem.
        /// </summary>
        public List<IDropDownItem> SurnameList
        {
            get
            {
                if (CustomerList != null && CustomerList.Count > 0)
                {
                    List<SurNameDropDownItem> o = new List<SurNameDropDownItem>();
                    foreach (Customer item in CustomerList)
                    {
                        if (!String.IsNullOrEmpty(item.Surname))
                        {
                            SurNameDropDownItem i = new SurNameDropDownItem();
                            i.CustomerId = item.CustomerId;
                            i.CustomerName = item.CustomerName;
                            i.GivenName = item.GivenName;
                            i.Surname = item.Surname;
                            i.Email = item.Email;
                            i.PhoneList = item.PhoneList;
                            i.AddressList = item.AddressList;
                            o.Add(i);
                        }
                    }
                    return o.ToList<IDropDownItem>();
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Keeps customers with at least one phone entry; a null or empty PhoneList drops the
        /// customer, and each kept customer gives exactly one item however many phones it has.
        /// </summary>
        public List<IDropDownItem> PhoneNumberList
        {
            get
            {
                if (CustomerList != null && CustomerList.Count > 0)
                {
                    List<PhoneNumberDropDownItem> o = new List<PhoneNumberDropDownItem>();
                    foreach (Customer item in CustomerList)
                    {
                        if (item.PhoneList != null && item.PhoneList.Count > 0)
                        {
                            PhoneNumberDropDownItem i = new PhoneNumberDropDownItem();
                            i.CustomerId = item.CustomerId;
                            i.CustomerName = item.CustomerName;
                            i.GivenName = item.GivenName;
                            i.Surname = item.Surname;
                            i.Email = item.Email;
                            i.PhoneList = item.PhoneList;
                            i.AddressList = item.AddressList;
                            o.Add(i);
                        }
                    }
                    return o.ToList<IDropDownItem>();
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Same pattern, filtered on a non-empty Email.
        /// </summary>
        public List<IDropDownItem> EmailList
        {
            get
            {
                if (CustomerList != null && CustomerList.Count > 0)
                {
                    List<EmailAddressDropDownItem> o = new List<EmailAddressDropDownItem>();
                    foreach (Customer item in CustomerList)
                    {
                        if (!String.IsNullOrEmpty(item.Email))
                        {
                            EmailAddressDropDownItem i = new EmailAddressDropDownItem();
                            i.CustomerId = item.CustomerId;
                            i.CustomerName = item.CustomerName;
                            i.GivenName = item.GivenName;
                            i.Surname = item.Surname;
                            i.Email = item.Email;
                            i.PhoneList = item.PhoneList;
                            i.AddressList = item.AddressList;
                            o.Add(i);
                        }
                    }
                    return o.ToList<IDropDownItem>();
                }
                else
                    return null;
            }
        }
    }
}
