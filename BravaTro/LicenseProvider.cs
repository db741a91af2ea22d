/*
 * Decides which license a component gets: a strong-name-signed assembly whose Base64 public key
 * the remote licensing service accepts receives a keyed license, and anything else receives the
 * shared trial license. The public override only casts the instance to an assembly and hands it to
 * the private overload, which does the signature check and the web request.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Runtime.Hosting.Interop;

namespace BravaTro
{
    public class LicenseProvider : System.ComponentModel.LicenseProvider
    {
        /// <summary>
        /// Keyless instance shared by every trial outcome; its LicenseKey is null.
        /// </summary>
        private readonly License TrialLicense = new License();
        public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            try
            {
                return GetLicense((Assembly)instance);
            }
            catch (Exception)
            {
                // A failed cast, strong-name setup or web request ends here, so the caller gets
                // the trial license instead of an exception whatever allowExceptions says.
                return TrialLicense;
            }
        }
        private System.ComponentModel.License GetLicense(Assembly assembly)
        {
            if (assembly == null)
            {
                return TrialLicense;
            }

            Guid CLSID_CLRStrongName = new Guid("B79B0ACD-F5CD-409B-B5A5-A16244610B92");
            ICLRStrongName strongNameVerifier = (ICLRStrongName)RuntimeEnvironment.GetRuntimeInterfaceAsObject(CLSID_CLRStrongName, typeof(ICLRStrongName).GUID);
            bool isSigned = false;
            try
            {
                // A FileLoadException leaves isSigned false, so an unloadable file counts as
                // unsigned.
                isSigned = strongNameVerifier.StrongNameSignatureVerificationEx(assembly.Location, 1) != 0;
            }
            catch (FileLoadException)
            {
                // Do nothing
            }
            if (!isSigned)
            {
                return TrialLicense;
            }

            byte[] publicKey = assembly.GetName().GetPublicKey();
            var key = Convert.ToBase64String(publicKey);
            var content = string.Format("{{ \"publicKey\" : \"{0}\" }}", key);
            using (var client = new WebClient())
            {
                var json = client.UploadString("https://api.licensing.example/api/license", content);
                // The reply must be exactly the JSON string "OK" with its quotes; any other body
                // means trial.
                if (json != "\"OK\"")
                {
                    return TrialLicense;
                }
            }
            return new License(key);
        }
        private class License : System.ComponentModel.License
        {
            private readonly string _key;

            public License() { }

            public License(string key)
            {
                _key = key;
            }

            public override void Dispose() { }

            public override string LicenseKey
            {
                get { return _key; }
            }
        }
    }
}
