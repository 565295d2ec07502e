/*
 * Receives a validation error response keyed by field path, such as model.NewPassword, with each
 * key holding an array of messages, and flattens the supported keys into one list for display.
 * Json.NET can fill the private setters because each property carries JsonProperty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VehicleAppraisal.Share
{
    public class ErrorModel
    {
        [Newtonsoft.Json.JsonProperty("Code")]
        public string[] ResetPasswordCode { get; private set; }

        [Newtonsoft.Json.JsonProperty("model.NewPassword")]
        public string[] NewPasswordError { get; private set; }

        [Newtonsoft.Json.JsonProperty("model.ConfirmPassword")]
        public string[] ConfirmPasswordError { get; private set; }

        [Newtonsoft.Json.JsonProperty("model.0")]
        public string[] ChangePasswordError { get; private set; }

        [Newtonsoft.Json.JsonProperty("customerModel.Contact.CustomerPhones[0].PhoneNumber")]
        public string[] PhoneNumberInvalidError { get; private set; }

        [Newtonsoft.Json.JsonProperty("model.PhoneNumber")]
        public string[] InvalidPhoneNumber { get; private set; }

        [Newtonsoft.Json.JsonProperty("model.Password")]
        public string[] InvalidPassword { get; private set; }

        [Newtonsoft.Json.JsonProperty("DealerId")]
        public string[] DealerIdError { get; private set; }

        /// <summary>
        /// Messages are gathered in the fixed order of the calls below, duplicates kept, and null
        /// or empty entries are removed only at the end. ResetPasswordCode is not gathered here.
        /// When no key matched, the result is an empty list rather than null.
        /// </summary>
        public List<string> GetErrorMessages()
        {
            List<string> errorsMessages = new List<string>();
            AddValidationMessages(errorsMessages, model =>  model.NewPasswordError);
            AddValidationMessages(errorsMessages, model => model.InvalidPassword);
            AddValidationMessages(errorsMessages, model => model.ConfirmPasswordError);
            AddValidationMessages(errorsMessages, model => model.ChangePasswordError);
            AddValidationMessages(errorsMessages, model => model.PhoneNumberInvalidError);
            AddValidationMessages(errorsMessages, model => model.InvalidPhoneNumber);
            AddValidationMessages(errorsMessages, model => model.DealerIdError);

            return errorsMessages.Where(errorMessage => !string.IsNullOrEmpty(errorMessage)).ToList();
        }

        /// <summary>
        /// Adds nothing when the selector is null or returns null, so keys missing from the
        /// response are skipped.
        /// </summary>
        private void AddValidationMessages(List<string> errorMessages, Func<ErrorModel, string[]> validationErrorMessagesFunc)
        {
            var validationErrorMessages = validationErrorMessagesFunc?.Invoke(this);

            if (validationErrorMessages != null)
            {
                errorMessages.AddRange(validationErrorMessages);
            }
        }
    }
}
