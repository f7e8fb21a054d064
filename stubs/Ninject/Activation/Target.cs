// Stand-in for Ninject's injection target (Ninject is not served): the constructor parameter that a
// request serves; Member is the constructor, so Member.DeclaringType is the class being built.
using System.Reflection;

namespace Ninject.Activation
{
    public class Target
    {
        internal Target(MemberInfo member)
        {
            Member = member;
        }

        public MemberInfo Member { get; }
    }
}
