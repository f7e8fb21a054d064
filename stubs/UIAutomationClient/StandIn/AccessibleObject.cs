// Stand-in for the Windows host API: the MSAA/IAccessible2 view of the in-memory element tree,
// as oleacc and an application such as a browser serve it.
using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace UIAutomationClient.StandIn
{
    /// <summary>
    /// A node's accessible object as a COM object: the caller casts it to an interface declared
    /// anywhere, and the cast holds when the node answers that interface's id (IAccessible and
    /// IServiceProvider always; IAccessible2 where the application answers it; IAccessibleText
    /// where it also has text). Calls are answered by member name.
    /// </summary>
    internal sealed class AccessibleObject : RealProxy, IRemotingTypeInfo
    {
        internal static readonly Guid IID_IAccessible = new Guid("618736E0-3C3D-11CF-810C-00AA00389B71");
        internal static readonly Guid IID_IServiceProvider = new Guid("6D5140C1-7436-11CE-8034-00AA006009FA");
        internal static readonly Guid IID_IAccessible2 = new Guid("E89F726E-C4F4-4C19-BB19-B647D7FA8478");
        internal static readonly Guid IID_IAccessibleText = new Guid("24FD2FFB-3AAD-4A08-8335-A3AD89C0FB4B");
        private const int E_NOINTERFACE = unchecked((int)0x80004002);
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        internal AccessibleObject(UiNode node)
            : base(typeof(MarshalByRefObject))
        {
            Node = node;
        }

        internal UiNode Node { get; }

        public string TypeName { get; set; } = "IAccessible";

        /// <summary>The node behind an accessible object of this stand-in, or null.</summary>
        internal static UiNode NodeOf(object accessible) =>
            accessible != null && RemotingServices.IsTransparentProxy(accessible)
                ? (RemotingServices.GetRealProxy(accessible) as AccessibleObject)?.Node
                : null;

        public bool CanCastTo(Type fromType, object o) => fromType.IsInterface && Answers(fromType.GUID);

        private bool Answers(Guid iid) =>
            iid == IID_IAccessible || iid == IID_IServiceProvider
            || (Node.Accessible2 && (iid == IID_IAccessible2 || (iid == IID_IAccessibleText && Node.Text != null)));

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var args = (object[])call.Args.Clone();
            try
            {
                var result = Answer(call.MethodName, args);
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
            catch (Exception e)
            {
                return new ReturnMessage(e, call);
            }
        }

        private object Answer(string member, object[] args)
        {
            switch (member)
            {
                case "get_accParent":
                    return Node.Parent?.Accessible.GetTransparentProxy();
                case "get_accChildCount":
                    return Node.Children.Count;
                case "get_attributes":
                    return Node.Attributes;
                case "attributes":
                    var attributes = Node.GetTextAttributes((int)args[0], out var start, out var end);
                    args[1] = start;
                    args[2] = end;
                    return attributes;
                case "accLocation":
                    var rect = Node.BoundingRectangle;
                    args[0] = rect.left;
                    args[1] = rect.top;
                    args[2] = rect.right - rect.left;
                    args[3] = rect.bottom - rect.top;
                    return null;
                case "QueryService":
                    // A node that answers IAccessible2 serves it under its own id.
                    if ((Guid)args[0] == IID_IAccessible2 && Answers((Guid)args[1]))
                    {
                        args[2] = GetTransparentProxy();
                        return null;
                    }

                    throw new COMException("No such service", E_NOINTERFACE);
                case "Equals":
                    return NodeOf(args[0]) == Node;
                case "GetHashCode":
                    return Node.GetHashCode();
                case "ToString":
                    return Node.ToString();
                default:
                    throw new COMException(member, E_NOTIMPL);
            }
        }
    }
}
