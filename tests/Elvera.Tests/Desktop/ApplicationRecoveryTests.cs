using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Elvera.Common.Abstractions;
using Elvera.Desktop.Gnar.ApplicationRecovery;
using Elvera.Desktop.Services.ApplicationRecovery;
using Xunit;

namespace Elvera.Tests.Desktop
{
    public class ApplicationRecoveryTests
    {
        [Fact]
        public void CrashSoonAfterStartIsNotRestartedOneLaterIs()
        {
            var world = new World { IsRestartAfterExceptionEnabled = true, IsForceShutdownAfterExceptionEnabled = true };
            using var service = world.CreateService();

            world.Uptime = TimeSpan.FromMinutes(4);
            service.RestartApplicationAfterException("crash-1", "System.InvalidOperationException", "disk full");
            Assert.Empty(world.Started);
            Assert.False(service.IsRestartRequested);

            world.Uptime = TimeSpan.FromMinutes(6);
            service.RestartApplicationAfterException("crash-2", "System.InvalidOperationException", "disk \"full\"");
            var (fileName, arguments) = Assert.Single(world.Started);
            Assert.Equal(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName, fileName);
            var encodedReason = Convert.ToBase64String(Encoding.UTF8.GetBytes("disk \"full\""));
            Assert.Equal($"recovery-restart restartErrorType=System.InvalidOperationException restartReason=\"{encodedReason}\"", arguments);
            Assert.Equal(1, world.Shutdowns);
            Assert.Equal(("System.InvalidOperationException", false), Assert.Single(world.Initiated));

            // The new instance reads back what the crashed one passed.
            var args = arguments.Split(' ');
            Assert.True(service.IsApplicationRestartedAfterException(args));
            Assert.Equal(("System.InvalidOperationException", "disk \"full\""), ApplicationRecoveryService.GetErrorAndReasonFromArgs(args));

            // One restart only.
            service.RestartApplicationAfterException("crash-3", "System.InvalidOperationException");
            Assert.Single(world.Started);
        }

        [Fact]
        public void NoRestartWhileTheFeatureIsOffOrWithoutShutdownSwitch()
        {
            var world = new World { Uptime = TimeSpan.FromHours(1) };
            using var service = world.CreateService();
            service.RestartApplicationAfterException("crash", "System.Exception");
            Assert.Empty(world.Started);

            world.IsRestartAfterExceptionEnabled = true;
            service.RestartApplicationAfterException("crash", "System.Exception");
            Assert.Single(world.Started);
            Assert.Equal(0, world.Shutdowns);
        }

        [Fact]
        public void FailedStartLeavesTheRestartPossible()
        {
            var world = new World { Uptime = TimeSpan.FromHours(1), IsRestartAfterExceptionEnabled = true, FailStart = true };
            using var service = world.CreateService();
            service.RestartApplicationAfterException("crash", "System.Exception");
            Assert.False(service.IsRestartRequested);
            Assert.True(service.IsRestartAfterErrorPossible);
            Assert.Empty(world.Initiated);
        }

        [Fact]
        public void ScheduledRestartRunsOnTheNextCheckUnlessItsReasonCancelsIt()
        {
            var world = new World { IsControlledRestartEnabled = true };
            using var service = world.CreateService(TimeSpan.FromMilliseconds(50));

            service.ScheduleRestart("update");
            service.CancelScheduledRestart("other");
            service.ScheduleRestart("settings");
            Assert.Equal(new[] { (false, false), (false, true) }, world.Scheduled);

            var deadline = DateTime.UtcNow.AddSeconds(5);
            while (world.Started.Count == 0 && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(20);
            }

            var (_, arguments) = Assert.Single(world.Started);
            Assert.Equal(("Elvera.Desktop.Services.ApplicationRecovery.ControlledRestartException", "update"),
                ApplicationRecoveryService.GetErrorAndReasonFromArgs(arguments.Split(' ')));
            Assert.Equal(1, world.Shutdowns);
            Assert.Equal(("Elvera.Desktop.Services.ApplicationRecovery.ControlledRestartException", true), Assert.Single(world.Initiated));

            var cancelled = new World { IsControlledRestartEnabled = true };
            using var other = cancelled.CreateService(TimeSpan.FromMilliseconds(50));
            other.ScheduleRestart("update");
            other.CancelScheduledRestart("update");
            Thread.Sleep(300);
            Assert.Empty(cancelled.Started);
        }

        [Theory]
        [InlineData("restartErrorType=rm -rf", "")]
        [InlineData("restartErrorType=System.IO.IOException", "System.IO.IOException")]
        [InlineData("restartErrorType=NotAnError", "")]
        public void OnlyExceptionTypeNamesAreTakenFromTheArguments(string argument, string expected)
        {
            Assert.Equal(expected, ApplicationRecoveryService.GetErrorAndReasonFromArgs(new[] { "recovery-restart", argument }).ErrorName);
        }

        [Fact]
        public void RepeatedArgumentsGiveNoErrorOrReason()
        {
            Assert.Equal((string.Empty, string.Empty), ApplicationRecoveryService.GetErrorAndReasonFromArgs(
                new[] { "restartErrorType=A.BException", "restartErrorType=C.DException", "restartReason=\"SGk\"" }));
            Assert.Equal("Hi", ApplicationRecoveryService.GetErrorAndReasonFromArgs(new[] { "restartReason=\"SGk\"" }).Reason);
        }

        private sealed class World : IDateTimeProvider, IRestartApplicationHandler, IApplicationRecoveryMetricTracker
        {
            public TimeSpan Uptime { get; set; }
            public FeatureSwitches Features { get; } = new FeatureSwitches();
            public bool IsRestartAfterExceptionEnabled { set => Features.IsRestartAfterExceptionEnabled = value; }
            public bool IsForceShutdownAfterExceptionEnabled { set => Features.IsForceShutdownAfterExceptionEnabled = value; }
            public bool IsControlledRestartEnabled { set => Features.IsControlledRestartEnabled = value; }
            public bool FailStart { get; set; }
            public List<(string FileName, string Arguments)> Started { get; } = new();
            public List<(string, bool)> Initiated { get; } = new();
            public List<(bool, bool)> Scheduled { get; } = new();
            public int Shutdowns;

            public ApplicationRecoveryService CreateService(TimeSpan checkInterval = default)
            {
                var service = new ApplicationRecoveryService(this, this, default, checkInterval);
                service.SetFeatureAvailabilityProvider(Features);
                service.SetApplicationRecoveryMetricTracker(this);
                return service;
            }

            public DateTime UtcNow => DateTime.UtcNow;
            public TimeSpan TimeSinceAppStart => Uptime;

            public void StartNewApplication(string fileName, string arguments)
            {
                if (FailStart)
                {
                    throw new IOException("cannot start");
                }

                lock (Started) Started.Add((fileName, arguments));
            }

            public void ShutdownApplication() => Shutdowns++;

            public void TrackRestartInitiated(string error, bool isControlled) => Initiated.Add((error, isControlled));
            public void TrackScheduleRestart(bool isSameReasonScheduled, bool isAnyRestartScheduled) => Scheduled.Add((isSameReasonScheduled, isAnyRestartScheduled));
            public void TrackCancelScheduledRestart(bool isSameReasonScheduled, bool isAnyRestartScheduled) { }
        }
    }
}
