/*
 * Runs a caller's delegate inside a Word operation scope and hands back its result.
 */
using System;

namespace Elvera.AddIn.Interfaces.OperationContext
{
    public interface IWordOperationContext
    {
        T RunWithCustomRecord<T>(string name, Func<T> action);
        T RunWithDisabledScreenUpdating<T>(Func<T> action);
    }
}
