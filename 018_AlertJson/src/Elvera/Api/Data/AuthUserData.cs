/*
 * Holds one user's account state and tokens as an immutable sixteen-field record, and gives it
 * structural ordering, equality and hashing plus a JSON reader that builds it. The constructor
 * stores each argument in a readonly field, and properties expose the fields unchanged, so nothing
 * alters a record once it is made. CompareTo and Equals walk the fields in declaration order from
 * userId to editorFeatures and stop at the first difference. GetHashCode folds the same fields in
 * the reverse order. The overloads that take an IComparer or IEqualityComparer pass it down to
 * nested values, while the plain overloads supply a default themselves. jsonReader reads the id
 * from JSON first, then passes it on to a factory object that also holds values supplied by the
 * caller.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using Microsoft.FSharp.Core;






namespace Elvera.Api.Data
{
  /// <summary>
  /// Sealed, so equality and comparison never meet a derived type: the as-casts and direct casts
  /// below either yield an AuthUserData or fail.
  /// </summary>
  [Serializable]
  public sealed class AuthUserData : IEquatable<AuthUserData>, IComparable, IComparable<AuthUserData>, IStructuralEquatable, IStructuralComparable
  {
    /// <summary>
    /// Backing field for Id. It is the first key in both comparison and equality, where it is
    /// always compared ordinally and never through a supplied comparer.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly string userId;

    /// <summary>
    /// Second ordering key. Its own CompareTo, Equals and GetHashCode overloads are called directly
    /// rather than through generic comparison.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly AuthUserType userType;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly bool isConfirmed;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly bool isDisabled;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly bool isFreemium;

    /// <summary>
    /// An option of bool has three states: None, Some false and Some true. Generic comparison
    /// orders them in that sequence.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpOption<bool> isTrial;

    /// <summary>
    /// Optional string. None is represented as null, and generic comparison and equality treat it
    /// as a value that sorts before any Some.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpOption<string> email;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpOption<string> loginType;

    /// <summary>
    /// A plain string rather than an option. It is compared with string.CompareOrdinal and
    /// string.Equals, and hashed with string.GetHashCode, so a supplied comparer never affects it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly string authToken;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpOption<string> csrfToken;

    /// <summary>
    /// Exposed through the TDIToken property and set from the constructor parameter tDIToken.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpOption<string> tdiToken;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly bool hasFreemiumGroup;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly bool hasFreebieGroup;

    /// <summary>
    /// Compared, equated and hashed through F# generic comparison, so the result depends on how
    /// Settings itself implements those operations.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpOption<Settings> settings;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpOption<InstitutionInfo> institutionInfo;

    /// <summary>
    /// Not an option. It is the last tiebreaker in ordering and equality, and the first value
    /// folded into the hash.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly EditorFeatures editorFeatures;

    /// <summary>
    /// The index after Field gives this property's position among the record fields for F#
    /// reflection. Id has no index, so it is position 0, and the indices 1 to 15 follow the same
    /// order as the constructor parameters and the comparison chain.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field)]
    public string Id
    {
      get { return userId; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public AuthUserType UserType
    {
      get { return userType; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public bool IsConfirmed
    {
      get { return isConfirmed; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public bool IsDisabled
    {
      get { return isDisabled; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 4)]
    public bool IsFreemium
    {
      get { return isFreemium; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 5)]
    public FSharpOption<bool> IsTrial
    {
      get { return isTrial; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 6)]
    public FSharpOption<string> Email
    {
      get { return email; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 7)]
    public FSharpOption<string> LoginType
    {
      get { return loginType; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 8)]
    public string AuthToken
    {
      get { return authToken; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 9)]
    public FSharpOption<string> CsrfToken
    {
      get { return csrfToken; }
    }

    /// <summary>
    /// The property name differs in case from its field, tdiToken, and from the constructor
    /// parameter, tDIToken, but all three refer to the same value.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 10)]
    public FSharpOption<string> TDIToken
    {
      get { return tdiToken; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 11)]
    public bool HasFreemiumGroup
    {
      get { return hasFreemiumGroup; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 12)]
    public bool HasFreebieGroup
    {
      get { return hasFreebieGroup; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 13)]
    public FSharpOption<Settings> Settings
    {
      get { return settings; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 14)]
    public FSharpOption<InstitutionInfo> InstitutionInfo
    {
      get { return institutionInfo; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 15)]
    public EditorFeatures EditorFeatures
    {
      get { return editorFeatures; }
    }

    /// <summary>
    /// Stores every argument exactly as given, with no checks. Null strings and null options, which
    /// F# treats as None, are accepted and handled by the comparison and hash code below.
    /// </summary>
    public AuthUserData(string id, AuthUserType userType, bool isConfirmed, bool isDisabled, bool isFreemium, FSharpOption<bool> isTrial, FSharpOption<string> email, FSharpOption<string> loginType, string authToken, FSharpOption<string> csrfToken, FSharpOption<string> tDIToken, bool hasFreemiumGroup, bool hasFreebieGroup, FSharpOption<Settings> settings, FSharpOption<InstitutionInfo> institutionInfo, EditorFeatures editorFeatures)
    {
      this.userId = id;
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
      this.settings = settings;
      this.institutionInfo = institutionInfo;
      this.editorFeatures = editorFeatures;

    }

    public override string ToString()
    {
      // Formats the whole record with F# structured printing. The "%+A" pattern also includes
      // non-public members, and each call builds a fresh format object and function before
      // invoking it on this.
      return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AuthUserData, string>>(new PrintfFormat<FSharpFunc<AuthUserData,string>,Unit,string,string,AuthUserData>("%+A")).Invoke(this);
    }

    /// <summary>
    /// Lexicographic order over all sixteen fields. Each field is consulted only when every earlier
    /// field ties, and the first nonzero result is returned unchanged.
    /// </summary>
    public int CompareTo(AuthUserData obj)
    {
      // The identity check returns 0 before any field is read, so comparing a record with itself
      // costs nothing.
      if (object.ReferenceEquals(this, obj)) 
{
        return 0;
      } 
else
{
        // A null argument sorts before any record, so this returns 1, which keeps the order total
        // when nulls are mixed into a sorted collection.
        if (obj == null) 
{
          return 1;
        } 
else
{
          int num;
          // Nested option and record fields in this overload are compared with the F# generic
          // comparer. The three-argument overload uses the caller's comparer instead.
          IComparer gcomp = LanguagePrimitives.GenericComparer;
          // CompareOrdinal may return any negative or positive value, not only -1 or 1, so callers
          // should test only the sign. A null id sorts before any non-null one.
          num = string.CompareOrdinal(this.userId, obj.userId);
          if (0 != num) 
{
            return num;
          } 
else
{
            gcomp = LanguagePrimitives.GenericComparer;
            int num2;
            AuthUserType authUserType = this.userType;
            AuthUserType obj2 = obj.userType;
            // The comparer is handed to the user type's own three-argument CompareTo, so its
            // nested values are ordered the same way as this record's.
            num2 = authUserType.CompareTo(obj2, gcomp);
            if (0 != num2) 
{
              return num2;
            } 
else
{
              gcomp = LanguagePrimitives.GenericComparer;
              int num3;
              bool flag = this.isConfirmed;
              bool flag2 = obj.isConfirmed;
              int num4;
              // Booleans order false before true. For example, if this.isConfirmed is true and
              // obj.isConfirmed is false, the result is 1, so confirmed users sort after
              // unconfirmed ones when id and type match.
              if (flag == flag2) 
{
                num4 = 0;
              } 
else
{
                num4 = (flag ? 1 : -1);
              }
              num3 = num4;
              if (0 != num3) 
{
                return num3;
              } 
else
{
                gcomp = LanguagePrimitives.GenericComparer;
                flag = this.isDisabled;
                flag2 = obj.isDisabled;
                int num5;
                if (flag == flag2) 
{
                  num5 = 0;
                } 
else
{
                  num5 = (flag ? 1 : -1);
                }
                int num6 = num5;
                if (0 != num6) 
{
                  return num6;
                } 
else
{
                  gcomp = LanguagePrimitives.GenericComparer;
                  flag = this.isFreemium;
                  flag2 = obj.isFreemium;
                  int num7;
                  if (flag == flag2) 
{
                    num7 = 0;
                  } 
else
{
                    num7 = (flag ? 1 : -1);
                  }
                  int num8 = num7;
                  if (0 != num8) 
{
                    return num8;
                  } 
else
{
                    // Generic option comparison puts None before Some and orders Some values by
                    // their contents, so None, Some false and Some true sort in that sequence.
                    int num9 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<bool>>(LanguagePrimitives.GenericComparer, this.isTrial, obj.isTrial);
                    if (0 != num9) 
{
                      return num9;
                    } 
else
{
                      int num10 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, this.email, obj.email);
                      if (0 != num10) 
{
                        return num10;
                      } 
else
{
                        int num11 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, this.loginType, obj.loginType);
                        if (0 != num11) 
{
                          return num11;
                        } 
else
{
                          gcomp = LanguagePrimitives.GenericComparer;
                          // The auth token takes part in the ordering, so two records for the same
                          // user that differ only in token compare as unequal.
                          int num12 = string.CompareOrdinal(this.authToken, obj.authToken);
                          if (0 != num12) 
{
                            return num12;
                          } 
else
{
                            int num13 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, this.csrfToken, obj.csrfToken);
                            if (0 != num13) 
{
                              return num13;
                            } 
else
{
                              int num14 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, this.tdiToken, obj.tdiToken);
                              if (0 != num14) 
{
                                return num14;
                              } 
else
{
                                gcomp = LanguagePrimitives.GenericComparer;
                                flag = this.hasFreemiumGroup;
                                flag2 = obj.hasFreemiumGroup;
                                int num15;
                                if (flag == flag2) 
{
                                  num15 = 0;
                                } 
else
{
                                  num15 = (flag ? 1 : -1);
                                }
                                int num16 = num15;
                                if (0 != num16) 
{
                                  return num16;
                                } 
else
{
                                  gcomp = LanguagePrimitives.GenericComparer;
                                  flag = this.hasFreebieGroup;
                                  flag2 = obj.hasFreebieGroup;
                                  int num17;
                                  if (flag == flag2) 
{
                                    num17 = 0;
                                  } 
else
{
                                    num17 = (flag ? 1 : -1);
                                  }
                                  int num18 = num17;
                                  if (0 != num18) 
{
                                    return num18;
                                  } 
else
{
                                    // Settings is compared only after every scalar and string
                                    // field ties, so its own comparison runs rarely in a mixed
                                    // collection.
                                    int num19 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Settings>>(LanguagePrimitives.GenericComparer, this.settings, obj.settings);
                                    if (0 != num19) 
{
                                      return num19;
                                    } 
else
{
                                      int num20 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<InstitutionInfo>>(LanguagePrimitives.GenericComparer, this.institutionInfo, obj.institutionInfo);
                                      if (0 != num20) 
{
                                        return num20;
                                      } 
else
{
                                        gcomp = LanguagePrimitives.GenericComparer;
                                        EditorFeatures editorFeatures = this.editorFeatures;
                                        EditorFeatures obj3 = obj.editorFeatures;
                                        // The last field: its result is returned directly, so it
                                        // is 0 only when all sixteen fields tie.
                                        return editorFeatures.CompareTo(obj3, gcomp);
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    public int CompareTo(object obj)
    {
      // Casts before comparing, so an argument of another type throws InvalidCastException. A null
      // argument casts to null and reaches the null branch, which returns 1.
      return this.CompareTo((AuthUserData)obj);
    }

    /// <summary>
    /// Same field order as the typed overload, but the caller's comparer is passed to the user
    /// type, the option fields, settings, institution info and editor features. The string fields
    /// are still compared ordinally.
    /// </summary>
    public int CompareTo(object obj, IComparer comp)
    {
      // The cast runs before the identity and null checks, so a non-AuthUserData argument throws
      // here. A null argument passes the cast and returns 1 below.
      AuthUserData authUserData = (AuthUserData)obj;
      if (object.ReferenceEquals(this, obj)) 
{
        return 0;
      } 
else
{
        if (obj == null) 
{
          return 1;
        } 
else
{
          int num;
          // The supplied comparer is not used for userId or authToken. Both always use ordinal
          // comparison, whatever culture or case rules the comparer applies.
          num = string.CompareOrdinal(this.userId, authUserData.userId);
          if (0 != num) 
{
            return num;
          } 
else
{
            int num2;
            AuthUserType authUserType = this.userType;
            AuthUserType obj2 = authUserData.userType;
            // Passing comp down keeps nested comparisons consistent with whatever ordering the
            // caller asked for.
            num2 = authUserType.CompareTo(obj2, comp);
            if (0 != num2) 
{
              return num2;
            } 
else
{
              int num3;
              bool flag = this.isConfirmed;
              bool flag2 = authUserData.isConfirmed;
              int num4;
              if (flag == flag2) 
{
                num4 = 0;
              } 
else
{
                num4 = (flag ? 1 : -1);
              }
              num3 = num4;
              if (0 != num3) 
{
                return num3;
              } 
else
{
                flag = this.isDisabled;
                flag2 = authUserData.isDisabled;
                int num5;
                if (flag == flag2) 
{
                  num5 = 0;
                } 
else
{
                  num5 = (flag ? 1 : -1);
                }
                int num6 = num5;
                if (0 != num6) 
{
                  return num6;
                } 
else
{
                  flag = this.isFreemium;
                  flag2 = authUserData.isFreemium;
                  int num7;
                  if (flag == flag2) 
{
                    num7 = 0;
                  } 
else
{
                    num7 = (flag ? 1 : -1);
                  }
                  int num8 = num7;
                  if (0 != num8) 
{
                    return num8;
                  } 
else
{
                    // Option fields go through generic comparison with the caller's comparer, so
                    // their contents are ordered by comp, while None still sorts before Some.
                    int num9 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<bool>>(comp, this.isTrial, authUserData.isTrial);
                    if (0 != num9) 
{
                      return num9;
                    } 
else
{
                      int num10 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, this.email, authUserData.email);
                      if (0 != num10) 
{
                        return num10;
                      } 
else
{
                        int num11 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, this.loginType, authUserData.loginType);
                        if (0 != num11) 
{
                          return num11;
                        } 
else
{
                          int num12 = string.CompareOrdinal(this.authToken, authUserData.authToken);
                          if (0 != num12) 
{
                            return num12;
                          } 
else
{
                            int num13 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, this.csrfToken, authUserData.csrfToken);
                            if (0 != num13) 
{
                              return num13;
                            } 
else
{
                              int num14 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, this.tdiToken, authUserData.tdiToken);
                              if (0 != num14) 
{
                                return num14;
                              } 
else
{
                                flag = this.hasFreemiumGroup;
                                flag2 = authUserData.hasFreemiumGroup;
                                int num15;
                                if (flag == flag2) 
{
                                  num15 = 0;
                                } 
else
{
                                  num15 = (flag ? 1 : -1);
                                }
                                int num16 = num15;
                                if (0 != num16) 
{
                                  return num16;
                                } 
else
{
                                  flag = this.hasFreebieGroup;
                                  flag2 = authUserData.hasFreebieGroup;
                                  int num17;
                                  if (flag == flag2) 
{
                                    num17 = 0;
                                  } 
else
{
                                    num17 = (flag ? 1 : -1);
                                  }
                                  int num18 = num17;
                                  if (0 != num18) 
{
                                    return num18;
                                  } 
else
{
                                    int num19 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Settings>>(comp, this.settings, authUserData.settings);
                                    if (0 != num19) 
{
                                      return num19;
                                    } 
else
{
                                      int num20 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<InstitutionInfo>>(comp, this.institutionInfo, authUserData.institutionInfo);
                                      if (0 != num20) 
{
                                        return num20;
                                      } 
else
{
                                        EditorFeatures editorFeatures = this.editorFeatures;
                                        EditorFeatures obj3 = authUserData.editorFeatures;
                                        // As in the typed overload, this final field decides the
                                        // result only when every earlier field ties.
                                        return editorFeatures.CompareTo(obj3, comp);
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds the hash by folding the fields from editorFeatures back to userId. Each step sets num
    /// = C + (fieldHash + (num &lt;&lt; 6) + (num &gt;&gt; 2)), where C is the fixed constant
    /// shown, so both field order and field values affect the result.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      if (object.ReferenceEquals(this, null)) 
{
        return 0;
      } 
else
{
        // Worked start: with num = 0, both shifts give 0, so the first step yields C plus the
        // editor features hash. If num were 4 at a later step, the mix would add (4 << 6) + (4 >>
        // 2) = 256 + 1 = 257.
        int num = 0;
        // The additions and shifts are meant to wrap around on overflow. C# does this by default
        // outside a checked context, and >> keeps the sign of a negative num.
        num = -1640531527 + (this.editorFeatures.GetHashCode(comp) + ((((num << 6) + (num >> 2)))));
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<InstitutionInfo>>(comp, this.institutionInfo) + ((((num << 6) + (num >> 2)))));
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<Settings>>(comp, this.settings) + ((((num << 6) + (num >> 2)))));
        // Booleans contribute 1 or 0. Because every step shifts and adds C, two records with the
        // same flags in different positions still usually hash differently.
        num = -1640531527 + ((this.hasFreebieGroup ? 1 : 0) + ((((num << 6) + (num >> 2)))));
        num = -1640531527 + ((this.hasFreemiumGroup ? 1 : 0) + ((((num << 6) + (num >> 2)))));
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.tdiToken) + ((((num << 6) + (num >> 2)))));
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.csrfToken) + ((((num << 6) + (num >> 2)))));
        // The auth token is hashed with string.GetHashCode rather than comp, and a null token
        // contributes 0. On runtimes that randomize string hashing, this value can differ between
        // processes.
        int num2 = -1640531527;
        string obj = this.authToken;
        num = num2 + ((((obj != null ? obj.GetHashCode() : 0))) + ((((num << 6) + (num >> 2)))));
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.loginType) + ((((num << 6) + (num >> 2)))));
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.email) + ((((num << 6) + (num >> 2)))));
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<bool>>(comp, this.isTrial) + ((((num << 6) + (num >> 2)))));
        num = -1640531527 + ((this.isFreemium ? 1 : 0) + ((((num << 6) + (num >> 2)))));
        num = -1640531527 + ((this.isDisabled ? 1 : 0) + ((((num << 6) + (num >> 2)))));
        num = -1640531527 + ((this.isConfirmed ? 1 : 0) + ((((num << 6) + (num >> 2)))));
        // The user type is hashed with the same comparer that is passed in, which matches
        // Equals(object, comp) handing comp to the user type's Equals.
        num = -1640531527 + (this.userType.GetHashCode(comp) + ((((num << 6) + (num >> 2)))));
        int num3 = -1640531527;
        string obj2 = this.userId;
        // userId is folded in last, and like authToken it ignores comp and contributes 0 when
        // null.
        num = num3 + ((((obj2 != null ? obj2.GetHashCode() : 0))) + ((((num << 6) + (num >> 2)))));
        return num;
      }
    }

    public override int GetHashCode()
    {
      // Uses the F# generic equality comparer. Because Equals and this hash cover the same sixteen
      // fields, records that are equal always produce the same hash.
      return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// Checks the fields in the same order as comparison and returns false at the first mismatch.
    /// The supplied comparer is used for nested and option fields, and strings use ordinal
    /// equality.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp)
    {
      if (object.ReferenceEquals(this, obj))
{
        return true;
      } 
else{
        if (object.ReferenceEquals(this, null)) 
{
          return false;
        } 
else
{
          // The as-cast turns null and any other type into null, so both fall to the final false
          // branch without throwing.
          AuthUserData y = obj as AuthUserData;
          if (y != null) 
{
            // The static string.Equals is ordinal and treats two null ids as equal, so records
            // built with null ids can still match.
            if (string.Equals(this.userId, y.userId)) 
{
              AuthUserType authUserType = this.userType;
              AuthUserType other = y.userType;
              // The comparer is passed to the user type's Equals so that nested equality follows
              // the caller's rules.
              if (authUserType.Equals(other, comp)) 
{
                if (this.isConfirmed == y.isConfirmed) 
{
                  if (this.isDisabled == y.isDisabled) 
{
                    if (this.isFreemium == y.isFreemium) 
{
                      // Two None options are equal, and None never equals Some. Some values are
                      // compared by their contents with comp.
                      if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<bool>>(comp, this.isTrial, y.isTrial)) 
{
                        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.email, y.email)) 
{
                          if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.loginType, y.loginType)) 
{
                            if (string.Equals(this.authToken, y.authToken)) 
{
                              if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.csrfToken, y.csrfToken)) 
{
                                if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.tdiToken, y.tdiToken)) 
{
                                  if (this.hasFreemiumGroup == y.hasFreemiumGroup) 
{
                                    if (this.hasFreebieGroup == y.hasFreebieGroup) 
{
                                      if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Settings>>(comp, this.settings, y.settings)) 
{
                                        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<InstitutionInfo>>(comp, this.institutionInfo, y.institutionInfo)) 
{
                                          EditorFeatures editorFeatures = this.editorFeatures;
                                          EditorFeatures other2 = y.editorFeatures;
                                          // Reached only when the first fifteen fields match, so
                                          // this call alone decides equality.
                                          return editorFeatures.Equals(other2, comp);
                                        }
                                        else
{
                                          return false;
                                        }
                                      } 
else
{
                                        return false;
                                      }
                                    } 
else
{
                                      return false;
                                    }
                                  } 
else
{
                                    return false;
                                  }
                                } 
else
{
                                  return false;
                                }
                              } 
else
{
                                return false;
                              }
                            } 
else
{
                              return false;
                            }
                          } 
else
{
                            return false;
                          }
                        } 
else
{
                          return false;
                        }
                      } 
else
{
                        return false;
                      }
                    } 
else
{
                      return false;
                    }
                  } 
else
{
                    return false;
                  }
                } 
else
{
                  return false;
                }
              } 
else
{
                return false;
              }
            } 
else
{
              return false;
            }
          } 
else
{
            return false;
          }
        }
      }
    }

    /// <summary>
    /// Builds a reader that first reads the "id" field with the Weak string reader, then binds the
    /// id into an AuthUserDataFactory. The five parameters do not come from the JSON; they are
    /// captured once in the factory, so each read done with this reader receives the same group
    /// names and tokens.
    /// </summary>
    public static Json.JsonReader<AuthUserData> jsonReader(string freemiumGroup, string freebieGroup, string authToken, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken)
    {
      // Bind runs the factory only after the id has been read. If the id read fails, the factory
      // is never reached for that input.
      return Json.AutoOpens.readJson.Bind<string, AuthUserData>(Json.JsonR.@field<string>("id", Json.JsonR.Weak.@string), new AuthUserDataFactory(freemiumGroup, freebieGroup, authToken, csrfToken, tdiToken)
      );
    }

    /// <summary>
    /// The same field-by-field check as the comparer overload, but option fields use F# ER equality
    /// and nested values use their own single-argument Equals. A null argument returns false.
    /// </summary>
    public bool Equals(AuthUserData obj)
    {
      if (object.ReferenceEquals(this, obj)) 
{
        return true;
      } 
else{
        if (object.ReferenceEquals(this, null))
{
          return false;
        } 
else{
          if (obj == null) 
{
            return false;
          } 
else
{
            // The static string.Equals is ordinal, and two null ids count as equal here too.
            if (string.Equals(this.userId, obj.userId)) 
{
              if (this.userType.Equals(obj.userType)) 
{
                if (this.isConfirmed == obj.isConfirmed) 
{
                  if (this.isDisabled == obj.isDisabled) 
{
                    if (this.isFreemium == obj.isFreemium) 
{
                      // ER equality on options treats two Nones as equal and compares Some values
                      // structurally, without any supplied comparer.
                      if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<bool>>(this.isTrial, obj.isTrial)) 
{
                        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.email, obj.email)) 
{
                          if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.loginType, obj.loginType)) 
{
                            if (string.Equals(this.authToken, obj.authToken)) 
{
                              if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.csrfToken, obj.csrfToken)) 
{
                                if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.tdiToken, obj.tdiToken)) 
{
                                  if (this.hasFreemiumGroup == obj.hasFreemiumGroup) 
{
                                    if (this.hasFreebieGroup == obj.hasFreebieGroup) 
{
                                      if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<Settings>>(this.settings, obj.settings)) 
{
                                        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<InstitutionInfo>>(this.institutionInfo, obj.institutionInfo)) 
{
                                          // Only the editor features remain, so their own Equals
                                          // gives the final answer.
                                          return this.editorFeatures.Equals(obj.editorFeatures);
                                        }
                                        else
{
                                          return false;
                                        }
                                      } 
else
{
                                        return false;
                                      }
                                    } 
else
{
                                      return false;
                                    }
                                  } 
else
{
                                    return false;
                                  }
                                } 
else
{
                                  return false;
                                }
                              } 
else
{
                                return false;
                              }
                            } 
else
{
                              return false;
                            }
                          } 
else
{
                            return false;
                          }
                        } 
else
{
                          return false;
                        }
                      } 
else
{
                        return false;
                      }
                    } 
else
{
                      return false;
                    }
                  } 
else
{
                    return false;
                  }
                } 
else
{
                  return false;
                }
              } 
else
{
                return false;
              }
            } 
else
{
              return false;
            }
          }
        }
      }
    }

    public sealed override bool Equals(object obj)
    {
      // The as-cast sends null and any other type to the typed Equals as null, which returns
      // false. The sealed override keeps object equality tied to the typed version.
      return this.Equals(obj as AuthUserData);
    }
  }
}
