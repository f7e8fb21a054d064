using System;
using Elvera.Services.IxtaVia.Models;

namespace Elvera.Services.CoreApi.Interfaces
{
    /// <summary>
    /// What a checking connection is built from: the service address and the data-loss
    /// prevention rules of the user's organization.
    /// </summary>
    public interface ICapiSettingsProvider
    {
        /// <summary>
        /// The websocket address of the checking service.
        /// </summary>
        Uri CapiUrl { get; }

        /// <summary>
        /// When true, text matching the DlpConfiguration patterns is masked before it is sent.
        /// </summary>
        bool DlpEnabled { get; }

        DlpConfiguration DlpConfiguration { get; }
    }
}
