// Stand-in for the Windows service control manager as seen through
// System.ServiceProcess.ServiceController. Mono's class throws NotImplementedException on Linux,
// and there is no service manager here. This plain class answers as the manager answers for a
// service that is not installed: asking its status, starting or stopping it fails with
// InvalidOperationException. Only the members that 003 calls.
using System;
using System.ComponentModel;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController : Component
    {
        public string ServiceName { get; set; } = string.Empty;

        public ServiceControllerStatus Status => throw NieZainstalowana();

        public void Refresh()
        {
        }

        public void Start() => throw NieZainstalowana();

        public void Stop() => throw NieZainstalowana();

        private InvalidOperationException NieZainstalowana() =>
            new InvalidOperationException($"Service {ServiceName} was not found on computer '.'.");
    }
}
