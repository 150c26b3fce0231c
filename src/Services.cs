/*
 * Thin wrappers over the service controller and WMI. Status and start type come back as display
 * strings, and start mode changes go through the Win32_Service ChangeStartMode method. Start and
 * Stop return after issuing the request rather than waiting for the new state.
 */
using System;
using System.Management;
using System.ServiceProcess;

namespace BetaRunner
{
    public static class Services
    {
        public static string GetState(string svcName)
        {
            using (var c = new ServiceController(svcName))
            {
                try { 
                    // Reading Status is what fails when no such service exists, so any exception
                    // here maps to "Not Found"; pause and continue pending states fall to default.
                    switch (c.Status) {
                    case ServiceControllerStatus.Running:         return "Running";
                    case ServiceControllerStatus.Stopped:         return "Stopped";
                    case ServiceControllerStatus.Paused:          return "Paused";
                    case ServiceControllerStatus.StopPending:     return "Stopping";
                    case ServiceControllerStatus.StartPending:    return "Starting";
                    default:                                      return "Status Changing";
                }}
                catch { return "Not Found"; }
            }
        }

        public static void SetStartup(string svcName, string startup)
        {
            // Backslashes are escaped before quotes, so the backslashes added for quotes are not
            // doubled; null becomes an empty name.
            var escapedName = (svcName ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
            using (var service = new ManagementObject("\\\\.\\root\\cimv2", "Win32_Service.Name='" + escapedName + "'", null))
            {
                ManagementBaseObject method = service.GetMethodParameters("ChangeStartMode");
                // Passed to WMI as-is, so it must be a StartMode string the method accepts, such
                // as "Manual".
                method["StartMode"] = startup;

                service.InvokeMethod("ChangeStartMode", method, null);
            }
        }

        public static string GetStartup(string svcName)
        {
            using (var c = new ServiceController(svcName))
            {
                // Unlike GetState there is no catch, so a missing service throws to the caller;
                // Boot and System modes map to "Unknown".
                switch (c.StartType)
                {
                    case ServiceStartMode.Automatic:          return "Automatic";
                    case ServiceStartMode.Manual:             return "Manual";
                    case ServiceStartMode.Disabled:           return "Disabled";
                    default:                                  return "Unknown";
                }
            }
        }

        public static void Start(string svcName)
        {
            using (var controller = new ServiceController(svcName))
            {
                controller.Start();
            }
        }

        public static void Stop(string svcName)
        {
            using (var controller = new ServiceController(svcName))
            {
                controller.Stop();
            }
        }
    }
}
