// Stand-in for Office's object model (NetOffice's shape, as the add-in calls it): no Office is
// installed here, so each wrapper stands over an in-memory object of NetOffice.StandIn.
using System;
using System.Runtime.InteropServices;
using NetOffice.Exceptions;

namespace NetOffice
{
    /// <summary>
    /// A wrapper over one object of the host (its proxy). Several wrappers may stand over the same
    /// proxy; == and EqualsOnServer compare the proxies, as COM identity does. A disposed wrapper
    /// can no longer reach its proxy.
    /// </summary>
    public class COMObject : IDisposable
    {
        private object underlyingObject;

        public COMObject(COMObject parentObject, object comProxy)
        {
            ParentObject = parentObject;
            underlyingObject = comProxy;
        }

        /// <summary>
        /// A second wrapper over the proxy of replacedObject, with the same parent.
        /// </summary>
        public COMObject(COMObject replacedObject)
            : this(replacedObject?.ParentObject, replacedObject?.UnderlyingObject)
        {
        }

        public COMObject ParentObject { get; set; }

        public object UnderlyingObject
        {
            get
            {
                if (IsDisposed)
                {
                    throw new InvalidComObjectException("COM object that has been separated from its underlying RCW cannot be used.");
                }

                return underlyingObject;
            }
        }

        public bool IsDisposed { get; private set; }

        public bool IsCurrentlyDisposing { get; private set; }

        public bool EqualsOnServer(COMObject other)
        {
            return !(other is null) && ReferenceEquals(UnderlyingObject, other.UnderlyingObject);
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsCurrentlyDisposing = true;
            OnDispose();
            underlyingObject = null;
            IsDisposed = true;
            IsCurrentlyDisposing = false;
        }

        public void ReleaseCOMProxy()
        {
            Dispose();
        }

        /// <summary>Lets a wrapper free what its proxy holds for it (a live range, for one).</summary>
        protected virtual void OnDispose()
        {
        }

        /// <summary>
        /// The proxy as the type a member needs; a proxy of another kind does not have the member,
        /// as a dispatch call to it would fail.
        /// </summary>
        protected T Proxy<T>(string member) where T : class
        {
            return UnderlyingObject as T ?? throw new MemberNotFoundException(member, underlyingObject);
        }

        public static bool operator ==(COMObject left, COMObject right)
        {
            if (left is null || right is null)
            {
                return left is null && right is null;
            }

            return ReferenceEquals(left.UnderlyingObject, right.UnderlyingObject);
        }

        public static bool operator !=(COMObject left, COMObject right)
        {
            return !(left == right);
        }
    }
}
