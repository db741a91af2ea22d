/*
 * Hosts ConnectorService in this process over a local named pipe and waits for console input. Main
 * first registers a resolver that loads two named libraries from the executable's own directory.
 * StartHost then opens a WCF host that admits one call, instance and session at a time, prints the
 * process name and ID, and blocks until ENTER or end of input closes the host.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System;
using System.Collections.Generic;

namespace BravaTro.DebugHost
{
    public class Program
    {
        private const string IpcAddress = @"net.pipe://localhost/BravaTro/ConnectorService";

        private static String GetModuleFileName()
        {
            return Assembly.GetExecutingAssembly().Location;
        }

        private static Assembly CurrentDomain_OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string[] assemblies = new[] { "bravatro", "bravatro.interfaces" };
            foreach (string key in assemblies)
            {
                // Matches the simple name followed by a comma, so "bravatro" does not also catch
                // "bravatro.interfaces" and a name with no version part never matches.
                if (args.Name.StartsWith(String.Format("{0},", key)))
                {
                    string fileDir = Path.GetDirectoryName(GetModuleFileName());
                    string filePath = Path.Combine(fileDir, String.Format("{0}.dll", key));
                    // A null return lets the runtime report the assembly as unresolved.
                    return File.Exists(filePath) ? Assembly.LoadFile(filePath) : null;
                }
            }

            return null;
        }

        private static void StartHost()
        {
            ServiceHost host = new ServiceHost(typeof(ConnectorService));

            // With every limit at 1, calls are handled strictly one after another.
            host.Description.Behaviors.Add(new ServiceThrottlingBehavior
            {
                MaxConcurrentCalls = 1,
                MaxConcurrentInstances = 1,
                MaxConcurrentSessions = 1
            });

            // The default debug behavior is removed first because the behavior collection rejects
            // a second entry of the same type; the new one sends exception details to clients in
            // faults.
            host.Description.Behaviors.Remove(typeof(ServiceDebugBehavior));
            host.Description.Behaviors.Add(new ServiceDebugBehavior { IncludeExceptionDetailInFaults = true });

            NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            binding.SendTimeout = TimeSpan.FromMinutes(30);
            // An idle session survives up to 30 minutes before the channel is dropped.
            binding.ReceiveTimeout = TimeSpan.FromMinutes(30);
            binding.OpenTimeout = TimeSpan.FromSeconds(1);
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            host.AddServiceEndpoint(typeof(IConnectorService), binding, IpcAddress);

            host.Open();

            // Disposing the host closes it once ReadLine returns.
            using (host)
            {
                Process currentProcess = Process.GetCurrentProcess();
                Console.WriteLine("BravaTro Debug Host is running now,");
                // Uppercasing makes the VSHOST check case-insensitive.
                String exeName = currentProcess.ProcessName.ToUpper();

                if (!exeName.Contains("VSHOST"))
                {
                    Console.WriteLine("You can attach a debugger to the process '{0}.EXE' (PID {1}).", exeName, currentProcess.Id);
                }

                Console.WriteLine("Press ENTER or Ctrl+C to stop debugging.");
                Console.ReadLine();
            }
        }

        public static void Main()
        {
            // This is registered before StartHost so it is in place when the service types are
            // first loaded.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_OnAssemblyResolve;
            StartHost();
        }
    }
}
