/*
 * Immutable name and one-line description of a Premium feature shown on the plans page.
 */
namespace Elvera.Desktop.UI.Onboarding.ViewModels
{
    public struct PremiumTrait
    {
        public PremiumTrait(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; }
        public string Description { get; }
    }
}
