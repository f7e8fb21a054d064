using System;
using System.IO;
using System.Reflection;

namespace ChildProcessRunner
{
    /// <summary>
    /// ChildProcessRunner.exe ASSEMBLY TYPE METHOD: loads the assembly from this program's folder and
    /// runs the public static method without arguments; prints what it returns. Exit code 1 and the
    /// exception when it throws.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            try
            {
                var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, args[0]));
                var result = assembly.GetType(args[1], true).GetMethod(args[2]).Invoke(null, null);
                Console.Write(result);
                return 0;
            }
            catch (TargetInvocationException ex)
            {
                Console.Write(ex.InnerException);
                return 1;
            }
        }
    }
}
