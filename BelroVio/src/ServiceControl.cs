/*
 * Installs, checks, starts, stops and uninstalls a Windows service by name, and reports a finished
 * install or uninstall in a message box. Installation, start and stop first query the service's
 * status through their own ServiceController, so repeated calls on a service that is already
 * installed, already running or not running do nothing. Installation runs the assembly's
 * installers with Install and then Commit on one state dictionary, and Rollback reuses that
 * dictionary if either step fails. Uninstalling builds a ServiceInstaller from the service name
 * alone. Starting passes a connection string as the only start argument.
 */
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;

namespace BelroVio
{
    public static class ServiceControl
    {
        #region	InstallService

        /// <summary>
        /// Returns without any message when a service with this name already answers a status
        /// query; otherwise it runs the assembly's installers.
        /// </summary>
        public static void InstallService(string serviceName, Assembly assembly)
        {
            if (IsServiceInstalled(serviceName))
            {
                return;
            }

            using (AssemblyInstaller InstallerInstance = GetInstaller(assembly))
            {
                // One dictionary must go to Install, Commit and Rollback, because Commit and
                // Rollback read what Install recorded in it.
                IDictionary state = new Hashtable();

                try
                {
                    InstallerInstance.Install(state);
                    InstallerInstance.Commit(state);
                    MessageBox.Show("This service has been installed.", "Service Status", MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }
                catch
                {
                    // Any install or commit failure triggers a rollback; a failure during rollback
                    // is swallowed, and the install or commit failure is passed on to the caller.
                    try
                    {
                        InstallerInstance.Rollback(state);
                        MessageBox.Show("This service has been uninstalled.", "Service Status", MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                    catch
                    {
                    }
                    throw;
                }
            }
        }

        #endregion

        #region	IsServiceInstalled

        /// <summary>
        /// Reading Status is used as a probe: if it succeeds, the service counts as installed, and
        /// any exception from the query gives false.
        /// </summary>
        public static bool IsServiceInstalled(string serviceName)
        {
            using (ServiceController serviceController = new ServiceController(serviceName))
            {
                try
                {
                    // The value is never read; only whether the query throws matters.
                    ServiceControllerStatus status = serviceController.Status;
                }
                catch
                {
                    return false;
                }

                return true;
            }
        }

        #endregion

        #region	UninstallService

        public static void UnInstallService(string serviceName, Assembly assembly)
        {
            try
            {
                System.ServiceProcess.ServiceInstaller ServiceInstallerObj = new System.ServiceProcess.ServiceInstaller();
                // The first argument is the log file path, and a null command line means the
                // context has no parameters.
                InstallContext Context = new InstallContext(@"%SystemRoot%\System32\Winevt\Logs\", null);
                ServiceInstallerObj.Context = Context;
                ServiceInstallerObj.ServiceName = serviceName;
                // Uninstall removes the service registered under ServiceName. A failure here skips
                // the message and reaches the caller through the catch.
                ServiceInstallerObj.Uninstall(null);
                MessageBox.Show("This service has been uninstalled.", "Service Status", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region	StartService

        public static void StartService(string serviceName, Assembly assembly, string ODConnectionString)
        {
            // The connection string becomes the single entry in the service's start arguments.
            string[] args = new string[]{ODConnectionString};

            using (ServiceController serviceController = new ServiceController(serviceName))
            {
                try
                {
                    // Start is called only when the status is not Running, so a Stopped, Paused or
                    // pending service is still started; errors from Start are passed on to the caller.
                    if (!IsServiceRunning(serviceName))
                    {
                        serviceController.Start(args);
                    }
                }
                catch
                {
                    throw;
                }
            }
        }


        #endregion

        #region	StopService

        /// <summary>
        /// Stop is requested only when the status is exactly Running, so a paused or pending
        /// service is left alone. Stop returns without waiting for the Stopped state.
        /// </summary>
        public static void StopService(string serviceName, Assembly assembly)
        {
            using (ServiceController serviceController = new ServiceController(serviceName))
            {
                try
                {
                    if (IsServiceRunning(serviceName))
                    {
                        serviceController.Stop();
                    }
                }
                catch
                {
                    throw;
                }
            }
        }

        #endregion

        #region	IsServiceRunning

        /// <summary>
        /// Gives true only for Running. Every other state, including StartPending, and any
        /// exception from the status query give false.
        /// </summary>
        public static bool IsServiceRunning(string serviceName)
        {
            using (ServiceController serviceController = new ServiceController(serviceName))
            {
                try
                {
                    ServiceControllerStatus status = serviceController.Status;
                    if (status == ServiceControllerStatus.Running)
                    {
                        return true;
                    }

                    return false;
                }
                catch
                {
                    return false;
                }
            }
        }

        #endregion

        #region	GetInstaller

        /// <summary>
        /// With UseNewContext set to true, the installer creates a fresh InstallContext for this
        /// installation. InstallService disposes the installer through its using block.
        /// </summary>
        private static AssemblyInstaller GetInstaller(Assembly assembly)
        {
            AssemblyInstaller AssemblyInstallerObj = new AssemblyInstaller(assembly, null);
            AssemblyInstallerObj.UseNewContext = true;
            return AssemblyInstallerObj;
        }

        #endregion

        #region	GetUnInstaller

        /// <summary>
        /// Builds the same installer as GetInstaller, but with UseNewContext set to false, so no
        /// new InstallContext is created.
        /// </summary>
        private static AssemblyInstaller GetUnInstaller(Assembly assembly)
        {
            AssemblyInstaller AssemblyInstallerObj = new AssemblyInstaller(assembly, null);
            AssemblyInstallerObj.UseNewContext = false;
            return AssemblyInstallerObj;
        }

        #endregion
    }
}
