namespace System.Runtime.CompilerServices
{
	using System;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Indicates that the declaring code abides by specific <see href="https://github.com/dotnet/csharplang/blob/main/proposals/csharp-11.0/low-level-struct-improvements.md#validation-rules">C# 11 Ref Safety Validation Rules</see> and should be considered for validation.
	/// </summary>
	[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
	internal sealed class RefSafetyRulesAttribute : Attribute
	{
		/// <summary>
		/// Version of the ref safety rules the module was compiled under.
		/// </summary>
		public readonly int Version;
		public RefSafetyRulesAttribute(int b) => this.Version = b;
	}
}
