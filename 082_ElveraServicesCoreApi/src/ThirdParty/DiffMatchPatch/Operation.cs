/*
 * Three diff segment kinds: removed, added, or unchanged text.
 */
namespace Elvera.Services.CoreApi.ThirdParty.DiffMatchPatch
{
    public enum Operation
    {
        DELETE,
        INSERT,
        EQUAL
    }
}
