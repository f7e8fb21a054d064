/*
 * Controls, per thread, the COM message filter that retries calls a busy COM server rejects.
 * runWithEnabled and enableForCurrentThread pass the current thread to Impl.retainFilter, then to
 * releaseFilter once a callback returns or when the returned scope is disposed, so the two calls
 * come in pairs. Per-thread state lives in the shared filterState dictionary, which maps each
 * Thread to a RetryMessageFilter and an int counter. Helper functions build a first entry with
 * count 1 or 0, or pass the existing entry to updateFn with a plus-one or minus-one step.
 * RetryMessageFilter registers or revokes the single shared DefaultMessageFilter through
 * CoRegisterMessageFilter, and InteropState's static constructor creates that filter, the logger
 * and the dictionary.
 */
namespace Elvera.Interop
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Tracing;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Control;
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Linq;
    using Microsoft.FSharp.Reflection;
    
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static partial class RetryFilter
    {
        /// <summary>
        /// The unit argument is ignored. retainFilter runs before the try block, so if it throws,
        /// releaseFilter is not called. Once retainFilter succeeds, the finally block releases the
        /// same thread even when f throws, and that exception then propagates with no result.
        /// </summary>
        [CompilationArgumentCounts(new int[] {
                1, 
                1})]
        public static T runWithEnabled<T>(FSharpFunc<Unit, T> f, Unit unitVar1)
        {
            // The thread is read once, so retainFilter and releaseFilter both receive the same
            // Thread object.
            var thread = Thread.CurrentThread;
            RetryFilter.Impl.retainFilter(thread);
            T result;
            try
            {
                // F# represents the unit value as null, so null is passed as the argument.
                result = f.Invoke(null);
            }
            finally
            {
                // Runs whether f returns or throws, which keeps it paired with the retainFilter
                // call above.
                RetryFilter.Impl.releaseFilter(thread);
            }
            return result;
        }
        /// <summary>
        /// The caller owns the returned scope and must dispose it, for example with a using block,
        /// to balance the retainFilter call made here.
        /// </summary>
        public static IDisposable enableForCurrentThread()
        {
            var thread = Thread.CurrentThread;
            RetryFilter.Impl.retainFilter(thread);
            return new RetryFilter.FilterScope(thread);
        }
        
        [System.Runtime.CompilerServices.SpecialName()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        [System.Serializable()]
        internal sealed partial class FilterScope : IDisposable
        {
            /// <summary>
            /// The thread retained when the scope was created. Dispose releases this thread, not
            /// whichever thread happens to call Dispose.
            /// </summary>
            public Thread thread;
            void System.IDisposable.Dispose()
            {
                RetryFilter.Impl.releaseFilter(this.thread);
            }
        }
        
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
        [Microsoft.FSharp.Core.AutoOpen()]
        internal static partial class Impl
        {
            /// <summary>
            /// Every caller gets the same dictionary instance, stored in InteropState. It is shared
            /// by all threads and maps each Thread key to a RetryMessageFilter and an int counter.
            /// </summary>
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Value)]
            internal static ConcurrentDictionary<Thread, Tuple<MessageFilterImpl.RetryMessageFilter, int>> filterState
            {
                get
                {
                    return InteropSupport.InteropState.FilterStates;
                }
            }
            
            [System.Runtime.CompilerServices.SpecialName()]
            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
            [System.Serializable()]
            internal static class FilterEnabler
            {
                /// <summary>
                /// Builds a first state of a new filter with count 1, after passing both to
                /// updateFilterState. The thread argument is not used, so each call creates a fresh
                /// filter.
                /// </summary>
                internal static Tuple<MessageFilterImpl.RetryMessageFilter, int> Invoke(Thread thread)
                {
                    var filter = new MessageFilterImpl.RetryMessageFilter();
                    RetryFilter.Impl.updateFilterState(filter, 1);
                    return new Tuple<MessageFilterImpl.RetryMessageFilter, int>(filter, 1);
                }
            }
            
            [System.Serializable()]
            internal sealed class IncrementFunc : FSharpFunc<int, int>
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                internal IncrementFunc()
                {
                }
                /// <summary>
                /// Adds one to the counter; for example, 2 becomes 3.
                /// </summary>
                public override int Invoke(int x)
                {
                    return x + 1;
                }
            }
            
            [System.Runtime.CompilerServices.SpecialName()]
            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
            [System.Serializable()]
            internal static class IncrementFilterState
            {
                /// <summary>
                /// Keeps the existing filter and passes it, the thread and the current count to
                /// updateFn together with IncrementFunc. The tuple returned is whatever updateFn
                /// returns.
                /// </summary>
                internal static Tuple<MessageFilterImpl.RetryMessageFilter, int> Invoke(Thread thread, Tuple<MessageFilterImpl.RetryMessageFilter, int> state)
                {
                    return RetryFilter.Impl.updateFn<int, Thread, MessageFilterImpl.RetryMessageFilter>(new RetryFilter.Impl.IncrementFunc(), thread, state.Item1, state.Item2);
                }
            }
            
            [System.Runtime.CompilerServices.SpecialName()]
            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
            [System.Serializable()]
            internal static class FilterDisabler
            {
                /// <summary>
                /// Works like FilterEnabler but starts the count at 0: a new filter is created and
                /// passed to updateFilterState with 0. The thread argument is not used.
                /// </summary>
                internal static Tuple<MessageFilterImpl.RetryMessageFilter, int> Invoke(Thread thread)
                {
                    var filter = new MessageFilterImpl.RetryMessageFilter();
                    RetryFilter.Impl.updateFilterState(filter, 0);
                    return new Tuple<MessageFilterImpl.RetryMessageFilter, int>(filter, 0);
                }
            }
            
            [System.Serializable()]
            internal sealed class DecrementFunc : FSharpFunc<int, int>
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                internal DecrementFunc()
                {
                }
                /// <summary>
                /// Subtracts one with no lower bound here, so a count of 0 becomes -1.
                /// </summary>
                public override int Invoke(int x)
                {
                    return x - 1;
                }
            }
            
            [System.Runtime.CompilerServices.SpecialName()]
            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
            [System.Serializable()]
            internal static class DecrementFilterState
            {
                /// <summary>
                /// Mirrors IncrementFilterState but passes DecrementFunc, so updateFn receives the
                /// existing filter and count with a minus-one step.
                /// </summary>
                internal static Tuple<MessageFilterImpl.RetryMessageFilter, int> Invoke(Thread thread, Tuple<MessageFilterImpl.RetryMessageFilter, int> state)
                {
                    return RetryFilter.Impl.updateFn<int, Thread, MessageFilterImpl.RetryMessageFilter>(new RetryFilter.Impl.DecrementFunc(), thread, state.Item1, state.Item2);
                }
            }
        }
    }
    
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    internal static partial class MessageFilterImpl
    {
        /// <summary>
        /// This OLE call registers a message filter for the calling thread and writes the
        /// previously registered filter into the second argument. It returns an HRESULT, where 0 is
        /// S_OK.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "CoRegisterMessageFilter")]
        internal static extern int CoRegisterMessageFilter(MessageFilterImpl.IMessageFilter lpMessageFilter, ref MessageFilterImpl.IMessageFilter lplpMessageFilter);
        /// <summary>
        /// The logger shared through InteropState; RetryRejectedCall writes to it when a rejected
        /// call has waited past 3000 ms.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        internal static Elvera.Logging.ILoggerEx log
        {
            get
            {
                return InteropSupport.InteropState.Logger;
            }
        }
        /// <summary>
        /// The single DefaultMessageFilter instance from InteropState, so every thread that
        /// registers gets this same object.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        internal static MessageFilterImpl.IMessageFilter messageFilterImpl
        {
            get
            {
                return InteropSupport.InteropState.MessageFilter;
            }
        }
        /// <summary>
        /// Registers the shared filter for the calling thread and returns the raw HRESULT. The
        /// previous filter returned through iMessageFilter is discarded, so it is never restored.
        /// </summary>
        internal static int tryRegisterFilter()
        {
            MessageFilterImpl.IMessageFilter iMessageFilter = null;
            return MessageFilterImpl.CoRegisterMessageFilter(MessageFilterImpl.messageFilterImpl, ref iMessageFilter);
        }
        internal static int tryUnregisterFilter()
        {
            MessageFilterImpl.IMessageFilter iMessageFilter = null;
            // Passing null revokes the calling thread's message filter.
            return MessageFilterImpl.CoRegisterMessageFilter(null, ref iMessageFilter);
        }
        
        /// <summary>
        /// Managed form of the COM INTERFACEINFO structure passed to HandleInComingCall. Its field
        /// order and Pack = 4 set the native layout, so the fields must not be reordered.
        /// </summary>
        [Microsoft.FSharp.Core.StructAttribute()]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
        [System.Serializable()]
        internal struct INTERFACEINFO : System.IEquatable<MessageFilterImpl.INTERFACEINFO>, System.Collections.IStructuralEquatable
        {
            /// <summary>
            /// Marshalled as an IUnknown pointer to the object that receives the incoming call.
            /// </summary>
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            internal object punk;
            internal System.Guid InterfaceId;
            /// <summary>
            /// Number of the method being called on that interface.
            /// </summary>
            internal System.UInt16 wMethod;

            public int GetHashCode(System.Collections.IEqualityComparer comp)
            {
                int hash = 0;
                // Hashing starts from 0 and folds in wMethod, then InterfaceId, then punk, each
                // step adding the constant, the field's hash and shifted forms of the running
                // hash. For wMethod = 5 the first step gives -1640531527 + (5 + 0 + 0) =
                // -1640531522.
                hash = -1640531527 + (this.wMethod + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<System.Guid>(comp, this.InterfaceId) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<object>(comp, this.punk) + ((hash << 6) + (hash >> 2)));
                return hash;
            }
            /// <summary>
            /// Hashes through the F# generic equality comparer.
            /// </summary>
            public override int GetHashCode()
            {
                return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }
            public bool Equals(object obj, System.Collections.IEqualityComparer comp)
            {
                // Any argument that is not an INTERFACEINFO, including null, compares unequal.
                if (!(obj is MessageFilterImpl.INTERFACEINFO))
                {
                    return false;
                }
                var other = (MessageFilterImpl.INTERFACEINFO)obj;
                // All three fields must match: punk and InterfaceId go through the supplied
                // comparer, and wMethod is compared directly.
                return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<object>(comp, this.punk, other.punk)
                    && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<System.Guid>(comp, this.InterfaceId, other.InterfaceId)
                    && this.wMethod == other.wMethod;
            }
            public bool Equals(MessageFilterImpl.INTERFACEINFO obj)
            {
                // Uses F# ER-mode generic equality for punk and InterfaceId instead of a comparer
                // supplied by the caller.
                return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<object>(this.punk, obj.punk)
                    && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<System.Guid>(this.InterfaceId, obj.InterfaceId)
                    && this.wMethod == obj.wMethod;
            }
            public override bool Equals(object obj)
            {
                if (!(obj is MessageFilterImpl.INTERFACEINFO))
                {
                    return false;
                }
                return this.Equals((MessageFilterImpl.INTERFACEINFO)obj);
            }
        }
        
        /// <summary>
        /// The policy registered on every thread: it accepts all incoming calls, retries rejected
        /// outgoing calls with lengthening waits until it cancels them, and keeps waiting while
        /// messages are pending.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName()]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        [System.Serializable()]
        internal sealed class DefaultMessageFilter : MessageFilterImpl.IMessageFilter
        {
            int MessageFilterImpl.IMessageFilter.HandleInComingCall([System.Runtime.InteropServices.InAttribute()] uint dwCallType, [System.Runtime.InteropServices.InAttribute()] IntPtr htaskCaller, [System.Runtime.InteropServices.InAttribute()] uint dwTickCount, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] MessageFilterImpl.INTERFACEINFO[] lpInterfaceInfo)
            {
                // 0 is SERVERCALL_ISHANDLED, so every incoming call is accepted whatever
                // lpInterfaceInfo holds.
                return 0;
            }
            /// <summary>
            /// dwTickCount is the number of milliseconds since the call was first made. Under COM,
            /// -1 cancels the call, and a value of 100 or more waits that many milliseconds before
            /// retrying. Traced through the branches: 50 gives 100, 1500 gives 1500, 8000 logs and
            /// gives 3000, and 12000 logs and gives -1.
            /// </summary>
            int MessageFilterImpl.IMessageFilter.RetryRejectedCall([System.Runtime.InteropServices.InAttribute()] IntPtr htaskCallee, [System.Runtime.InteropServices.InAttribute()] uint dwTickCount, [System.Runtime.InteropServices.InAttribute()] uint dwRejectType)
            {
                if (dwTickCount <= 100u)
                {
                    return 100;
                }
                else if (100u < dwTickCount && dwTickCount <= 3000u)
                {
                    // Between 101 and 3000 ms the wait equals the time already spent, so each
                    // retry roughly doubles the total elapsed time.
                    return (int)dwTickCount;
                }
                else if (dwTickCount > 10000u)
                {
                    // Past 10000 ms the call is abandoned, and the caller receives the
                    // rejected-call error.
                    MessageFilterImpl.log.Debug<uint, uint>("! RetryRejectedCall: {0}, {1}", dwTickCount, dwRejectType);
                    return -1;
                }
                else
                {
                    // From 3001 to 10000 ms the call is retried every 3 seconds, and each attempt
                    // is logged.
                    MessageFilterImpl.log.Debug<uint, uint>("RetryRejectedCall: {0}, {1}", dwTickCount, dwRejectType);
                    return 3000;
                }
            }
            int MessageFilterImpl.IMessageFilter.MessagePending([System.Runtime.InteropServices.InAttribute()] IntPtr htaskCallee, [System.Runtime.InteropServices.InAttribute()] uint dwTickCount, [System.Runtime.InteropServices.InAttribute()] uint dwPendingType)
            {
                // 1 is PENDINGMSG_WAITNOPROCESS: keep waiting for the reply without dispatching
                // the pending message.
                return 1;
            }
        }
        
        /// <summary>
        /// Imports the COM IMessageFilter interface by its IID. The method order must match the
        /// native vtable, and PreserveSig hands each int return straight to COM instead of turning
        /// it into an exception.
        /// </summary>
        [Microsoft.FSharp.Core.InterfaceAttribute()]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
        [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
        [System.Runtime.InteropServices.GuidAttribute("00000016-0000-0000-C000-000000000046")]
        [System.Runtime.InteropServices.ComConversionLossAttribute()]
        [System.Runtime.InteropServices.ComImport()]
        internal interface IMessageFilter
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            int HandleInComingCall([System.Runtime.InteropServices.InAttribute()] uint dwCallType, [System.Runtime.InteropServices.InAttribute()] IntPtr htaskCaller, [System.Runtime.InteropServices.InAttribute()] uint dwTickCount, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] MessageFilterImpl.INTERFACEINFO[] lpInterfaceInfo);
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            int RetryRejectedCall([System.Runtime.InteropServices.InAttribute()] IntPtr htaskCallee, [System.Runtime.InteropServices.InAttribute()] uint dwTickCount, [System.Runtime.InteropServices.InAttribute()] uint dwRejectType);
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            int MessagePending([System.Runtime.InteropServices.InAttribute()] IntPtr htaskCallee, [System.Runtime.InteropServices.InAttribute()] uint dwTickCount, [System.Runtime.InteropServices.InAttribute()] uint dwPendingType);
        }
        
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
        [System.Serializable()]
        internal partial class RetryMessageFilter
        {
            /// <summary>
            /// Becomes true after a TryEnable that returns 0 and false after a TryDisable that
            /// returns 0. Any other result leaves it as it was.
            /// </summary>
            internal bool isEnabled;
            internal FSharpOption<Thread> thread;
            /// <summary>
            /// Calls checkThread first, then registers the shared filter for the calling thread.
            /// Only 0 marks the filter as enabled; any other HRESULT, including other success
            /// codes, is returned without changing isEnabled, so callers must check the result.
            /// </summary>
            internal int TryEnable()
            {
                var myself = this;
                myself.checkThread();
                int hr;
                MessageFilterImpl.IMessageFilter iMessageFilter = null;
                hr = MessageFilterImpl.CoRegisterMessageFilter(MessageFilterImpl.messageFilterImpl, ref iMessageFilter);
                if (hr == 0)
                {
                    this.isEnabled = true;
                }
                return hr;
            }
            internal int TryDisable()
            {
                var myself = this;
                myself.checkThread();
                int hr;
                MessageFilterImpl.IMessageFilter iMessageFilter = null;
                // Revokes the filter by registering null. The previous filter reported by COM is
                // dropped, not restored.
                hr = MessageFilterImpl.CoRegisterMessageFilter(null, ref iMessageFilter);
                if (hr == 0)
                {
                    this.isEnabled = false;
                }
                return hr;
            }
        }
    }
}

