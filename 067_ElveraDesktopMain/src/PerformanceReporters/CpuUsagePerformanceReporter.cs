/*
 * Collects CPU usage for this client and, while a host process is attached, for that host, and
 * returns both as report metadata to the base reporter, which runs on the global timer at the
 * given interval. A host-change subscription swaps the host monitor: each change releases the
 * previous monitor and process resource, then looks up the new host's process and starts a fresh
 * monitor for it. The swap and the metadata read both hold _locker, so a report never sees a
 * half-replaced host monitor.
 */
using System;
using System.Collections.Generic;
using Elvera.Client.WebUI;
using Elvera.Common.Abstractions;
using Elvera.Common.Batteries;
using Elvera.Common.Diagnostics;
using Elvera.Common.Parallel.Tasks;
using Elvera.Common.Reactive.Wrappers;
using Elvera.Desktop.Services.SystemInformation.CPU;
using LanguageExt;
using static LanguageExt.Prelude;

namespace Elvera.Desktop.Main.PerformanceReporters
{
    /// <summary>
    /// Reporter that collects CPU usage info for current client and host process.
    /// Due to performance reasons reports each metric with configurable frequency.
    /// </summary>
    internal class CpuUsagePerformanceReporter : PerformanceReporterBase
    {
        private readonly IProcessProvider _processProvider;
        private readonly ICpuUsageMonitor _clientCpuUsageMonitor;
        private readonly ICpuUsageMonitorFactory _cpuUsageMonitorFactory;
        private readonly IDisposable _hostChangedSubscription;
        
        private readonly object _locker = new();
        /// <summary>
        /// Process resource owned by this reporter; it is released together with the host monitor
        /// in DisposeHostAppMonitor.
        /// </summary>
        private Option<Resource<IProcess>> _hostProcess;

        /// <inheritdoc />
        public CpuUsagePerformanceReporter(
            ITaskRunner taskRunner,
            IGlobalTimer globalTimer,
            IHostChangeNotifier hostChangeNotifier,
            IProcessProvider processProvider,
            ICpuUsageMonitor clientCpuUsageMonitor,
            ICpuUsageMonitorFactory cpuUsageMonitorFactory,
            
            TimeSpan interval)
            : base(
                taskRunner, 
                globalTimer, 
                interval, 
                MeasurementDescriptor.FromMethod(string.Empty, typeof(CpuUsagePerformanceReporter), "CpuUsage", true))
        {
            _processProvider = processProvider;
            _clientCpuUsageMonitor = clientCpuUsageMonitor;
            _cpuUsageMonitorFactory = cpuUsageMonitorFactory;

            _hostChangedSubscription = hostChangeNotifier.HostChanged.Subscribe(
                new ActionObserver<Option<HostInfo>>(AttachmentStateChanged));
        }
        
        /// <summary>
        /// None while no host is attached, in which case the report carries no HostCpuUsage entry.
        /// </summary>
        private Option<ICpuUsageMonitor> _hostAppCpuUsageMonitor;

        /// <inheritdoc />
        public override void Dispose()
        {
            base.Dispose();
            
            DisposeHostAppMonitor();
            
            _hostChangedSubscription?.Dispose();
        }

        /// <inheritdoc />
        protected override Dictionary<string, object> GetReportMetadata()
        {
            var cpuUsageMetadata = new Dictionary<string, object>();

            lock (_locker)
            {
                var clientCpuUsage = _clientCpuUsageMonitor.GetCurrentUsage();
                
                // A missing reading is reported as -1, so a None from GetCurrentUsage becomes
                // ClientCpuUsage = -1 rather than dropping the key.
                cpuUsageMetadata.Add("ClientCpuUsage", clientCpuUsage.IfNone(-1));
                cpuUsageMetadata.Add("customThreadId", "CpuUsage");
                
                _hostAppCpuUsageMonitor.Match(
                    monitor =>
                    {
                        // Added only when a host monitor exists, so consumers must treat
                        // HostCpuUsage as optional.
                        cpuUsageMetadata.Add("HostCpuUsage", monitor.GetCurrentUsage().IfNone(-1));
                    },
                    () => { });
            }

            return cpuUsageMetadata;
        }

        /// <inheritdoc />
        protected override string GetReporterName() =>
            nameof(CpuUsagePerformanceReporter);
        
        private void AttachmentStateChanged(Option<HostInfo> host)
        {
            lock (_locker)
            {
                // The old host's monitor and process are released first, even if the new host is
                // the same process, so at most one host monitor is ever alive.
                DisposeHostAppMonitor();

                host.Match(
                    hostInfo =>
                    {
                        try
                        {
                            // If no process is found for the id, the Option is None, Iter does
                            // nothing, and both fields stay None from the release above.
                            var hostProcess = _processProvider.GetProcessResourceById(hostInfo.ProcessId);
                            hostProcess.Iter(process =>
                            {
                                _hostProcess = hostProcess;
                                // The monitor is built from the looked-up process and started at
                                // once, so the next report can already read host usage.
                                _hostAppCpuUsageMonitor = Some(_cpuUsageMonitorFactory.Create(process));
                                _hostAppCpuUsageMonitor.Iter(monitor => monitor.Start());
                            });
                        }
                        catch (Exception)
                        {
                            // Race condition, host app could be disposed
                            _hostAppCpuUsageMonitor = None;
                            // A failed lookup or start leaves the reporter without host metrics
                            // until the next host change.
                            _hostProcess = None;
                        }
                    },
                    () =>
                    {
                        _hostAppCpuUsageMonitor = None;
                        _hostProcess = None;
                    });
            }
        }

        private void DisposeHostAppMonitor()
        {
            // The monitor is disposed only when it implements IDisposable; the interface itself
            // does not require it.
            _hostAppCpuUsageMonitor.Iter(monitor => (monitor as IDisposable)?.Dispose());
            _hostProcess.Iter(process => process.Dispose());

            // Resetting to None lets a later call, such as from Dispose, run without releasing the
            // same objects twice.
            _hostAppCpuUsageMonitor = None;
            _hostProcess = None;
        }
    }
}
