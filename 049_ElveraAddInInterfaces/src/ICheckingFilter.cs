/*
 * Defines a comparable alert filter that can be tested for equality with, and containment of,
 * other filters, and that forms a tree through GetParentCheckingFilter and SubFilters.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.Collections.Generic;

    public interface ICheckingFilter : IComparable
    {
        bool Equals(ICheckingFilter filter);

        bool Contains(ICheckingFilter filter);

        ICheckingFilter GetParentCheckingFilter();

        bool IsMuted { get; }
        bool IsPlagiarism { get; }
        bool IsAdvanced { get; }
        IEnumerable<ICheckingFilter> SubFilters { get; }
    }
}
