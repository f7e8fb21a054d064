// Part of the stand-in for the WiX installer engine (Burn): one MSI package of the bundle, with its
// features, what detect found and what the plan requested.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Burn
{
    public class BurnPackage
    {
        public BurnPackage(string id, params string[] features)
        {
            Id = id;
            Features = features.ToDictionary(f => f, f => FeatureState.Unknown);
        }

        public string Id { get; }

        public PackageState State { get; set; }

        /// <summary>Each feature's state: as detected, then as planned.</summary>
        public Dictionary<string, FeatureState> Features { get; }

        public RequestState Requested { get; set; }
    }
}
