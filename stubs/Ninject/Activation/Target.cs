// Stand-in for Ninject's injection target (Ninject is not served): the constructor parameter that a
// request serves; Member is the constructor, so Member.DeclaringType is the class being built.
using System.Reflection;

namespace Ninject.Activation
{
    public class Target
    {
        internal Target(MemberInfo member, ParameterInfo parameter)
        {
            Member = member;
            Parameter = parameter;
        }

        public MemberInfo Member { get; }

        internal ParameterInfo Parameter { get; }
    }
}
