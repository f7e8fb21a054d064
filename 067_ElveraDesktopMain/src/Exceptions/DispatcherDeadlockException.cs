/*
 * Exception type deriving from ApplicationException, with no members of its own.
 */
using System;

namespace Elvera.Desktop.Main.Exceptions;

public class DispatcherDeadlockException : ApplicationException
{
}
