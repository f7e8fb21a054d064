/*
 * Empty marker, valid on classes only, that reflection looks for to pick which loaded types count
 * as session-based.
 */
using System;

namespace Elvera.MemoryMeasurements
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SessionBasedInstanceType : Attribute
    {
    }
}
