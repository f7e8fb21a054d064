using System.Reflection;
using System.Resources;

#if   DEBUG
	[assembly: AssemblyConfiguration ("Debug")]
#elif UNITTEST
	[assembly: AssemblyConfiguration ("UnitTest")]
#elif RELEASE
	[assembly: AssemblyConfiguration ("Release")]
#else
	[assembly: AssemblyConfiguration ("Unknown")]
#endif
