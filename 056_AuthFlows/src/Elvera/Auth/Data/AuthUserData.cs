/*
 * Holds one user's account record behind read-only properties: identity and status flags, optional
 * contact and login details, session tokens, group flags, settings, institution info, editor
 * features and optional managed-mode facts. The static jsonReader builds instances by reading the
 * "id" field from JSON and passing it, with group and token arguments the caller supplies, to
 * AuthUserJsonBinder. Equality, ordering and hashing are structural over the eighteen fields set
 * from the constructor's first eighteen parameters. Comparison and equality walk those fields in
 * declaration order, while the hash folds them in reverse. managedModeInfo takes no part in any of
 * them, so two records that differ only there are equal and hash alike.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using AuthFlows;
using Elvera.Json;
using Microsoft.FSharp.Core;
using T = Elvera.Auth.Data.AuthUserData;

namespace Elvera.Auth.Data{[Serializable]
[CompilationMapping(SourceConstructFlags.RecordType)]
public sealed class AuthUserData : IComparable, IEquatable<AuthUserData>, IStructuralComparable, IComparable<AuthUserData>, IStructuralEquatable{
/// <summary>
/// Backing fields are hidden from the debugger, so only the properties show. The CompilationMapping
/// index on each property, 0 to 17, gives its position as an F# record field and matches the
/// constructor's parameter order.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal string userId;
[CompilationMapping(SourceConstructFlags.Field, 0)]
public string Id
{
  get
  {
    return this.userId;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal bool isAnonymous;
[CompilationMapping(SourceConstructFlags.Field, 1)]
public bool Anonymous
{
  get
  {
    return this.isAnonymous;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal AuthUserType userType;
[CompilationMapping(SourceConstructFlags.Field, 2)]
public AuthUserType UserType
{
  get
  {
    return this.userType;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal bool isConfirmed;
[CompilationMapping(SourceConstructFlags.Field, 3)]
public bool IsConfirmed
{
  get
  {
    return this.isConfirmed;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal bool isDisabled;
[CompilationMapping(SourceConstructFlags.Field, 4)]
public bool IsDisabled
{
  get
  {
    return this.isDisabled;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal bool isFreemium;
[CompilationMapping(SourceConstructFlags.Field, 5)]
public bool IsFreemium
{
  get
  {
    return this.isFreemium;
  }
}

/// <summary>
/// Has three states: None, Some false and Some true. Under F# option comparison None sorts before
/// any Some, giving None &lt; Some false &lt; Some true.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal FSharpOption<bool> isTrial;
[CompilationMapping(SourceConstructFlags.Field, 6)]
public FSharpOption<bool> IsTrial
{
  get
  {
    return this.isTrial;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal FSharpOption<string> email;
[CompilationMapping(SourceConstructFlags.Field, 7)]
public FSharpOption<string> Email
{
  get
  {
    return this.email;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal FSharpOption<string> loginType;
[CompilationMapping(SourceConstructFlags.Field, 8)]
public FSharpOption<string> LoginType
{
  get
  {
    return this.loginType;
  }
}

/// <summary>
/// Unlike the other tokens, this one is a plain string rather than an option. Comparison uses
/// ordinal order, and the hash calls string.GetHashCode directly, adding 0 when the value is null.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal string authToken;
[CompilationMapping(SourceConstructFlags.Field, 9)]
public string AuthToken
{
  get
  {
    return this.authToken;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal FSharpOption<string> csrfToken;
[CompilationMapping(SourceConstructFlags.Field, 10)]
public FSharpOption<string> CsrfToken
{
  get
  {
    return this.csrfToken;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal FSharpOption<string> tdiToken;
[CompilationMapping(SourceConstructFlags.Field, 11)]
public FSharpOption<string> TDIToken
{
  get
  {
    return this.tdiToken;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal bool hasFreemiumGroup;
[CompilationMapping(SourceConstructFlags.Field, 12)]
public bool HasFreemiumGroup
{
  get
  {
    return this.hasFreemiumGroup;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal bool hasFreebieGroup;
[CompilationMapping(SourceConstructFlags.Field, 13)]
public bool HasFreebieGroup
{
  get
  {
    return this.hasFreebieGroup;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal bool hasClaimedGroup;
[CompilationMapping(SourceConstructFlags.Field, 14)]
public bool HasClaimedGroup
{
  get
  {
    return this.hasClaimedGroup;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal FSharpOption<Settings> settings;
[CompilationMapping(SourceConstructFlags.Field, 15)]
public FSharpOption<Settings> Settings
{
  get
  {
    return this.settings;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal FSharpOption<InstitutionInfo> institutionInfo;
[CompilationMapping(SourceConstructFlags.Field, 16)]
public FSharpOption<InstitutionInfo> InstitutionInfo
{
  get
  {
    return this.institutionInfo;
  }
}

[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal EditorFeatures editorFeatures;
[CompilationMapping(SourceConstructFlags.Field, 17)]
public EditorFeatures EditorFeatures
{
  get
  {
    return this.editorFeatures;
  }
}

/// <summary>
/// Carries no CompilationMapping index, so it sits outside the eighteen structural fields. Equality
/// and hashing ignore it, just as comparison does.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
internal FSharpOption<Elvera.Auth.Interfaces.AuthEDC> managedModeInfo;
/// <summary>
/// The managed-mode (compliance) facts the service sends for a user whose organization manages the
/// client (the desktop reads them); None for other users. Not part of the record's comparison.
/// </summary>
public FSharpOption<Elvera.Auth.Interfaces.AuthEDC> ManagedModeInfo
{
  get
  {
    return this.managedModeInfo;
  }
}

/// <summary>
/// The trailing managedModeInfo parameter defaults to null, which is how F# represents None, so
/// callers passing only the first eighteen arguments get a record without managed-mode info. Every
/// argument is stored as given with no checks.
/// </summary>
public AuthUserData(string id, bool anonymous, AuthUserType userType, bool isConfirmed, bool isDisabled, bool isFreemium, FSharpOption<bool> isTrial, FSharpOption<string> email, FSharpOption<string> loginType, string authToken, FSharpOption<string> csrfToken, FSharpOption<string> tDIToken, bool hasFreemiumGroup, bool hasFreebieGroup, bool hasClaimedGroup, FSharpOption<Settings> settings, FSharpOption<InstitutionInfo> institutionInfo, EditorFeatures editorFeatures, FSharpOption<Elvera.Auth.Interfaces.AuthEDC> managedModeInfo = null) : base()
{
  this.managedModeInfo = managedModeInfo;
  this.userId = id;
  this.isAnonymous = anonymous;
  this.userType = userType;
  this.isConfirmed = isConfirmed;
  this.isDisabled = isDisabled;
  this.isFreemium = isFreemium;
  this.isTrial = isTrial;
  this.email = email;
  this.loginType = loginType;
  this.authToken = authToken;
  this.csrfToken = csrfToken;
  this.tdiToken = tDIToken;
  this.hasFreemiumGroup = hasFreemiumGroup;
  this.hasFreebieGroup = hasFreebieGroup;
  this.hasClaimedGroup = hasClaimedGroup;
  this.settings = settings;
  this.institutionInfo = institutionInfo;
  this.editorFeatures = editorFeatures;
}

public override string ToString()
{
  // Formats with F#'s "%+A" structural printer, which renders the record and its field values,
  // including nested options, as text. A new format object is built on each call.
  return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<T, string>>(new PrintfFormat<FSharpFunc<T, string>, Unit, string, string, T>("%+A")).Invoke(this);
}

/// <summary>
/// Compares the eighteen fields lexicographically in declaration order, and the first field that
/// differs decides. Two users with different ids are therefore ordered by id alone, whatever their
/// other fields hold. A null argument sorts before this instance, so the result is 1. Strings use
/// CompareOrdinal, so "Zebra" sorts before "apple" because uppercase code units are lower.
/// Booleans, options, userType and editorFeatures go through F#'s generic comparer.
/// </summary>
public int CompareTo(T obj)
{
  if (this == null)
  {
    if (obj == null)
    {
      return 0;
    }
    return -1;
  }
  if (obj == null)
  {
    return 1;
  }
  // CompareOrdinal may return any negative or positive value, not just -1 or 1. That value is
  // passed back unchanged, so callers should test only its sign.
  int num = string.CompareOrdinal(this.userId, obj.userId);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  IComparer genericComparer = LanguagePrimitives.GenericComparer;
  num = genericComparer.Compare(this.isAnonymous, obj.isAnonymous);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  genericComparer = LanguagePrimitives.GenericComparer;
  num = this.userType.CompareTo(obj.userType, genericComparer);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  genericComparer = LanguagePrimitives.GenericComparer;
  num = genericComparer.Compare(this.isConfirmed, obj.isConfirmed);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  genericComparer = LanguagePrimitives.GenericComparer;
  num = genericComparer.Compare(this.isDisabled, obj.isDisabled);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  genericComparer = LanguagePrimitives.GenericComparer;
  num = genericComparer.Compare(this.isFreemium, obj.isFreemium);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<bool>>(LanguagePrimitives.GenericComparer, this.isTrial, obj.isTrial);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, this.email, obj.email);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, this.loginType, obj.loginType);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  genericComparer = LanguagePrimitives.GenericComparer;
  num = string.CompareOrdinal(this.authToken, obj.authToken);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, this.csrfToken, obj.csrfToken);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, this.tdiToken, obj.tdiToken);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  genericComparer = LanguagePrimitives.GenericComparer;
  num = genericComparer.Compare(this.hasFreemiumGroup, obj.hasFreemiumGroup);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  genericComparer = LanguagePrimitives.GenericComparer;
  num = genericComparer.Compare(this.hasFreebieGroup, obj.hasFreebieGroup);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  genericComparer = LanguagePrimitives.GenericComparer;
  num = genericComparer.Compare(this.hasClaimedGroup, obj.hasClaimedGroup);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Settings>>(LanguagePrimitives.GenericComparer, this.settings, obj.settings);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<InstitutionInfo>>(LanguagePrimitives.GenericComparer, this.institutionInfo, obj.institutionInfo);
  if (num < 0)
  {
    return num;
  }
  if (num > 0)
  {
    return num;
  }
  genericComparer = LanguagePrimitives.GenericComparer;
  EditorFeatures editorFeatures = this.editorFeatures;
  EditorFeatures editorFeatures2 = obj.editorFeatures;
  // Acts as the last tie-breaker, and its result is returned as is. Records equal in all eighteen
  // fields compare as 0.
  return editorFeatures.CompareTo(editorFeatures2, genericComparer);
}

public int CompareTo(object obj)
{
  // Casts the argument, so an object of another type throws InvalidCastException instead of
  // returning a value. A null argument casts without error and sorts before this instance.
  return this.CompareTo((T)obj);
}

/// <summary>
/// Gives the same field order and results as CompareTo(T), but threads the caller's comparer into
/// options, userType and editorFeatures. Booleans use bool.CompareTo, which puts false before true,
/// and both string fields stay ordinal whatever comparer is given. A non-matching type throws at
/// the cast.
/// </summary>
public int CompareTo(object obj, IComparer comp)
{
  T t = (T)obj;
  if (this == null)
  {
    if (t == null)
    {
      return 0;
    }
    return -1;
  }
  else
  {
    if (t == null)
    {
      return 1;
    }
    int num = string.CompareOrdinal(this.userId, t.userId);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = this.isAnonymous.CompareTo(t.isAnonymous);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = this.userType.CompareTo(t.userType, comp);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = this.isConfirmed.CompareTo(t.isConfirmed);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = this.isDisabled.CompareTo(t.isDisabled);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = this.isFreemium.CompareTo(t.isFreemium);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<bool>>(comp, this.isTrial, t.isTrial);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, this.email, t.email);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, this.loginType, t.loginType);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = string.CompareOrdinal(this.authToken, t.authToken);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, this.csrfToken, t.csrfToken);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, this.tdiToken, t.tdiToken);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = this.hasFreemiumGroup.CompareTo(t.hasFreemiumGroup);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = this.hasFreebieGroup.CompareTo(t.hasFreebieGroup);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = this.hasClaimedGroup.CompareTo(t.hasClaimedGroup);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Settings>>(comp, this.settings, t.settings);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<InstitutionInfo>>(comp, this.institutionInfo, t.institutionInfo);
    if (num < 0)
    {
      return num;
    }
    if (num > 0)
    {
      return num;
    }
    EditorFeatures editorFeatures = this.editorFeatures;
    EditorFeatures editorFeatures2 = t.editorFeatures;
    return editorFeatures.CompareTo(editorFeatures2, comp);
  }
}

/// <summary>
/// Folds the field hashes into one int, starting from 0 and taking editorFeatures first and userId
/// last, the reverse of declaration order. Each step sets num to the constant plus the field hash
/// plus (num &lt;&lt; 6) + (num &gt;&gt; 2). Because of this, the same values placed in different
/// fields give different hashes. Booleans add 1 or 0. Options, userType and editorFeatures use the
/// given comparer, while authToken and userId use string.GetHashCode and add 0 when null.
/// </summary>
public int GetHashCode(IEqualityComparer comp)
{
  if (this == null)
  {
    return 0;
  }
  int num = 0;
  // With num at 0 the shift terms add nothing, so this first step is just the constant plus
  // editorFeatures' hash. If num were 4, the shift terms would add (4 << 6) + (4 >> 2) = 256 + 1 =
  // 257.
  num = -1640531527 + (this.editorFeatures.GetHashCode(comp) + ((num << 6) + (num >> 2)));
  num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<InstitutionInfo>>(comp, this.institutionInfo) + ((num << 6) + (num >> 2)));
  num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<Settings>>(comp, this.settings) + ((num << 6) + (num >> 2)));
  num = -1640531527 + ((this.hasClaimedGroup ? 1 : 0) + ((num << 6) + (num >> 2)));
  num = -1640531527 + ((this.hasFreebieGroup ? 1 : 0) + ((num << 6) + (num >> 2)));
  num = -1640531527 + ((this.hasFreemiumGroup ? 1 : 0) + ((num << 6) + (num >> 2)));
  num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.tdiToken) + ((num << 6) + (num >> 2)));
  num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.csrfToken) + ((num << 6) + (num >> 2)));
  object obj = this.authToken;
  int num2;
  if (obj != null)
  {
    num2 = obj.GetHashCode();
  }
  else
  {
    num2 = 0;
  }
  num = -1640531527 + (num2 + ((num << 6) + (num >> 2)));
  num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.loginType) + ((num << 6) + (num >> 2)));
  num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.email) + ((num << 6) + (num >> 2)));
  num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<bool>>(comp, this.isTrial) + ((num << 6) + (num >> 2)));
  num = -1640531527 + ((this.isFreemium ? 1 : 0) + ((num << 6) + (num >> 2)));
  num = -1640531527 + ((this.isDisabled ? 1 : 0) + ((num << 6) + (num >> 2)));
  num = -1640531527 + ((this.isConfirmed ? 1 : 0) + ((num << 6) + (num >> 2)));
  num = -1640531527 + (this.userType.GetHashCode(comp) + ((num << 6) + (num >> 2)));
  num = -1640531527 + ((this.isAnonymous ? 1 : 0) + ((num << 6) + (num >> 2)));
  obj = this.userId;
  int num3;
  if (obj != null)
  {
    num3 = obj.GetHashCode();
  }
  else
  {
    num3 = 0;
  }
  return -1640531527 + (num3 + ((num << 6) + (num >> 2)));
}

/// <summary>
/// Runs the same field walk with F#'s generic equality comparer. It therefore covers the same
/// eighteen fields that Equals checks, and managed-mode info never changes the hash.
/// </summary>
public sealed override int GetHashCode()
{
  return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
}

/// <summary>
/// Returns false for null or for an object that is not this type. Otherwise it checks the eighteen
/// fields in declaration order and stops at the first mismatch. Strings use string.Equals, which is
/// ordinal and case-sensitive. Booleans use ==, and options, userType and editorFeatures use the
/// given comparer.
/// </summary>
public bool Equals(object obj, IEqualityComparer comp)
{
  if (this == null)
  {
    return obj == null;
  }
  T t = obj as T;
  return t != null && string.Equals(this.userId, t.userId) && this.isAnonymous == t.isAnonymous && this.userType.Equals(t.userType, comp) && this.isConfirmed == t.isConfirmed && this.isDisabled == t.isDisabled && this.isFreemium == t.isFreemium && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<bool>>(comp, this.isTrial, t.isTrial) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.email, t.email) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.loginType, t.loginType) && string.Equals(this.authToken, t.authToken) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.csrfToken, t.csrfToken) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.tdiToken, t.tdiToken) && this.hasFreemiumGroup == t.hasFreemiumGroup && this.hasFreebieGroup == t.hasFreebieGroup && this.hasClaimedGroup == t.hasClaimedGroup && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Settings>>(comp, this.settings, t.settings) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<InstitutionInfo>>(comp, this.institutionInfo, t.institutionInfo) && this.editorFeatures.Equals(t.editorFeatures, comp);
}

/// <summary>
/// The argument counts of 1, 1, 1, 1 let F# code see jsonReader as four curried parameters, so it
/// can be applied one argument at a time.
/// </summary>
[CompilationArgumentCounts(new int[]
{
  1,
  1,
  1,
  1
})]
public static JsonReader<T> jsonReader(SpecialGroups specialGroups, string authToken, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken)
{
  // Reads the "id" field as a string through JsonR.Weak.@string, then binds that id into
  // AuthUserJsonBinder. The binder holds the special groups and the three tokens taken from this
  // method's arguments and produces the finished record.
  return AutoOpens.readJson.Bind<string, T>(JsonR.field<string>("id", JsonR.Weak.@string), new AuthUserJsonBinder(specialGroups, authToken, csrfToken, tdiToken));
}

/// <summary>
/// Checks fields in the same order as Equals(object, IEqualityComparer), but uses F#'s ER equality
/// for the options, settings and institution info. For userType and editorFeatures it calls their
/// parameterless Equals. A null argument gives false.
/// </summary>
public bool Equals(T obj)
{
  if (this == null)
  {
    return obj == null;
  }
  if (obj == null)
  {
    return false;
  }
  return string.Equals(this.userId, obj.userId) && this.isAnonymous == obj.isAnonymous && this.userType.Equals(obj.userType) && this.isConfirmed == obj.isConfirmed && this.isDisabled == obj.isDisabled && this.isFreemium == obj.isFreemium && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<bool>>(this.isTrial, obj.isTrial) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.email, obj.email) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.loginType, obj.loginType) && string.Equals(this.authToken, obj.authToken) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.csrfToken, obj.csrfToken) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.tdiToken, obj.tdiToken) && this.hasFreemiumGroup == obj.hasFreemiumGroup && this.hasFreebieGroup == obj.hasFreebieGroup && this.hasClaimedGroup == obj.hasClaimedGroup && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<Settings>>(this.settings, obj.settings) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<InstitutionInfo>>(this.institutionInfo, obj.institutionInfo) && this.editorFeatures.Equals(obj.editorFeatures);
}

public sealed override bool Equals(object obj)
{
  // The as-cast turns null or a different type into false. Any other argument defers to the typed
  // Equals.
  T t = obj as T;
  return t != null && this.Equals(t);
}
}
}
