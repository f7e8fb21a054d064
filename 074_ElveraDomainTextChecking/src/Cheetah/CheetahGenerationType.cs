/*
 * Distinguishes two generation kinds, Compose and Rephrase, as a plain enum.
 */
using Elvera.Domain.Models.Suggestions;
using Elvera.Domain.Models.Transforms;

namespace Elvera.Domain.TextChecking.Cheetah
{
    public enum CheetahGenerationType
    {
        Compose,
        Rephrase
    }
}
