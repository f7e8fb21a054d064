/*
 * Overlay window contract: rebinding to an office window, starting and stopping drawing, replacing
 * the drawn corrections, and closing.
 */
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Model.UE.ViewModel;
using System.Collections.Generic;

namespace Elvera.AddIn.Model.UE.View
{
    internal interface IOverlayUnderlinesWindow
    {
        void Reinitialize(IOfficeWindow officeWindow);

        void StartUE();

        void StopUE();

        void SetCorrections(IReadOnlyCollection<Correction> corrections);

        void Close();
    }
}
