/*
 * Keeps a single shared set of authentication values (access token, refresh token and expiry time)
 * that callers read and write through one lazily created instance.
 */
using System;
namespace VehicleAppraisal.Share
{
    public class AuthenticationInstance
    {
        private static AuthenticationInstance _instance;
        public static AuthenticationInstance Instance
        {
            get
            {
                // The instance is created on the first read, and every later read returns that
                // same object.
                if (_instance == null)
                {
                    _instance = new AuthenticationInstance();
                }
                return _instance;
            }
        }

        public string RefreshToken { get; set; }
        public string Token { get; set; }
        public DateTime ExpiredTime { get; set; }
    }
}
