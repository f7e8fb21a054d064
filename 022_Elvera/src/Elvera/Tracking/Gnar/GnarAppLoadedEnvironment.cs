using System;
using System.Collections.Generic;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Elvera.Tracking.Gnar
{
    /// <summary>The machine and host the add-in loaded in; its pairs go with each add-in event (see OfficeAddinGnar.trackAddin).</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class GnarAppLoadedEnvironment
    {
        internal readonly string fullWindowsVersion;
        internal readonly string osBitCapacity;
        internal readonly string hostAppName;
        internal readonly string hostAppVersion;
        internal readonly string hostAppBitCapacity;
        internal readonly bool isNewUnderlineEngine;
        internal readonly string unifiedSignin;

        public GnarAppLoadedEnvironment(string fullWindowsVersion, string osBitCapacity, string hostAppName, string hostAppVersion, string hostAppBitCapacity, bool isNewUnderlineEngine, string unifiedSignin)
        {
            this.fullWindowsVersion = fullWindowsVersion;
            this.osBitCapacity = osBitCapacity;
            this.hostAppName = hostAppName;
            this.hostAppVersion = hostAppVersion;
            this.hostAppBitCapacity = hostAppBitCapacity;
            this.isNewUnderlineEngine = isNewUnderlineEngine;
            this.unifiedSignin = unifiedSignin;
        }

        internal FSharpList<KeyValuePair<string, JsonValue>> toList()
        {
            return ListModule.OfArray(new[]
            {
                OfficeAddin.Tracking.TrackingHelpers.MakeStringPair("fullWindowsVersion", this.fullWindowsVersion),
                OfficeAddin.Tracking.TrackingHelpers.MakeStringPair("osBitCapacity", this.osBitCapacity),
                OfficeAddin.Tracking.TrackingHelpers.MakeStringPair("hostAppName", this.hostAppName),
                OfficeAddin.Tracking.TrackingHelpers.MakeStringPair("hostAppVersion", this.hostAppVersion),
                OfficeAddin.Tracking.TrackingHelpers.MakeStringPair("hostAppBitCapacity", this.hostAppBitCapacity),
                new KeyValuePair<string, JsonValue>("isNewUnderlineEngine", JsonValue.NewBool(this.isNewUnderlineEngine)),
                OfficeAddin.Tracking.TrackingHelpers.MakeStringPair("unifiedSignin", this.unifiedSignin)
            });
        }
    }
}
