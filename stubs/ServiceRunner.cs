// Stand-in for the package ServiceProcess.Helpers, which no registry here serves: it runs the
// services in this console instead of under the Windows service control manager.
using System;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;

namespace ServiceProcess.Helpers {
	public static class ServiceRunner {
		///<summary>Starts each service with the program's arguments, waits for Enter or the end of input, then stops them.</summary>
		public static void LoadServices(ServiceBase[] services) {
			object[] startArgs={ Environment.GetCommandLineArgs().Skip(1).ToArray() };
			foreach(ServiceBase service in services) {
				Invoke(service,"OnStart",startArgs);
			}
			Console.WriteLine("Services running: "+string.Join(", ",Array.ConvertAll(services,s => s.ServiceName))+". Press Enter to stop them.");
			Console.ReadLine();
			foreach(ServiceBase service in services) {
				Invoke(service,"OnStop",new object[0]);
			}
		}

		private static void Invoke(ServiceBase service,string method,object[] args) {
			service.GetType().GetMethod(method,BindingFlags.Instance|BindingFlags.NonPublic).Invoke(service,args);
		}
	}
}
