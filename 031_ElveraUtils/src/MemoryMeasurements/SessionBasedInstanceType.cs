/*
 * Marker attribute; Measurements looks for types that carry it in the loaded assemblies.
 */
using System;

namespace Elvera.Utils.MemoryMeasurements
{
    public class SessionBasedInstanceType : Attribute
    {
    }
}
