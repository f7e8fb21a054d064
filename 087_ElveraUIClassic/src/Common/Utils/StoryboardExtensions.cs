using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;

namespace Elvera.UI.Classic.Common.Utils {
    public static class StoryboardExtensions {
        /// <summary>
        /// Starts the storyboard on the element; the task ends when the storyboard completes. A
        /// missing storyboard (a resource that is not there) completes at once.
        /// </summary>
        public static Task BeginAsync(this Storyboard storyboard, FrameworkElement target) {
            if (storyboard is null) {
                return Task.CompletedTask;
            }

            var completion = new TaskCompletionSource<bool>();
            storyboard.Completed += (_, _) => completion.TrySetResult(true);
            storyboard.Begin(target);
            return completion.Task;
        }
    }
}
