using System.Threading.Tasks;

namespace Elvera.Desktop.Main.UserInterface.InlineCard
{
    /// <summary>
    /// A borderless window beside the attached field that shows one card.
    /// </summary>
    public interface ICardWindow
    {
        object DataContext { get; set; }

        Task ShowAnimated();

        void CloseAnimated();

        /// <summary>
        /// Makes the window the active one, so its card takes the keyboard.
        /// </summary>
        bool Activate();
    }
}
