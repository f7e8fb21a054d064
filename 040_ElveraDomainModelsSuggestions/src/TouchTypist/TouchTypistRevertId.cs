/*
 * Wraps an int so that revert identifiers get their own distinct type.
 */
namespace Elvera.Domain.Models.Suggestions.TouchTypist {
    public readonly record struct TouchTypistRevertId(int Value);
}
