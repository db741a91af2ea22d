using System;
using System.IO;
using System.Reflection;

namespace BravaTroConnector
{
    /// <summary>
    ///     This class is responsible for finding appropriate .NET assemblies with interfaces to .NET-based informers.
    /// </summary>
    public class DepsLocator
    {
        /// <summary>
        /// Lazy creation means the resolver is hooked into the current AppDomain exactly once, on
        /// the first Instance() call.
        /// </summary>
        private static readonly Lazy<DepsLocator> m_instance = new Lazy<DepsLocator>(CreateDepsLocator);


        private DepsLocator()
        {
            AppDomain.CurrentDomain.AssemblyResolve += AppDomain_OnAssemblyResolve;
        }


        static DepsLocator CreateDepsLocator()
        {
            return new DepsLocator();
        }

        /// <summary>
        /// Handles only "bravatro" and "bravatro.interfaces", looked up in this assembly's folder.
        /// Other names return null, leaving them to other handlers or the normal load failure.
        /// </summary>
        private static Assembly AppDomain_OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var requiredAssemblies = new string[] { "bravatro", "bravatro.interfaces" };

            for (var i = 0; i < requiredAssemblies.Length; ++i)
            {
                // Matching on "name," needs a full display name, so "bravatro.interfaces, ..." is
                // not taken for "bravatro".
                if (args.Name.StartsWith(string.Format("{0},", requiredAssemblies[i])))
                {
                    // This is one of the requested dependencies. Assuming it is in the same folder.
                    var requiredAssemblyPath = Path.Combine(
                        Path.GetDirectoryName(typeof(DepsLocator).Assembly.Location),
                        string.Format("{0}.dll", requiredAssemblies[i]));
                    if (!File.Exists(requiredAssemblyPath))
                    {
                        Log.Error(
                            string.Format(
                                "DepsLocator.cpp::AppDomain_OnAssemblyResolve : required assembly is not found at path '{0}'.",
                                requiredAssemblyPath));
                        // Returning null lets the load fail with the usual exception once the
                        // missing path has been logged.
                        return null;
                    }

                    return Assembly.LoadFrom(requiredAssemblyPath);
                }
            }

            return null;
        }


        private void AddResolverForAppDomain(AppDomain domain)
        {
            domain.AssemblyResolve += AppDomain_OnAssemblyResolve;
        }

        private void RemoveResolverForAppDomain(AppDomain domain)
        {
            domain.AssemblyResolve -= AppDomain_OnAssemblyResolve;
        }

        public static DepsLocator Instance()
        {
            return m_instance.Value;
        }

        public static string LibraryDirPath
        {
            get { return Path.GetDirectoryName(typeof(DepsLocator).Assembly.Location); }
        }

        public void Locate()
        {
        }
    }
}
