/*
 * Read-only Office version details; FileVersion is an Option, so an absent version is None, not
 * null.
 */
using LanguageExt;
using System;

namespace Elvera.AddIn.Interfaces.Diagnostics {
    public interface IDetailedOfficeVersionInfo {
        string FullProductInfoString { get; }
        string Guid { get;  }
        string ProductName { get;  }
        string BitCapacity { get;  }
        Option<Version> FileVersion { get; }
        int FriendlyFileVersion { get; }
    }
}
