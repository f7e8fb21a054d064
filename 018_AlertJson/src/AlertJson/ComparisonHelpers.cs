using System;
using System.Collections;
using System.Diagnostics;
using Elvera.Api.Data;
using Elvera.Api.Interfaces;
using Elvera.Auth.Data;
using Elvera.Auth.Interfaces;
using Elvera.Json;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace AlertJson {
  internal static class ComparisonHelpers {
    [Serializable]
    internal sealed class PairKeySelector : FSharpFunc<Tuple<string, JsonValue>, string> {
      [DebuggerNonUserCode]
      internal PairKeySelector() {
      }
      public override string Invoke(Tuple<string,JsonValue> tupledArg) {
        string text = tupledArg.Item1;
        JsonValue value = tupledArg.Item2;
        return text;
      }
    }
    internal static string JoinPairKeys(Tuple<string, JsonValue>[] pairs, JsonValue json) {
      return string.Join(", ", SeqModule.Map<Tuple<string, JsonValue>, string>(new ComparisonHelpers.PairKeySelector(), pairs));
    }
    internal static int CompareTogglesFlagsB(Elvera.Api.Interfaces.CheckingToggles @this, Elvera.Api.Interfaces.CheckingToggles obj, Unit unitVar) {
      int num2;
      bool flag = @this.aej;
      bool flag2 = obj.aej;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this.aek;
      flag2 = obj.aek;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      flag = @this.ael;
      flag2 = obj.ael;
      int num5;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num5 = -1;
      } else {
        num5 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num6 = num5;
      if (num6 < 0) {
        return num6;
      }
      if (num6 > 0) {
        return num6;
      }
      flag = @this.aem;
      flag2 = obj.aem;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        return -1;
      }
      return (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
    }
    internal static int CompareTogglesFlagsA(Elvera.Api.Interfaces.CheckingToggles @this, Elvera.Api.Interfaces.CheckingToggles obj, Unit unitVar) {
      int num2;
      bool flag = @this.aeg;
      bool flag2 = obj.aeg;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this.aeh;
      flag2 = obj.aeh;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      flag = @this.aei;
      flag2 = obj.aei;
      int num5;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num5 = -1;
      } else {
        num5 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num6 = num5;
      if (num6 < 0) {
        return num6;
      }
      if (num6 > 0) {
        return num6;
      }
      return CompareTogglesFlagsB(@this, obj, null);
    }
    internal static int CompareTogglesFlagsBTemp(Elvera.Api.Interfaces.CheckingToggles @this, Elvera.Api.Interfaces.CheckingToggles objTemp, Unit unitVar) {
      int num2;
      bool flag = @this.aej;
      bool flag2 = objTemp.aej;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this.aek;
      flag2 = objTemp.aek;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      flag = @this.ael;
      flag2 = objTemp.ael;
      int num5;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num5 = -1;
      } else {
        num5 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num6 = num5;
      if (num6 < 0) {
        return num6;
      }
      if (num6 > 0) {
        return num6;
      }
      flag = @this.aem;
      flag2 = objTemp.aem;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        return -1;
      }
      return (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
    }
    internal static int CompareTogglesFlagsATemp(Elvera.Api.Interfaces.CheckingToggles @this, Elvera.Api.Interfaces.CheckingToggles objTemp, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int num2;
      bool flag = @this.aeg;
      bool flag2 = objTemp.aeg;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this.aeh;
      flag2 = objTemp.aeh;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      flag = @this.aei;
      flag2 = objTemp.aei;
      int num5;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num5 = -1;
      } else {
        num5 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num6 = num5;
      if (num6 < 0) {
        return num6;
      }
      if (num6 > 0) {
        return num6;
      }
      return CompareTogglesFlagsBTemp(@this, objTemp, null);
    }
    internal static bool TogglesEquals(Elvera.Api.Interfaces.CheckingToggles @this, object obj, Unit unitVar) {
      Elvera.Api.Interfaces.CheckingToggles checkingToggles = obj as Elvera.Api.Interfaces.CheckingToggles;
      if (checkingToggles != null && @this.aef == checkingToggles.aef && @this.aeg == checkingToggles.aeg && @this.aeh == checkingToggles.aeh && @this.aei == checkingToggles.aei && @this.aej == checkingToggles.aej && @this.aek == checkingToggles.aek && @this.ael == checkingToggles.ael) {
        return @this.aem == checkingToggles.aem;
      }
      return false;
    }
    internal static int CompareUpdateApiItem(Elvera.Api.Interfaces.UpdateApiItem @this, Elvera.Api.Interfaces.UpdateApiItem obj, Unit unitVar) {
      int num2;
      num2 = string.CompareOrdinal(@this.aet, obj.aet);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num = string.CompareOrdinal(@this.aeu, obj.aeu);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num3 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<DateTime>>(LanguagePrimitives.GenericComparer, @this.aev, obj.aev);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Elvera.Api.Interfaces.UpdateApiItemConstraints>>(LanguagePrimitives.GenericComparer, @this.aew, obj.aew);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Elvera.Api.Interfaces.UpdateApiDelayDays>>(LanguagePrimitives.GenericComparer, @this.aex, obj.aex);
    }
    internal static int CompareUpdateApiItemWith(IComparer comp, Elvera.Api.Interfaces.UpdateApiItem @this, Elvera.Api.Interfaces.UpdateApiItem objTemp, Unit unitVar) {
      int num = string.CompareOrdinal(@this.aet, objTemp.aet);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num2 = string.CompareOrdinal(@this.aeu, objTemp.aeu);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num3 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<DateTime>>(comp, @this.aev, objTemp.aev);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Elvera.Api.Interfaces.UpdateApiItemConstraints>>(comp, @this.aew, objTemp.aew);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Elvera.Api.Interfaces.UpdateApiDelayDays>>(comp, @this.aex, objTemp.aex);
    }
    internal static int CompareUpdateConfig(Elvera.Api.Interfaces.UpdateConfig @this, Elvera.Api.Interfaces.UpdateConfig obj, Unit unitVar) {
      int num2;
      num2 = string.CompareOrdinal(@this.afa, obj.afa);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      bool flag = @this.afb;
      bool flag2 = obj.afb;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this.afc;
      flag2 = obj.afc;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      ulong num5 = @this.afd;
      ulong num6 = obj.afd;
      if (num5 < num6) {
        return -1;
      }
      if (num5 > num6) {
        return 1;
      }
      return 0;
    }
    internal static int CompareUpdateConfigWith(Elvera.Api.Interfaces.UpdateConfig @this, Elvera.Api.Interfaces.UpdateConfig objTemp, Unit unitVar) {
      int num = string.CompareOrdinal(@this.afa, objTemp.afa);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      bool flag = @this.afb;
      bool flag2 = objTemp.afb;
      int num2;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num2 = -1;
      } else {
        num2 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num3 = num2;
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      flag = @this.afc;
      flag2 = objTemp.afc;
      int num4;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num4 = -1;
      } else {
        num4 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num5 = num4;
      if (num5 < 0) {
        return num5;
      }
      if (num5 > 0) {
        return num5;
      }
      ulong num6 = @this.afd;
      ulong num7 = objTemp.afd;
      if (num6 < num7) {
        return -1;
      }
      if (num6 > num7) {
        return 1;
      }
      return 0;
    }
    internal static int CompareUserInfo(Elvera.Api.Interfaces.UserInfo @this, Elvera.Api.Interfaces.UserInfo obj, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int num2;
      bool flag = @this.afg;
      bool flag2 = obj.afg;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num3 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<long>>(LanguagePrimitives.GenericComparer, @this.afh, obj.afh);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = string.CompareOrdinal(@this.afi, obj.afi);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      IComparer genericComparer = LanguagePrimitives.GenericComparer;
      return @this.afj.CompareTo(obj.afj, genericComparer);
    }
    internal static int CompareUserInfoWith(IComparer comp, Elvera.Api.Interfaces.UserInfo @this, Elvera.Api.Interfaces.UserInfo objTemp, Unit unitVar) {
      int num2;
      bool flag = @this.aff;
      bool flag2 = objTemp.aff;
      int num = ((flag ? 1 : 0) < (flag2 ? 1 : 0)) ? -1 : (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0);
      num2 = num;
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      flag = @this.afg;
      flag2 = objTemp.afg;
      int num3;
      if ((flag ? 1 : 0) < (flag2 ? 1 : 0)) {
        num3 = -1;
      } else {
        num3 = (((flag ? 1 : 0) > (flag2 ? 1 : 0)) ? 1 : 0) > 0 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      int num5 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<long>>(comp, @this.afh, objTemp.afh);
      if (num5 < 0) {
        return num5;
      }
      if (num5 > 0) {
        return num5;
      }
      int num6 = string.CompareOrdinal(@this.afi, objTemp.afi);
      if (num6 < 0) {
        return num6;
      }
      if (num6 > 0) {
        return num6;
      }
      return @this.afj.CompareTo(objTemp.afj, comp);
    }
    internal static int CompareEnvironmentInfoTail(Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo obj, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int num2;
      num2 = string.CompareOrdinal(@this.afu, obj.afu);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num = string.CompareOrdinal(@this.afv, obj.afv);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int afw = @this.afw;
      int afw2 = obj.afw;
      int num3;
      if (afw < afw2) {
        num3 = -1;
      } else {
        num3 = afw > afw2 ? 1 : 0;
      }
      int num4 = num3;
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      IComparer genericComparer = LanguagePrimitives.GenericComparer;
      return @this.afx.CompareTo(obj.afx, genericComparer);
    }
    internal static int CompareEnvironmentInfoA(Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo obj, Unit unitVar) {
      int num2;
      num2 = string.CompareOrdinal(@this.afp, obj.afp);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num = string.CompareOrdinal(@this.afq, obj.afq);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num3 = string.CompareOrdinal(@this.afr, obj.afr);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = string.CompareOrdinal(@this.afs, obj.afs);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      int num5 = string.CompareOrdinal(@this.aft, obj.aft);
      if (num5 < 0) {
        return num5;
      }
      return CompareEnvironmentInfoTail(@this, obj, num5, null);
    }
    internal static int CompareEnvironmentInfoB(Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo obj, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int num2;
      num2 = string.CompareOrdinal(@this.afl, obj.afl);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num = string.CompareOrdinal(@this.afm, obj.afm);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num3 = string.CompareOrdinal(@this.afn, obj.afn);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = string.CompareOrdinal(@this.afo, obj.afo);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      return CompareEnvironmentInfoA(@this, obj, null);
    }
    internal static int CompareEnvironmentInfoTailWith(IComparer comp, Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo objTemp, Unit unitVar) {
      int num = string.CompareOrdinal(@this.aft, objTemp.aft);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num2 = string.CompareOrdinal(@this.afu, objTemp.afu);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num3 = string.CompareOrdinal(@this.afv, objTemp.afv);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int afw = @this.afw;
      int afw2 = objTemp.afw;
      int num4;
      if (afw < afw2) {
        num4 = -1;
      } else {
        num4 = afw > afw2 ? 1 : 0;
      }
      int num5 = num4;
      if (num5 < 0) {
        return num5;
      }
      if (num5 > 0) {
        return num5;
      }
      return @this.afx.CompareTo(objTemp.afx, comp);
    }
    internal static int CompareEnvironmentInfoAWith(IComparer comp, Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo objTemp, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int num = string.CompareOrdinal(@this.afp, objTemp.afp);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num2 = string.CompareOrdinal(@this.afq, objTemp.afq);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num3 = string.CompareOrdinal(@this.afr, objTemp.afr);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = string.CompareOrdinal(@this.afs, objTemp.afs);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      return CompareEnvironmentInfoTailWith(comp, @this, objTemp, null);
    }
    internal static int CompareEnvironmentInfoBWith(IComparer comp, Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo objTemp, Unit unitVar) {
      int num = string.CompareOrdinal(@this.afk, objTemp.afk);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      int num2 = string.CompareOrdinal(@this.afl, objTemp.afl);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      int num3 = string.CompareOrdinal(@this.afm, objTemp.afm);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      int num4 = string.CompareOrdinal(@this.afn, objTemp.afn);
      if (num4 < 0) {
        return num4;
      }
      if (num4 > 0) {
        return num4;
      }
      int num5 = string.CompareOrdinal(@this.afo, objTemp.afo);
      if (num5 < 0) {
        return num5;
      }
      return CompareEnvironmentInfoAWith(comp, @this, objTemp, num5, null);
    }
    internal static int HashEnvironmentInfo(IEqualityComparer comp, Elvera.Api.Interfaces.EnvironmentInfo @this, Unit unitVar) {
      int num = 0;
      num = -1640531527 + (@this.afx.GetHashCode(comp) + ((num << 6) + (num >> 2)));
      num = -1640531527 + (@this.afw + ((num << 6) + (num >> 2)));
      int num2 = -1640531527;
      string text = @this.afv;
      int num3;
      if (text != null) {
        num3 = text.GetHashCode();
      } else {
        num3 = 0;
      }
      num = num2 + (num3 + ((num << 6) + (num >> 2)));
      int num4 = -1640531527;
      text = @this.afu;
      int num5;
      if (text != null) {
        num5 = text.GetHashCode();
      } else {
        num5 = 0;
      }
      num = num4 + (num5 + ((num << 6) + (num >> 2)));
      int num6 = -1640531527;
      text = @this.aft;
      int num7;
      if (text != null) {
        num7 = text.GetHashCode();
      } else {
        num7 = 0;
      }
      num = num6 + (num7 + ((num << 6) + (num >> 2)));
      int num8 = -1640531527;
      text = @this.afs;
      int num9;
      if (text != null) {
        num9 = text.GetHashCode();
      } else {
        num9 = 0;
      }
      num = num8 + (num9 + ((num << 6) + (num >> 2)));
      int num10 = -1640531527;
      text = @this.afr;
      int num11;
      if (text != null) {
        num11 = text.GetHashCode();
      } else {
        num11 = 0;
      }
      num = num10 + (num11 + ((num << 6) + (num >> 2)));
      int num12 = -1640531527;
      text = @this.afq;
      int num13;
      if (text != null) {
        num13 = text.GetHashCode();
      } else {
        num13 = 0;
      }
      num = num12 + (num13 + ((num << 6) + (num >> 2)));
      int num14 = -1640531527;
      text = @this.afp;
      int num15;
      if (text != null) {
        num15 = text.GetHashCode();
      } else {
        num15 = 0;
      }
      num = num14 + (num15 + ((num << 6) + (num >> 2)));
      int num16 = -1640531527;
      text = @this.afo;
      int num17;
      if (text != null) {
        num17 = text.GetHashCode();
      } else {
        num17 = 0;
      }
      num = num16 + (num17 + ((num << 6) + (num >> 2)));
      int num18 = -1640531527;
      text = @this.afn;
      int num19;
      if (text != null) {
        num19 = text.GetHashCode();
      } else {
        num19 = 0;
      }
      num = num18 + (num19 + ((num << 6) + (num >> 2)));
      int num20 = -1640531527;
      text = @this.afm;
      int num21;
      if (text != null) {
        num21 = text.GetHashCode();
      } else {
        num21 = 0;
      }
      num = num20 + (num21 + ((num << 6) + (num >> 2)));
      int num22 = -1640531527;
      text = @this.afl;
      int num23;
      if (text != null) {
        num23 = text.GetHashCode();
      } else {
        num23 = 0;
      }
      num = num22 + (num23 + ((num << 6) + (num >> 2)));
      int num24 = -1640531527;
      text = @this.afk;
      int num25;
      if (text != null) {
        num25 = text.GetHashCode();
      } else {
        num25 = 0;
      }
      return num24 + (num25 + ((num << 6) + (num >> 2)));
    }
    internal static bool EnvironmentInfoEqualsWith(Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo that, IEqualityComparer comp, Unit unitVar) {
      if (string.Equals(@this.afp, that.afp) && string.Equals(@this.afq, that.afq) && string.Equals(@this.afr, that.afr) && string.Equals(@this.afs, that.afs) && string.Equals(@this.aft, that.aft) && string.Equals(@this.afu, that.afu) && string.Equals(@this.afv, that.afv) && @this.afw == that.afw) {
        return @this.afx.Equals(that.afx, comp);
      }
      return false;
    }
    internal static bool EnvironmentInfoEquals(Elvera.Api.Interfaces.EnvironmentInfo @this, Elvera.Api.Interfaces.EnvironmentInfo obj, Unit unitVar) {
      if (string.Equals(@this.afo, obj.afo)) {
        if (string.Equals(@this.afp, obj.afp)) {
          if (string.Equals(@this.afq, obj.afq)) {
            if (string.Equals(@this.afr, obj.afr)) {
              if (string.Equals(@this.afs, obj.afs)) {
                if (string.Equals(@this.aft, obj.aft)) {
                  if (string.Equals(@this.afu, obj.afu)) {
                    if (string.Equals(@this.afv, obj.afv)) {
                      if (@this.afw == obj.afw) {
                        return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<string>>(@this.afx, obj.afx);
                      }
                      return false;
                    }
                    return false;
                  }
                  return false;
                }
                return false;
              }
              return false;
            }
            return false;
          }
          return false;
        }
        return false;
      }
      return false;
    }
    internal static int CompareAuthSessionDetails(Elvera.Api.Interfaces.AuthSessionDetails @this, Elvera.Api.Interfaces.AuthSessionDetails obj, Unit unitVar) {
      AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished = (AuthSessionDetails.AuthSessionStatusEstablished) @this;
      AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished2 = (AuthSessionDetails.AuthSessionStatusEstablished) obj;
      IComparer genericComparer = LanguagePrimitives.GenericComparer;
      AuthDetails item = authSessionStatusEstablished.item1;
      AuthDetails item2 = authSessionStatusEstablished2.item1;
      int num = item.CompareTo(item2, genericComparer);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      genericComparer = LanguagePrimitives.GenericComparer;
      AuthUserData item3 = authSessionStatusEstablished.item2;
      AuthUserData item4 = authSessionStatusEstablished2.item2;
      int num2 = item3.CompareTo(item4, genericComparer);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      genericComparer = LanguagePrimitives.GenericComparer;
      DapiUserData item5 = authSessionStatusEstablished.item3;
      DapiUserData item6 = authSessionStatusEstablished2.item3;
      int num3 = item5.CompareTo(item6, genericComparer);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      genericComparer = LanguagePrimitives.GenericComparer;
      SubscriptionUserData item7 = authSessionStatusEstablished.item4;
      SubscriptionUserData item8 = authSessionStatusEstablished2.item4;
      return item7.CompareTo(item8, genericComparer);
    }
    internal static int CompareAuthSessionDetailsWith(IComparer comp, Elvera.Api.Interfaces.AuthSessionDetails @this, Elvera.Api.Interfaces.AuthSessionDetails objTemp, Unit unitVar) {
      AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished = (AuthSessionDetails.AuthSessionStatusEstablished) @this;
      AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished2 = (AuthSessionDetails.AuthSessionStatusEstablished) objTemp;
      AuthDetails item = authSessionStatusEstablished.item1;
      AuthDetails item2 = authSessionStatusEstablished2.item1;
      int num = item.CompareTo(item2, comp);
      if (num < 0) {
        return num;
      }
      if (num > 0) {
        return num;
      }
      AuthUserData item3 = authSessionStatusEstablished.item2;
      AuthUserData item4 = authSessionStatusEstablished2.item2;
      int num2 = item3.CompareTo(item4, comp);
      if (num2 < 0) {
        return num2;
      }
      if (num2 > 0) {
        return num2;
      }
      DapiUserData item5 = authSessionStatusEstablished.item3;
      DapiUserData item6 = authSessionStatusEstablished2.item3;
      int num3 = item5.CompareTo(item6, comp);
      if (num3 < 0) {
        return num3;
      }
      if (num3 > 0) {
        return num3;
      }
      SubscriptionUserData item7 = authSessionStatusEstablished.item4;
      SubscriptionUserData item8 = authSessionStatusEstablished2.item4;
      return item7.CompareTo(item8, comp);
    }
    internal static bool AuthSessionDetailsEquals(Elvera.Api.Interfaces.AuthSessionDetails @this, Elvera.Api.Interfaces.AuthSessionDetails that, IEqualityComparer comp, Unit unitVar) {
      int num;
      Elvera.Api.Interfaces.AuthSessionDetails authSessionDetails = @this;
      int num2;
      if (authSessionDetails is AuthSessionDetails._AuthSessionNetError) {
        num2 = 2;
      } else
      if (authSessionDetails is AuthSessionDetails.AuthSessionStatusError) {
        num2 = 1;
      } else {
        num2 = 0;
      }
      num = num2;
      int num3;
      Elvera.Api.Interfaces.AuthSessionDetails authSessionDetails2 = that;
      int num4;
      if (authSessionDetails2 is AuthSessionDetails._AuthSessionNetError) {
        num4 = 2;
      } else
      if (authSessionDetails2 is AuthSessionDetails.AuthSessionStatusError) {
        num4 = 1;
      } else {
        num4 = 0;
      }
      num3 = num4;
      if (num == num3) {
        Elvera.Api.Interfaces.AuthSessionDetails authSessionDetails3 = @this;
        if (authSessionDetails3 is AuthSessionDetails.AuthSessionStatusEstablished) {
          AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished = (AuthSessionDetails.AuthSessionStatusEstablished)@this;
          AuthSessionDetails.AuthSessionStatusEstablished authSessionStatusEstablished2 = (AuthSessionDetails.AuthSessionStatusEstablished)that;
          AuthDetails item = authSessionStatusEstablished.item1;
          AuthDetails item2 = authSessionStatusEstablished2.item1;
          if (item.Equals(item2, comp)) {
            AuthUserData item3 = authSessionStatusEstablished.item2;
            AuthUserData item4 = authSessionStatusEstablished2.item2;
            if (item3.Equals(item4, comp)) {
              DapiUserData item5 = authSessionStatusEstablished.item3;
              DapiUserData item6 = authSessionStatusEstablished2.item3;
              if (item5.Equals(item6, comp)) {
                SubscriptionUserData item7 = authSessionStatusEstablished.item4;
                SubscriptionUserData item8 = authSessionStatusEstablished2.item4;
                return item7.Equals(item8, comp);
              }
              return false;
            }
            return false;
          }
          return false;
        }
        if (authSessionDetails3 is AuthSessionDetails.AuthSessionStatusError) {
          Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError authSessionStatusError = (Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError) @this;
          Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError authSessionStatusError2 = (Elvera.Api.Interfaces.AuthSessionDetails.AuthSessionStatusError) that;
          Elvera.Auth.Interfaces.AuthStatusError item9 = authSessionStatusError.item;
          Elvera.Auth.Interfaces.AuthStatusError item10 = authSessionStatusError2.item;
          return item9.Equals(item10, comp);
        }
        return true;
      }
      return false;
    }
  }
}
