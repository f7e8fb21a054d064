using System;

namespace Elvera.Services.Common.Interfaces
{
    /// <summary>
    /// Tells the service registration how long the implementation of the marked interface lives.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public class InterfaceLifetimeAttribute : Attribute
    {
        public InterfaceLifetimeAttribute(Lifetime lifetime)
        {
            Lifetime = lifetime;
        }

        public Lifetime Lifetime { get; }
    }
}
