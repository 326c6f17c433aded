/*
 * Controls and queries Windows services named by the ServiceType enum's ToString text.
 * ServiceController handles status, start and stop, and WMI Win32_Service objects read and change
 * the start mode. The GetService lookups use LINQ First, which throws InvalidOperationException
 * when no service of that name exists. The Is* methods turn that into false, while the control
 * methods log failures through CoordinatorLogging and rethrow them.
 */
namespace FenvoBex.TruNav.Common
{
    using System;
    using System.Linq;
    using System.Management;
    using System.ServiceProcess;

    public class WindowsService
    {
        /// <summary>
        /// The waits here have no timeout, so the call returns only once Stopped and then Running
        /// are reached or an exception is thrown.
        /// </summary>
        public void RestartService(ServiceType service)
        {
            var controller = new ServiceController(service.ToString());

            try
            {
                if (!controller.Status.Equals(ServiceControllerStatus.Stopped) && !controller.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    controller.Stop();
                }

                // Waiting here also covers the StopPending case, where Stop was not called because
                // the service is already shutting down.
                controller.WaitForStatus(ServiceControllerStatus.Stopped);

                controller.Start();

                controller.WaitForStatus(ServiceControllerStatus.Running);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't Restart service " + service, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Returns at once if already Running; otherwise starts and waits up to 20 seconds, and a
        /// timeout from WaitForStatus is logged and rethrown like any other failure.
        /// </summary>
        public void Start(ServiceType service)
        {
            var serviceName = service.ToString();

            try
            {
                using (var serviceController = new ServiceController(serviceName))
                {
                    if (serviceController == null) return;
                    if (serviceController.Status == ServiceControllerStatus.Running) return;

                    serviceController.Start();
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(20));
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't start service " + service, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Returns at once if already Stopped; otherwise stops and waits up to 20 seconds, and a
        /// timeout is logged and rethrown like any other failure.
        /// </summary>
        public void Stop(ServiceType service)
        {
            var serviceName = service.ToString();

            try
            {
                using (var serviceController = new ServiceController(serviceName))
                {
                    if (serviceController == null) return;
                    if (serviceController.Status == ServiceControllerStatus.Stopped) return;

                    serviceController.Stop();
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(20));
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't stop service " + service, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Unlike IsInstalled, there is no separate InvalidOperationException handler, so a missing
        /// service is logged as an error before false is returned.
        /// </summary>
        public bool IsServiceLocal(ServiceType service)
        {
            try
            {
                return GetService(service) != null;
            }
            catch (System.Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
            return false;
        }

        /// <summary>
        /// False covers a missing service, where First throws InvalidOperationException, as well as
        /// any state other than Running, such as StartPending or Paused.
        /// </summary>
        public bool IsRunning(ServiceType service)
        {
            try
            {
                ServiceController serviceController = GetService(service);

                if (serviceController == null) return false;

                return serviceController.Status == System.ServiceProcess.ServiceControllerStatus.Running;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            catch (System.Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
            return false;
        }

        /// <summary>
        /// Same as IsRunning but searches the service list of machineName; errors other than a
        /// missing service are logged and also give false.
        /// </summary>
        public bool IsRunningRemotely(string machineName, ServiceType service)
        {
            try
            {
                ServiceController serviceController = GetService(machineName, service);

                if (serviceController == null) return false;

                return serviceController.Status == ServiceControllerStatus.Running;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            catch (System.Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
            return false;
        }

        /// <summary>
        /// Installed means a service with exactly that name appears in the local service list; the
        /// string comparison is case-sensitive.
        /// </summary>
        public bool IsInstalled(ServiceType service)
        {
            var serviceName = service.ToString();
            try
            {
                System.ServiceProcess.ServiceController serviceController = GetService(service);

                return serviceController != null;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            catch (System.Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
            return false;
        }

        /// <summary>
        /// Binds to the WMI object by its key path, and Get loads its properties; string.Format
        /// turns a null StartMode into an empty string.
        /// </summary>
        public string GetStartMode(ServiceType service)
        {
            var serviceName = service.ToString();

            var managementObj = new ManagementObject(string.Format("Win32_Service.Name='{0}'", serviceName));
            managementObj.Get();
            return string.Format("{0}", managementObj["StartMode"]);
        }

        /// <summary>
        /// startupMode is passed unchanged to Win32_Service.ChangeStartMode, whose ReturnValue is 0
        /// on success, so any nonzero code throws; when no matching service is found the method
        /// returns without doing anything.
        /// </summary>
        public void SetStartupMode(ServiceType service, string startupMode)
        {
            try
            {
                ManagementObject serviceObject = GetManagementObject(service);

                if (serviceObject == null)
                    return;

                ManagementBaseObject wmiParams = serviceObject.GetMethodParameters("ChangeStartMode");

                wmiParams["startmode"] = startupMode;

                ManagementBaseObject objRetVal = serviceObject.InvokeMethod("ChangeStartMode", wmiParams, null);

                if (Convert.ToUInt16(objRetVal.Properties["ReturnValue"].Value) > 0)
                    throw new Exception();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the first Win32_Service row whose Name equals the ServiceType text, or null when
        /// the query yields none; the loop exits on its first element.
        /// </summary>
        private ManagementObject GetManagementObject(ServiceType service)
        {
            var managementObjectSearcher = new ManagementObjectSearcher(string.Format("SELECT * FROM Win32_Service WHERE Name = '{0}'", service));

            if (managementObjectSearcher == null)
                return null;

            ManagementObjectCollection results = managementObjectSearcher.Get();

            if (results == null)
                return null;

            foreach (ManagementObject obj in results)
                return obj;

            return null;
        }

        /// <summary>
        /// Reading Status makes the controller look up the service, which throws
        /// InvalidOperationException when it does not exist; that case returns false without
        /// logging, while other errors are logged.
        /// </summary>
        private bool IsServiceControllerAvailable(string serviceName)
        {
            using (var serviceController = new ServiceController(serviceName))
            {
                try
                {
                    if (serviceController == null) return false;

                    var serviceControllerStatus = serviceController.Status;
                    return true;
                }
                catch (InvalidOperationException)
                {
                }
                catch (System.Exception ex)
                {
                    CoordinatorLogging.LogError(ex);
                }
                return false;
            }
        }

        /// <summary>
        /// Lists services on the named machine rather than the local one.
        /// </summary>
        public ServiceController[] GetServices(string machineName)
        {
            return ServiceController.GetServices(machineName);
        }

        public ServiceController[] GetServices()
        {
            return ServiceController.GetServices();
        }

        /// <summary>
        /// First throws InvalidOperationException when no service matches; IsRunningRemotely relies
        /// on that exception to report false.
        /// </summary>
        public ServiceController GetService(string machineName, ServiceType service)
        {
            return GetServices(machineName).First(s => s.ServiceName == service.ToString());
        }

        /// <summary>
        /// Local counterpart of the overload above; IsRunning and IsInstalled catch its
        /// InvalidOperationException to return false.
        /// </summary>
        public ServiceController GetService(ServiceType service)
        {
            return GetServices().First(s => s.ServiceName == service.ToString());
        }
    }
}
