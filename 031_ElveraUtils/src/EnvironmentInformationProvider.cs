/*
 * Puts static System.Environment values and the Windows Forms screen list behind an interface, so
 * callers can take them from an instance that can be swapped out; each property queries the
 * platform again on every read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elvera.Utils
{
    public interface IEnvironmentInformationProvider
    {
        OperatingSystem OSVersion { get; }

        Version RuntimeVersion { get; }

        bool Is64BitOperatingSystem { get; }

        int ProcessorCount { get; }

        IEnumerable<Screen> Screens { get; }
    }

    /// <summary>
    /// Exposes System.Environment API as an interface and as a non-static class.
    /// </summary>
    public class EnvironmentInformationProvider : IEnvironmentInformationProvider
    {
        public OperatingSystem OSVersion => Environment.OSVersion;

        public Version RuntimeVersion => Environment.Version;

        public bool Is64BitOperatingSystem => Environment.Is64BitOperatingSystem;

        public int ProcessorCount => Environment.ProcessorCount;

        /// <summary>
        /// Screen.AllScreens is an array, returned here as a read-only sequence; the list of
        /// displays is read again on each access.
        /// </summary>
        public IEnumerable<Screen> Screens => Screen.AllScreens;
    }
} //namespace Elvera.Utils
