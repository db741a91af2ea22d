/*
 * Checks a public key against a remote license service, consulting a shared on-disk cache first
 * and caching only positive answers.
 */
using System;
using System.Net;

namespace BravaTro.LicProvider
{
    public class LicService
    {
        private readonly LicServiceCache _cache = new LicServiceCache();
        private static readonly Guid ServiceRequestLockId = new Guid("6743D09C-F104-445D-BD57-FB88EC3D0876");

        public string PKToString(byte[] publicKey)
        {
            var keyStr = Convert.ToBase64String(publicKey);
            return keyStr;
        }

        public bool IsValidPK(byte[] publicKey)
        {
            // The lock serializes the cache check and request across processes; a lock file left
            // unchanged for 30 seconds is taken over.
            using (new FSLock(ServiceRequestLockId, TimeSpan.FromSeconds(30)))
            {
                var publicKeyStr = PKToString(publicKey);

                if (_cache.ContainsKey(publicKeyStr))
                    return true;

                var isValid = IsValidPKRequest(publicKeyStr);
                if (isValid)
                    _cache.Add(publicKeyStr, DateTime.Now);

                return isValid;
            }
        }

        private bool IsValidPKRequest(string publicKeyStr)
        {
            var postData = string.Format(@"{{ ""publicKey"" : ""{0}"" }}", publicKeyStr);
            string response = null;

            try
            {
                using (var client = new WebClient())
                    response = client.UploadString("http://api.license-service.example/api/license", postData);
            }
            catch(WebException)
            {
            }

            // Only a body of exactly the JSON string "OK" counts as valid; a WebException leaves
            // response null and yields false.
            return response == @"""OK""";
        }
    }
}
