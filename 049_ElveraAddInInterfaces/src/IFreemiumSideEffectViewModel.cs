/*
 * Extends ISideEffectViewModel with a Subject, so the same member is used both to push and to
 * subscribe to Func<Task> values.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;
    using System.Reactive;
    using System.Reactive.Subjects;
    using System.Threading.Tasks;

    public interface IFreemiumSideEffectViewModel : ISideEffectViewModel
    {
        Subject<Func<Task>> ShowAdvancedWithUndoButton { get; } // Observable<Func<Task>>, receives undo action
    }
}
