// Stand-in for the CLR hosting interface Microsoft.Runtime.Hosting.Interop.ICLRStrongName, which
// no NuGet package serves: only the member the LicenseProvider classes call. They ask the runtime
// for it; Mono has no such runtime interface, so the request fails there and they answer their
// trial licence.
namespace Microsoft.Runtime.Hosting.Interop
{
    public interface ICLRStrongName
    {
        int StrongNameSignatureVerificationEx(string filePath, int forceVerification);
    }
}
