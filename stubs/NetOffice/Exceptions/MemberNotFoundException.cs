// Stand-in for Office's object model: the error a call to a member its object lacks gives.
using System.Runtime.InteropServices;

namespace NetOffice.Exceptions
{
    /// <summary>
    /// Thrown when a wrapper is asked for a member that the object under it does not have, as
    /// COM's dispatch answers DISP_E_MEMBERNOTFOUND.
    /// </summary>
    public class MemberNotFoundException : COMException
    {
        public const int DispEMemberNotFound = unchecked((int)0x80020003);

        public MemberNotFoundException(string member, object proxy)
            : base($"Member not found: '{member}' on {(proxy == null ? "a released object" : proxy.GetType().Name)}.", DispEMemberNotFound)
        {
        }
    }
}
