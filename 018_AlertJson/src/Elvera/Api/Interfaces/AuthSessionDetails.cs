/*
 * Represents the outcome of an auth session as a closed union with three cases. An established
 * session carries AuthDetails, AuthUserData, DapiUserData and SubscriptionUserData. A status error
 * wraps one AuthStatusError, and a network error has no data. Callers create values through the
 * static New… factories or the shared AuthSessionNetError property, then branch on the Is… flags,
 * on Tag, or by type-testing the nested case classes. Tag fixes the case order 0, 1, 2, which
 * comparison checks before any payload, and equality, hashing and comparison all dispatch on the
 * concrete case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;
namespace Elvera.Api.Interfaces
{
  /// <summary>Summary of a session with the auth service.</summary>
  [global::System.Serializable]
  [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
  [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
  public abstract class AuthSessionDetails : IEquatable<AuthSessionDetails>, IStructuralEquatable, IComparable<AuthSessionDetails>, IComparable, IStructuralComparable
  {
    /// <summary>
    /// Shared instance for the network-error case. Because that case has no payload, the
    /// AuthSessionNetError property always hands out this one object instead of allocating.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    internal readonly static global::Elvera.Api.Interfaces.AuthSessionDetails _unique_AuthSessionNetError = new _AuthSessionNetError();
    /// <summary>
    /// An internal constructor keeps derivation inside this assembly, so outside code cannot add
    /// cases to the union.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal AuthSessionDetails() : base()
    {
    }
    /// <summary>
    /// Factory for case 0. It stores the four arguments as given in a new
    /// AuthSessionStatusEstablished, with no null checks.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
    public static global::Elvera.Api.Interfaces.AuthSessionDetails NewAuthSessionStatusEstablished(global::Elvera.Auth.Interfaces.AuthDetails item1, global::Elvera.Auth.Data.AuthUserData item2, global::Elvera.Auth.Data.DapiUserData item3, global::Elvera.Api.Data.SubscriptionUserData item4)
    {
      return new global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished(item1, item2, item3, item4);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsAuthSessionStatusEstablished
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      get
      {
        return this is global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished;
      }
    }
    /// <summary>
    /// Factory for case 1. It allocates on every call, so two errors with equal items are equal
    /// under Equals but are different references.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
    public static global::Elvera.Api.Interfaces.AuthSessionDetails NewAuthSessionStatusError(global::Elvera.Auth.Interfaces.AuthStatusError item)
    {
      return new global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError(item);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsAuthSessionStatusError
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      get
      {
        return this is global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static global::Elvera.Api.Interfaces.AuthSessionDetails AuthSessionNetError
    {
      // Returns the shared singleton, so repeated access never creates a new network-error value.
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)]
      get
      {
        return global::Elvera.Api.Interfaces.AuthSessionDetails._unique_AuthSessionNetError;
      }
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsAuthSessionNetError
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      get
      {
        return this is global::Elvera.Api.Interfaces.AuthSessionDetails._AuthSessionNetError;
      }
    }
    /// <summary>
    /// The case number comes from type tests: network error is 2, status error is 1 and anything
    /// else is 0. Comparison subtracts these numbers, so established sorts before status error,
    /// which sorts before network error.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Tag
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      get
      {
        return this is global::Elvera.Api.Interfaces.AuthSessionDetails._AuthSessionNetError ? 2 : this is global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError ? 1 : 0;
      }
    }
    /// <summary>
    /// Backs the DebuggerDisplay attribute on this class and its cases. It formats the value with
    /// FSharp.Core's %A structured printer.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Runtime.CompilerServices.SpecialName]
    internal object __DebugDisplay()
    {
      return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Api.Interfaces.AuthSessionDetails, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Api.Interfaces.AuthSessionDetails, string>, global::Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
    }
    
    /// <summary>
    /// Uses the same FSharp.Core structured printer as the debugger display, but with the %+A
    /// format string.
    /// </summary>
    public override string ToString()
    {
      return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Api.Interfaces.AuthSessionDetails, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::Elvera.Api.Interfaces.AuthSessionDetails, string>, global::Microsoft.FSharp.Core.Unit, string, string, global::Elvera.Api.Interfaces.AuthSessionDetails>("%+A")).Invoke(this);
    }
    
    /// <summary>
    /// Orders values first by case and then, within one case, by payload. A null value sorts before
    /// any value.
    /// </summary>
    public int CompareTo(global::Elvera.Api.Interfaces.AuthSessionDetails obj)
    {
      if ((object)this == null)
      {
        // Two nulls compare as 0, and null against a value gives -1.
        return !((object)obj == null) ? -1 : 0;
      }
      else if ((object)obj == null)
      {
        return 1;
      }
      else
      {
        int thisTag = this.Tag;
        int objTag = obj.Tag;
        // Different cases compare by tag difference. For example, established (0) against network
        // error (2) gives 0 - 2 = -2, so callers should rely only on the sign.
        if (thisTag != objTag)
        {
          return thisTag - objTag;
        }
        if (this is global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished)
        {
          // Ordering of the established payload is handed to
          // ComparisonHelpers.CompareAuthSessionDetails, with null as the third argument.
          return global::AlertJson.ComparisonHelpers.CompareAuthSessionDetails(this, obj, null);
        }
        if (this is global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError)
        {
          global::Elvera.Auth.Interfaces.AuthStatusError thisItem = ((global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError)this).item;
          global::Elvera.Auth.Interfaces.AuthStatusError objItem = ((global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError)obj).item;
          // Both sides are status errors here, so the casts hold. The items compare with
          // FSharp.Core's generic comparer.
          return thisItem.CompareTo((object)objItem, LanguagePrimitives.GenericComparer);
        }
        // Only the network-error case reaches this point. It has no payload, so two such values
        // rank equal.
        return 0;
      }
    }
    
    /// <summary>
    /// Casts without a type check. A null argument becomes a null AuthSessionDetails and yields 1,
    /// while an object of another type throws InvalidCastException.
    /// </summary>
    public int CompareTo(object obj)
    {
      return this.CompareTo((global::Elvera.Api.Interfaces.AuthSessionDetails)obj);
    }
    
    /// <summary>
    /// Follows the same ordering rules as the typed CompareTo, but passes the caller's comparer
    /// into the payload comparison instead of the generic one.
    /// </summary>
    public int CompareTo(object obj, IComparer comp)
    {
      global::Elvera.Api.Interfaces.AuthSessionDetails authSessionDetails = (global::Elvera.Api.Interfaces.AuthSessionDetails)obj;
      if ((object)this == null)
      {
        return !((object)authSessionDetails == null) ? -1 : 0;
      }
      else if ((object)authSessionDetails == null)
      {
        return 1;
      }
      else
      {
        int thisTag = this.Tag;
        int objTag = authSessionDetails.Tag;
        if (thisTag != objTag)
        {
          return thisTag - objTag;
        }
        if (this is global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished)
        {
          // Established payloads are compared by ComparisonHelpers.CompareAuthSessionDetailsWith,
          // using the supplied comparer.
          return global::AlertJson.ComparisonHelpers.CompareAuthSessionDetailsWith(comp, this, authSessionDetails, null);
        }
        if (this is global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError)
        {
          global::Elvera.Auth.Interfaces.AuthStatusError thisItem = ((global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError)this).item;
          global::Elvera.Auth.Interfaces.AuthStatusError objItem = ((global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError)authSessionDetails).item;
          return thisItem.CompareTo((object)objItem, comp);
        }
        return 0;
      }
    }
    
    /// <summary>
    /// Folds field hashes one at a time as num1 = -1640531527 + (fieldHash + (num1 &lt;&lt; 6) +
    /// (num1 &gt;&gt; 2)). Every field hash is taken with the caller's comparer.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      if ((object)this == null)
      {
        return 0;
      }
      else
      {
        // The established case starts from 0 and folds item4 first, then item3, item2 and item1,
        // so the field order affects the result. In the first step (0 << 6) + (0 >> 2) = 0, so
        // num1 becomes -1640531527 + hash(item4).
        int num1 = 0;
        if (this is global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished)
        {
          global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished established = (global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished)this;
          // In the default unchecked context these int additions and shifts wrap on overflow
          // instead of throwing.
          num1 = -1640531527 + (established.item4.GetHashCode(comp) + ((num1 << 6) + (num1 >> 2)));
          num1 = -1640531527 + (established.item3.GetHashCode(comp) + ((num1 << 6) + (num1 >> 2)));
          num1 = -1640531527 + (established.item2.GetHashCode(comp) + ((num1 << 6) + (num1 >> 2)));
          num1 = -1640531527 + (established.item1.GetHashCode(comp) + ((num1 << 6) + (num1 >> 2)));
          return num1;
        }
        if (this is global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError)
        {
          // The status error case seeds with its tag, 1. Then (1 << 6) + (1 >> 2) = 64 + 0 = 64,
          // so the result is -1640531527 + hash(item) + 64.
          num1 = 1;
          num1 = -1640531527 + (((global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError)this).item.GetHashCode(comp) + ((num1 << 6) + (num1 >> 2)));
          return num1;
        }
        // The network error has no payload, so its hash is just its tag, 2.
        return this.Tag;
      }
    }
    
    /// <summary>
    /// Sealed, so the nested cases cannot override it. Payload hashes use FSharp.Core's generic
    /// equality comparer.
    /// </summary>
    public sealed override int GetHashCode()
    {
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }
    
    /// <summary>
    /// A null argument or one of another type gives false. Otherwise the whole check, case
    /// included, goes to ComparisonHelpers.AuthSessionDetailsEquals with the caller's comparer.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
      if ((object)this == null)
      {
        return obj == null;
      }
      else
      {
        global::Elvera.Api.Interfaces.AuthSessionDetails authSessionDetails = obj as global::Elvera.Api.Interfaces.AuthSessionDetails;
        return authSessionDetails != null && global::AlertJson.ComparisonHelpers.AuthSessionDetailsEquals(this, authSessionDetails, comp, null);
      }
    }
    
    /// <summary>
    /// Checks equality without a comparer: first the case, then each payload field through its own
    /// Equals.
    /// </summary>
    public bool Equals(global::Elvera.Api.Interfaces.AuthSessionDetails obj)
    {
      if ((object)this == null)
      {
        return (object)obj == null;
      }
      else
      {
        if ((object)obj == null)
        {
          return false;
        }
        else
        {
          // Values with different tags are never equal. This early exit is also what makes the
          // casts below valid, since both sides are then the same case.
          if (this.Tag != obj.Tag)
          {
            return false;
          }
          if (this is global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished)
          {
            global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished thisCase = (global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished)this;
            global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished objCase = (global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished)obj;
            // Fields compare from item1 to item4, and the check stops at the first mismatch.
            return thisCase.item1.Equals(objCase.item1)
              && thisCase.item2.Equals(objCase.item2)
              && thisCase.item3.Equals(objCase.item3)
              && thisCase.item4.Equals(objCase.item4);
          }
          if (this is global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError)
          {
            return ((global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError)this).item.Equals(((global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError)obj).item);
          }
          // Network error: having the same tag is enough for equality.
          return true;
        }
      }
    }
    
    /// <summary>
    /// The as-cast turns null or any other type into false before the typed Equals runs.
    /// </summary>
    public sealed override bool Equals(object obj)
    {
      global::Elvera.Api.Interfaces.AuthSessionDetails authSessionDetails = obj as global::Elvera.Api.Interfaces.AuthSessionDetails;
      return authSessionDetails != null && this.Equals(authSessionDetails);
    }
    
    /// <summary>
    /// Case 0 holds the four session parts in readonly fields, which the constructor sets once.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxy(typeof (global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablishedView))]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class AuthSessionStatusEstablished : global::Elvera.Api.Interfaces.AuthSessionDetails
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly global::Elvera.Auth.Interfaces.AuthDetails item1;
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly global::Elvera.Auth.Data.AuthUserData item2;
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly global::Elvera.Auth.Data.DapiUserData item3;
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly global::Elvera.Api.Data.SubscriptionUserData item4;
      /// <summary>
      /// Internal, so values are created through NewAuthSessionStatusEstablished.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal AuthSessionStatusEstablished(global::Elvera.Auth.Interfaces.AuthDetails item1, global::Elvera.Auth.Data.AuthUserData item2, global::Elvera.Auth.Data.DapiUserData item3, global::Elvera.Api.Data.SubscriptionUserData item4) : base()
      {
        this.item1 = item1;
        this.item2 = item2;
        this.item3 = item3;
        this.item4 = item4;
      }
      /// <summary>
      /// Item1 to Item4 expose the fields read-only. The CompilationMapping numbers give case 0 and
      /// field positions 0 to 3.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::Elvera.Auth.Interfaces.AuthDetails Item1
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.item1;
        }
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 1)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::Elvera.Auth.Data.AuthUserData Item2
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.item2;
        }
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 2)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::Elvera.Auth.Data.DapiUserData Item3
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.item3;
        }
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 3)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::Elvera.Api.Data.SubscriptionUserData Item4
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.item4;
        }
      }
    }
    
    /// <summary>
    /// Case 1 carries a single AuthStatusError, exposed through Item.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxy(typeof (global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusErrorView))]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class AuthSessionStatusError : global::Elvera.Api.Interfaces.AuthSessionDetails
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly global::Elvera.Auth.Interfaces.AuthStatusError item;
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal AuthSessionStatusError(global::Elvera.Auth.Interfaces.AuthStatusError item) : base()
      {
        this.item = item;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::Elvera.Auth.Interfaces.AuthStatusError Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this.item;
        }
      }
    }
    
    /// <summary>
    /// Case 2 has no fields. The class is internal, so outside code reaches it only through the
    /// AuthSessionNetError property and IsAuthSessionNetError.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxy(typeof (global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionNetErrorCaseView))]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    internal class _AuthSessionNetError : global::Elvera.Api.Interfaces.AuthSessionDetails
    {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal _AuthSessionNetError() : base()
      {
      }
    }
    
    /// <summary>
    /// Debugger proxy for case 0. The debugger lists these Item properties in place of the fields
    /// marked never-browsable.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class AuthSessionStatusEstablishedView
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished _obj;
      [global::System.Diagnostics.DebuggerNonUserCode]
      public AuthSessionStatusEstablishedView(global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusEstablished obj)
      {
        this._obj = obj;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::Elvera.Auth.Interfaces.AuthDetails Item1
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this._obj.item1;
        }
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 1)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::Elvera.Auth.Data.AuthUserData Item2
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this._obj.item2;
        }
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 2)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::Elvera.Auth.Data.DapiUserData Item3
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this._obj.item3;
        }
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 3)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::Elvera.Api.Data.SubscriptionUserData Item4
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this._obj.item4;
        }
      }
    }
    
    /// <summary>
    /// Debugger proxy for case 1, which shows the wrapped error through Item.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class AuthSessionStatusErrorView
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError _obj;
      [global::System.Diagnostics.DebuggerNonUserCode]
      public AuthSessionStatusErrorView(global::Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError obj)
      {
        this._obj = obj;
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public global::Elvera.Auth.Interfaces.AuthStatusError Item
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return this._obj.item;
        }
      }
    }
    
    /// <summary>
    /// Debugger proxy for the network-error case. It exposes no properties because the case has no
    /// data.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class AuthSessionNetErrorCaseView
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal global::Elvera.Api.Interfaces.AuthSessionDetails._AuthSessionNetError _obj;
      [global::System.Diagnostics.DebuggerNonUserCode]
      public AuthSessionNetErrorCaseView(global::Elvera.Api.Interfaces.AuthSessionDetails._AuthSessionNetError obj)
      {
        this._obj = obj;
      }
    }
  }
}
