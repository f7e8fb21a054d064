using Elvera.Common.Parallel.Tasks;

namespace Elvera.Utils.Dispatching
{
    /// <summary>
    /// Lets one call through per window: the first IsThrottling returns false and opens a window
    /// of the given length, during which it returns true.
    /// </summary>
    public sealed class ThrottleDispatcher
    {
        private readonly ITaskRunner _taskRunner;
        private readonly int _delayMilliseconds;
        private readonly object _lock = new object();
        private bool _isThrottling;

        public ThrottleDispatcher(ITaskRunner taskRunner, int delayMilliseconds)
        {
            _taskRunner = taskRunner;
            _delayMilliseconds = delayMilliseconds;
        }

        public bool IsThrottling()
        {
            lock (_lock)
            {
                if (_isThrottling)
                {
                    return true;
                }

                _isThrottling = true;
            }

            _taskRunner.Delay(_delayMilliseconds).ContinueWith(_ =>
            {
                lock (_lock)
                {
                    _isThrottling = false;
                }
            });
            return false;
        }
    }
}
