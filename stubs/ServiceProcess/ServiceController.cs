// Stand-in for the Windows service manager (System.ServiceProcess), which Mono does not have: it
// is built in place of the framework's assembly on this machine. The services named in the
// environment variable STUB_RUNNING_SERVICES, separated by ';', are the services there are, and
// each of them is running.
namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Running = 4
    }

    public class ServiceController
    {
        private ServiceController(string serviceName)
        {
            ServiceName = serviceName;
        }

        public string ServiceName { get; private set; }

        public ServiceControllerStatus Status
        {
            get { return ServiceControllerStatus.Running; }
        }

        public static ServiceController[] GetServices()
        {
            string names = Environment.GetEnvironmentVariable("STUB_RUNNING_SERVICES") ?? string.Empty;
            return Array.ConvertAll(names.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries),
                name => new ServiceController(name.Trim()));
        }
    }
}
