/*
 * Issues a license for an assembly passed as the instance argument: the assembly's strong-name
 * signature must verify and its public key must be approved by LicService, otherwise a keyless
 * trial license is returned.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace BravaTro.LicProvider
{
    public class LicenseProvider : System.ComponentModel.LicenseProvider
    {
        private readonly License TrialLicense = new License();

        public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            try
            {
                // A non-Assembly instance makes the cast throw; this and any failure below, such
                // as a lock timeout, fall back to the trial license.
                return GetLicense((Assembly) instance);
            }
            catch(Exception)
            {
                return TrialLicense;
            }
        }

        private License GetLicense(Assembly assembly)
        {
            if (assembly == null)
                return TrialLicense;

            var clrStrongNameId = new Guid("B79B0ACD-F5CD-409B-B5A5-A16244610B92");
            var iUnknown = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeInterfaceAsObject(clrStrongNameId, typeof(Microsoft.Runtime.Hosting.Interop.ICLRStrongName).GUID);
            var iClrStrongName = (Microsoft.Runtime.Hosting.Interop.ICLRStrongName)iUnknown;

            var isVerified = false;
            try
            {
                // A nonzero result means the signature verified; a FileLoadException is treated as
                // unverified.
                int result = iClrStrongName.StrongNameSignatureVerificationEx(assembly.Location, 1);
                isVerified = result != 0;
            }
            catch(FileLoadException)
            {
            }
            if (!isVerified)
                return TrialLicense;

            var publicKey = assembly.GetName().GetPublicKey();
            var svc = new LicService();
            // The granted license's key is the Base64 form of the public key.
            return svc.IsValidPK(publicKey) 
                ? new License(svc.PKToString(publicKey)) 
                : TrialLicense;
        }

        private class License : System.ComponentModel.License
        {
            /// <summary>
            /// Null for the trial license, which is made with the parameterless constructor.
            /// </summary>
            private readonly string _key;

            public License()
            {
            }

            public License(string key)
            {
                _key = key;
            }

            public override void Dispose()
            {
            }

            public override string LicenseKey
            {
                get { return _key; }
            }
        }
    }
}
