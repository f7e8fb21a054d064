/*
 * Exposes a string Id together with a Range value.
 */
using Elvera.Common.Data;

namespace Elvera.Utils
{
    public interface IRangeObject
    {
        string Id { get; }
        Range Range { get; }
    }
}