namespace InteropSupport
{
    /// <summary>
    /// Holds process-wide state used by RetryFilter and MessageFilterImpl. The static constructor
    /// builds it once, so the logger, the filter and the dictionary exist before any accessor reads
    /// them.
    /// </summary>
    internal static class InteropState
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly Elvera.Logging.ILoggerEx Logger;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly Elvera.Interop.MessageFilterImpl.IMessageFilter MessageFilter;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<System.Threading.Thread, System.Tuple<Elvera.Interop.MessageFilterImpl.RetryMessageFilter, int>> FilterStates;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static int Reserved;

        static InteropState()
        {
            Logger = Elvera.Logging.Logging.GetLogger("Elvera.Interop.MessageFilterImpl");
            // One instance serves all threads; DefaultMessageFilter has no fields.
            MessageFilter = new Elvera.Interop.MessageFilterImpl.DefaultMessageFilter();
            // A concurrent dictionary, because several threads may retain or release their state
            // at the same time.
            FilterStates = new System.Collections.Concurrent.ConcurrentDictionary<System.Threading.Thread, System.Tuple<Elvera.Interop.MessageFilterImpl.RetryMessageFilter, int>>();
        }
        
        /// <summary>
        /// Wraps a Func&lt;T&gt; as an F# unit -&gt; T function so C# delegates can be passed to
        /// runWithEnabled. Invoke ignores its unit argument.
        /// </summary>
        [System.Serializable()]
        internal sealed class FuncAdapter<T> : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, T>
        {
            public System.Func<T> Function;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal FuncAdapter(System.Func<T> fn)
            {
                this.Function = fn;
            }
            public override T Invoke(Microsoft.FSharp.Core.Unit unitVar)
            {
                return this.Function();
            }
        }
        
        /// <summary>
        /// Wraps an Action as an F# unit -&gt; unit function so it can be passed to runWithEnabled.
        /// </summary>
        [System.Serializable()]
        internal sealed class ActionAdapter : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
        {
            public System.Action action;
            [System.Diagnostics.DebuggerNonUserCode()]
            internal ActionAdapter(System.Action action)
            {
                this.action = action;
            }
            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar)
            {
                this.action();
                // Returns null because F# represents the unit value as null.
                return null;
            }
        }
    }
}
