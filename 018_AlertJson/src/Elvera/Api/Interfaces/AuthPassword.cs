/*
 * Defines a two-case password value for authentication in the shape of an F# union: each value
 * carries one string, held either as an MD5 form or as a plain form. Callers build values only
 * through the static factories and tell the cases apart with the Is properties or Tag. Equality,
 * hashing and ordering look first at which case a value is and only then at its string. So the two
 * cases never compare equal, and every MD5 value sorts before every plain value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Collections;
using Elvera.Api.Interfaces;
using Microsoft.FSharp.Core;
namespace Elvera.Api.Interfaces
{
  #pragma warning disable 1591
  /// <summary>
  /// The abstract base holds no data of its own; each case subclass keeps its own readonly string,
  /// and Tag is 0 for the MD5 case and 1 for the plain case.
  /// </summary>
  [CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
  [global::System.Serializable]
  [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
  [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
  public abstract class AuthPassword : global::System.IEquatable<AuthPassword>, global::System.Collections.IStructuralEquatable, global::System.IComparable<AuthPassword>, global::System.IComparable, global::System.Collections.IStructuralComparable {
    /// <summary>
    /// The internal constructor stops code outside this assembly from deriving new cases, so the
    /// two-way tag checks below stay exhaustive.
    /// </summary>
    [DebuggerNonUserCode]
    internal AuthPassword () {
    }
    /// <summary>
    /// This case keeps its string exactly as passed in, null included; nothing here checks or
    /// hashes the value.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxy(typeof(AuthPassword.AuthPasswordMD5DebugView))]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class AuthPasswordMD5 : AuthPassword {
          [DebuggerNonUserCode]
          internal AuthPasswordMD5 (string item) {
            this.item = item;
          }
          [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
          internal readonly string item;
          [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
          [DebuggerNonUserCode]
          public string Item {
            [DebuggerNonUserCode]
            get {
              return this.item;
            }
          }
    }

    /// <summary>
    /// The plain case has the same layout as the MD5 case, and only its runtime type tells them
    /// apart.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.CompilerServices.SpecialName]
    [global::System.Diagnostics.DebuggerTypeProxy(typeof(AuthPassword.AuthPlainPasswordDebugView))]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class AuthPlainPassword : AuthPassword {
          [DebuggerNonUserCode]
          internal AuthPlainPassword (string item) {
            this.item = item;
          }
          [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
          internal readonly string item;
          [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
          [DebuggerNonUserCode]
          public string Item {
            [DebuggerNonUserCode]
            get {
              return this.item;
            }
          }
    }

    /// <summary>
    /// Factories return the base type, so callers hold an AuthPassword and branch on
    /// IsAuthPasswordMD5, IsAuthPlainPassword or Tag rather than on the subclass.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static AuthPassword NewAuthPasswordMD5(string item) {
      return new AuthPassword.AuthPasswordMD5(item);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsAuthPasswordMD5 {
      [DebuggerNonUserCode]
      get {
         return this is AuthPassword.AuthPasswordMD5;
      }
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static  AuthPassword NewAuthPlainPassword(string item) {
      return new AuthPassword.AuthPlainPassword(item);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsAuthPlainPassword {
      [DebuggerNonUserCode]
      get {
         return this is AuthPassword.AuthPlainPassword;
      }
    }

    /// <summary>
    /// Anything that is not the plain case maps to 0, which is correct only because the MD5 case is
    /// the only other subclass that can exist.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public int Tag {
      [DebuggerNonUserCode]
      get {
        AuthPassword _this = this;
        return
            _this is AuthPassword.AuthPlainPassword ? 1 :
            0;
      }
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    [DebuggerNonUserCode]
    internal Object __DebugDisplay () {
      // The debugger shows values through the F# "%+0.8A" structured formatter, so a watch window
      // prints the case name and its string.
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AuthPassword, string>>(new PrintfFormat<FSharpFunc<AuthPassword, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
    }

    /// <summary>
    /// Orders by tag first and then by ordinal string comparison within the same case, and a null
    /// argument sorts before any value. For example, an MD5 value against a plain one gives i=0 and
    /// j=1, so the result is -1 whatever their strings are.
    /// </summary>
    public int CompareTo(AuthPassword obj) {
      if ((object)(this) == null) {
        if ((object)(obj) == null) {
          return 0;
        }
        else {
          return -1;
        }
      }
      else {
        if ((object)(obj) == null) {
          return 1;
        }
        else {
          int i;
          int j;
          AuthPassword.AuthPasswordMD5 source;
          AuthPassword.AuthPasswordMD5 source_1;
          AuthPassword.AuthPlainPassword source_2;
          AuthPassword.AuthPlainPassword source_3;
          AuthPassword _this = this;
          i =
            _this is AuthPassword.AuthPlainPassword ? 1 :
            0;
          AuthPassword _this_1 = obj;
          j =
            _this_1 is AuthPassword.AuthPlainPassword ? 1 :
            0;
          // The cast of obj is safe only because i == j means both values are the same case;
          // reaching the second branch implies both are the plain case.
          return i == j ?
            (object)this is AuthPassword.AuthPasswordMD5 ?
              string.CompareOrdinal(
                (source = ((AuthPassword.AuthPasswordMD5)((object)this)),
                 source.item),
                (source_1 = ((AuthPassword.AuthPasswordMD5)((object)obj)),
                 source_1.item)) :
              string.CompareOrdinal(
                (source_2 = ((AuthPassword.AuthPlainPassword)((object)this)),
                 source_2.item),
                (source_3 = ((AuthPassword.AuthPlainPassword)((object)obj)),
                 source_3.item)) :
            i - j;
        }
      }
    }

    /// <summary>
    /// The cast throws InvalidCastException when obj is some other non-null type; a null obj passes
    /// the cast and yields 1.
    /// </summary>
    public int CompareTo(object obj) {
      return this.CompareTo((AuthPassword)obj);
    }

    /// <summary>
    /// This overload applies the same tag-then-ordinal ordering as CompareTo(AuthPassword).
    /// </summary>
    public int CompareTo(object obj, global::System.Collections.IComparer comp) {
      AuthPassword objTemp = (AuthPassword)obj;
      if ((object)(this) == null) {
        if ((object)((AuthPassword)obj) == null) {
          return 0;
        }
        else {
          return -1;
        }
      }
      else {
        if ((object)((AuthPassword)obj) == null) {
          return 1;
        }
        else {
          int i;
          int j;
          AuthPassword.AuthPasswordMD5 source;
          AuthPassword.AuthPasswordMD5 source_1;
          AuthPassword.AuthPlainPassword source_2;
          AuthPassword.AuthPlainPassword source_3;
          AuthPassword _this = this;
          i =
            _this is AuthPassword.AuthPlainPassword ? 1 :
            0;
          AuthPassword _this_1 = objTemp;
          j =
            _this_1 is AuthPassword.AuthPlainPassword ? 1 :
            0;
          return i == j ?
            (object)this is AuthPassword.AuthPasswordMD5 ?
              string.CompareOrdinal(
                (source = ((AuthPassword.AuthPasswordMD5)((object)this)),
                 source.item),
                (source_1 = ((AuthPassword.AuthPasswordMD5)((object)objTemp)),
                 source_1.item)) :
              string.CompareOrdinal(
                (source_2 = ((AuthPassword.AuthPlainPassword)((object)this)),
                 source_2.item),
                (source_3 = ((AuthPassword.AuthPlainPassword)((object)objTemp)),
                 source_3.item)) :
            i - j;
        }
      }
    }

    /// <summary>
    /// The hash is seeded with the case tag and then mixed with the string's hash, and a null
    /// string counts as 0. The MD5 case starts at 0, so it gives -1640531527 + h. The plain case
    /// starts at 1, so (1&lt;&lt;6)+(1&gt;&gt;2) adds 64 and gives -1640531527 + h + 64. The same
    /// string therefore hashes differently in the two cases.
    /// </summary>
    public int GetHashCode(global::System.Collections.IEqualityComparer comp) {
      if ((object)(this) == null) {
        return 0;
      }
      else {
        int hashCodeVar = 0;
        if ((object)this is AuthPassword.AuthPasswordMD5) {
          AuthPassword.AuthPasswordMD5 tagged = (AuthPassword.AuthPasswordMD5)((object)this);
          hashCodeVar = 0;
          string source;
          // The sum can overflow, and that wraps silently here unless the project turns on checked
          // arithmetic.
          hashCodeVar = -1640531527 +
            ((((source = tagged.item,
              (source == null) ?
                0 :
                source.GetHashCode()))
             +
             (((hashCodeVar << 6)
               +
               (hashCodeVar >> 2))))
            );
          return hashCodeVar;
        }
        else {
          AuthPassword.AuthPlainPassword tagged_1 = (AuthPassword.AuthPlainPassword)((object)this);
          hashCodeVar = 1;
          string source_1;
          hashCodeVar = -1640531527 +
            ((((source_1 = tagged_1.item,
              (source_1 == null) ?
                0 :
                source_1.GetHashCode()))
             +
             (((hashCodeVar << 6)
               +
               (hashCodeVar >> 2))))
            );
          return hashCodeVar;
        }
      }
    }

    /// <summary>
    /// Routes through the comparer-based overload so that both hashing paths give the same result,
    /// which keeps GetHashCode consistent with Equals for use as a dictionary key.
    /// </summary>
    public sealed override int GetHashCode() {
      return
        this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Returns false for any object that is not an AuthPassword and for values of different cases.
    /// Otherwise the strings must match by ordinal comparison, and two null strings count as equal.
    /// </summary>
    public bool Equals(object obj, global::System.Collections.IEqualityComparer comp) {
      if ((object)(this) == null) {
        return ((object)(obj) == null);
      }
      else {
        AuthPassword tageMarriage = obj as AuthPassword;
        if ((object)tageMarriage != null) {
          int i;
          int j;
          AuthPassword.AuthPasswordMD5 source;
          AuthPassword.AuthPasswordMD5 source_1;
          AuthPassword.AuthPlainPassword source_2;
          AuthPassword.AuthPlainPassword source_3;
          AuthPassword _this = this;
          i =
            _this is AuthPassword.AuthPlainPassword ? 1 :
            0;
          AuthPassword _this_1 = tageMarriage;
          j =
            _this_1 is AuthPassword.AuthPlainPassword ? 1 :
            0;
          // The tag test runs before any cast, so values of different cases return false without
          // reaching the case-specific casts.
          return i == j ?
            (object)this is AuthPassword.AuthPasswordMD5 ?
              string.Equals(
                (source = ((AuthPassword.AuthPasswordMD5)((object)this)),
                 source.item),
                (source_1 = ((AuthPassword.AuthPasswordMD5)((object)tageMarriage)),
                 source_1.item)) :
              string.Equals(
                (source_2 = ((AuthPassword.AuthPlainPassword)((object)this)),
                 source_2.item),
                (source_3 = ((AuthPassword.AuthPlainPassword)((object)tageMarriage)),
                 source_3.item)) :
            false;
        }
        else {
          return false;
        }
      }
    }

    /// <summary>
    /// A null argument gives false, and an MD5 and a plain value holding the same string are still
    /// unequal.
    /// </summary>
    public bool Equals(AuthPassword obj) {
      if ((object)(this) == null) {
        return ((object)(obj) == null);
      }
      else {
        if ((object)(obj) != null) {
          int i;
          int j;
          AuthPassword.AuthPasswordMD5 source;
          AuthPassword.AuthPasswordMD5 source_1;
          AuthPassword.AuthPlainPassword source_2;
          AuthPassword.AuthPlainPassword source_3;
          AuthPassword _this = this;
          i =
            _this is AuthPassword.AuthPlainPassword ? 1 :
            0;
          AuthPassword _this_1 = obj;
          j =
            _this_1 is AuthPassword.AuthPlainPassword ? 1 :
            0;
          return i == j ?
            (object)this is AuthPassword.AuthPasswordMD5 ?
              string.Equals(
                (source = ((AuthPassword.AuthPasswordMD5)((object)this)),
                 source.item),
                (source_1 = ((AuthPassword.AuthPasswordMD5)((object)obj)),
                 source_1.item)) :
              string.Equals(
                (source_2 = ((AuthPassword.AuthPlainPassword)((object)this)),
                 source_2.item),
                (source_3 = ((AuthPassword.AuthPlainPassword)((object)obj)),
                 source_3.item)) :
            false;
        }
        else {
          return false;
        }
      }
    }

    /// <summary>
    /// An argument of any other type, or a null one, becomes null under "as" and returns false;
    /// otherwise the call goes to the typed Equals.
    /// </summary>
    public sealed override bool Equals(object obj) {
      AuthPassword tageMarriage = obj as AuthPassword;
      if ((object)tageMarriage != null) {
        return this.Equals(tageMarriage);
      }
      else {
        return false;
      }
    }

    /// <summary>
    /// The debugger shows this proxy in place of an MD5 instance, so the hidden item field appears
    /// only through the Item property.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class AuthPasswordMD5DebugView {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal AuthPassword.AuthPasswordMD5 _obj;
      [DebuggerNonUserCode]
      public AuthPasswordMD5DebugView (AuthPassword.AuthPasswordMD5 obj) {
        _obj = obj;
      }
      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      [DebuggerNonUserCode]
      public string Item {
        [DebuggerNonUserCode]
        get {
          return this._obj.item;
        }
      }
    }

    /// <summary>
    /// This plays the same proxy role for the plain case and exposes the plain-case string under
    /// the name Item.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal class AuthPlainPasswordDebugView {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal AuthPassword.AuthPlainPassword _obj;
      [DebuggerNonUserCode]
      public AuthPlainPasswordDebugView (AuthPassword.AuthPlainPassword obj) {
        _obj = obj;
      }
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      [DebuggerNonUserCode]
      public string Item {
        [DebuggerNonUserCode]
        get {
          return this._obj.item;
        }
      }
    }
  }
  #pragma warning restore 1591
}
