using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace TalroLio
{
    /// <summary>
    /// Registers the TalroLio service, run as LocalSystem and started automatically, when the
    /// assembly's installers run (BelroVio's ServiceControl.InstallService or InstallUtil).
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            ServiceProcessInstaller serviceProcessInstaller = new ServiceProcessInstaller();
            serviceProcessInstaller.Account = ServiceAccount.LocalSystem;

            ServiceInstaller serviceInstaller = new ServiceInstaller();
            // The name that Service1.InitializeComponent gives.
            serviceInstaller.ServiceName = "TalroLio";
            serviceInstaller.StartType = ServiceStartMode.Automatic;

            Installers.Add(serviceProcessInstaller);
            Installers.Add(serviceInstaller);
        }
    }
}
