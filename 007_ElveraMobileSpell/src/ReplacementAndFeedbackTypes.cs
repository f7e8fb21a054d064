/*
 * Byte-backed codes exchanged with the native engine; member order fixes each value.
 */
namespace Elvera.MobileSpell
{
    public enum ReplacementType : byte
    {
        autocorrect,
        completion,
        synonym
    }

    public enum FeedbackType : byte
    {
        autocorrect,
        completion
    }
}
