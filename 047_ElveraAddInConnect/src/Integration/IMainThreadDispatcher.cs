/*
 * Runs delegates on the main thread: blocking, queued at a priority, or as a retry.
 */
using System;
using System.Windows.Threading;

namespace Elvera.AddIn.Connect.Integration;

public interface IMainThreadDispatcher
{
	T Invoke<T>(Func<T> func);

	DispatcherOperation BeginInvoke<T>(DispatcherPriority priority, Func<T> func);

	T WithMainThreadFallback<T>(Func<T> func);
}
