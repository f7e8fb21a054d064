using System.Collections;
using Elvera.Api.Data;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace AlertJson {
  static partial class JsonReaderFactories {
    private const int HashSeed = -1640531527;

    private static int CompareInts(int left, int right) {
      if (left < right) {
        return -1;
      }
      return left > right ? 1 : 0;
    }

    private static int CompareBools(bool left, bool right) {
      return CompareInts(left ? 1 : 0, right ? 1 : 0);
    }

    private static int CompareDoubles(double left, double right) {
      if (left < right) {
        return -1;
      }
      if (left > right) {
        return 1;
      }
      if (left == right) {
        return 0;
      }
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(LanguagePrimitives.GenericComparer, left, right);
    }

    private static int CombineHash(int hash, int value) {
      return HashSeed + (value + ((hash << 6) + (hash >> 2)));
    }

    private static int StringHash(string value) {
      return value != null ? value.GetHashCode() : 0;
    }

    private static int CompareActions(CapiTextTransformAction @this, CapiTextTransformAction obj) {
      int thisTag = @this is CapiTextTransformAction.Delete ? 1 : 0;
      int objTag = obj is CapiTextTransformAction.Delete ? 1 : 0;
      if (thisTag != objTag) {
        return thisTag - objTag;
      }
      var thisInsert = @this as CapiTextTransformAction.Insert;
      if (thisInsert != null) {
        var objInsert = (CapiTextTransformAction.Insert)obj;
        int byInsertPosition = CompareInts(thisInsert._position, objInsert._position);
        if (byInsertPosition != 0) {
          return byInsertPosition;
        }
        return string.CompareOrdinal(thisInsert._text, objInsert._text);
      }
      var thisDelete = (CapiTextTransformAction.Delete)@this;
      var objDelete = (CapiTextTransformAction.Delete)obj;
      int byDeletePosition = CompareInts(thisDelete._position, objDelete._position);
      if (byDeletePosition != 0) {
        return byDeletePosition;
      }
      return string.CompareOrdinal(thisDelete._text, objDelete._text);
    }

    internal static int CompareTextTransformActions(CapiTextTransformAction @this, CapiTextTransformAction obj, Unit unitVar) {
      return CompareActions(@this, obj);
    }

    internal static int CompareTextTransformActionsFast(CapiTextTransformAction @this, CapiTextTransformAction objTemp, Unit unitVar) {
      return CompareActions(@this, objTemp);
    }

    internal static FSharpList<char> EncodeBase36Chars(FSharpList<char> digits, int value) {
      const string alphabet = "0123456789abcdefghijklmnopqrstuvwxyz";
      if (digits.IsEmpty && value == 0) {
        return FSharpList<char>.Cons('0', FSharpList<char>.Empty);
      }
      while (value != 0) {
        digits = FSharpList<char>.Cons(alphabet[value % alphabet.Length], digits);
        value = value / alphabet.Length;
      }
      return digits;
    }

    internal static string ToBase36String(int x) {
      return new string(ArrayModule.OfList(EncodeBase36Chars(FSharpList<char>.Empty, x)));
    }

    internal static int CompareOptionalProperties(AlertExtraProperties @this, AlertExtraProperties obj, Unit unitVar) {
      return CompareOptionalPropertiesWith(LanguagePrimitives.GenericComparer, @this, obj, null);
    }

    internal static int CompareStringProperties(AlertExtraProperties @this, AlertExtraProperties obj, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int result = string.CompareOrdinal(@this.za, obj.za);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this.zb, obj.zb);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this.zc, obj.zc);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this.zd, obj.zd);
      if (result != 0) {
        return result;
      }
      return CompareOptionalProperties(@this, obj, null);
    }

    internal static int CompareNumericProperties(AlertExtraProperties @this, AlertExtraProperties obj, Unit unitVar) {
      int result = CompareBools(@this.yw, obj.yw);
      if (result != 0) {
        return result;
      }
      result = CompareBools(@this.yx, obj.yx);
      if (result != 0) {
        return result;
      }
      result = CompareInts(@this.yy, obj.yy);
      if (result != 0) {
        return result;
      }
      result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<double>>(LanguagePrimitives.GenericComparer, @this.yz, obj.yz);
      if (result < 0) {
        return result;
      }
      return CompareStringProperties(@this, obj, result, null);
    }

    internal static int CompareBaseProperties(AlertExtraProperties @this, AlertExtraProperties obj, Unit unitVar) {
      int result = CompareInts(@this.ys, obj.ys);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this.yt, obj.yt);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this.yu, obj.yu);
      if (result != 0) {
        return result;
      }
      result = CompareBools(@this.yv, obj.yv);
      if (result != 0) {
        return result;
      }
      return CompareNumericProperties(@this, obj, null);
    }

    internal static int CompareOptionalPropertiesWith(IComparer comp, AlertExtraProperties @this, AlertExtraProperties objTemp, Unit unitVar) {
      int result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<bool>>(comp, @this.ze, objTemp.ze);
      if (result != 0) {
        return result;
      }
      result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, @this.zf, objTemp.zf);
      if (result != 0) {
        return result;
      }
      result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, @this.zg, objTemp.zg);
      if (result != 0) {
        return result;
      }
      result = CompareBools(@this.zh, objTemp.zh);
      if (result != 0) {
        return result;
      }
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<bool>>(comp, @this.zi, objTemp.zi);
    }

    internal static int CompareStringPropertiesWith(IComparer comp, AlertExtraProperties @this, AlertExtraProperties objTemp, int n, Unit unitVar) {
      if (n > 0) {
        return n;
      }
      int result = string.CompareOrdinal(@this.za, objTemp.za);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this.zb, objTemp.zb);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this.zc, objTemp.zc);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this.zd, objTemp.zd);
      if (result != 0) {
        return result;
      }
      return CompareOptionalPropertiesWith(comp, @this, objTemp, null);
    }

    internal static int CompareNumericPropertiesWith(IComparer comp, AlertExtraProperties @this, AlertExtraProperties objTemp, Unit unitVar) {
      int result = CompareBools(@this.yw, objTemp.yw);
      if (result != 0) {
        return result;
      }
      result = CompareBools(@this.yx, objTemp.yx);
      if (result != 0) {
        return result;
      }
      result = CompareInts(@this.yy, objTemp.yy);
      if (result != 0) {
        return result;
      }
      result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<double>>(comp, @this.yz, objTemp.yz);
      if (result < 0) {
        return result;
      }
      return CompareStringPropertiesWith(comp, @this, objTemp, result, null);
    }

    internal static int CompareBasePropertiesWith(IComparer comp, AlertExtraProperties @this, AlertExtraProperties objTemp, Unit unitVar) {
      int result = CompareInts(@this.ys, objTemp.ys);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this.yt, objTemp.yt);
      if (result != 0) {
        return result;
      }
      result = string.CompareOrdinal(@this.yu, objTemp.yu);
      if (result != 0) {
        return result;
      }
      result = CompareBools(@this.yv, objTemp.yv);
      if (result != 0) {
        return result;
      }
      return CompareNumericPropertiesWith(comp, @this, objTemp, null);
    }

    internal static int GetExtraPropertiesHash(IEqualityComparer comp, AlertExtraProperties @this, Unit unitVar) {
      int hash = 0;
      hash = CombineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<bool>>(comp, @this.zi));
      hash = CombineHash(hash, @this.zh ? 1 : 0);
      hash = CombineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, @this.zg));
      hash = CombineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, @this.zf));
      hash = CombineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<bool>>(comp, @this.ze));
      hash = CombineHash(hash, StringHash(@this.zd));
      hash = CombineHash(hash, StringHash(@this.zc));
      hash = CombineHash(hash, StringHash(@this.zb));
      hash = CombineHash(hash, StringHash(@this.za));
      hash = CombineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<double>>(comp, @this.yz));
      hash = CombineHash(hash, @this.yy);
      hash = CombineHash(hash, @this.yx ? 1 : 0);
      hash = CombineHash(hash, @this.yw ? 1 : 0);
      hash = CombineHash(hash, @this.yv ? 1 : 0);
      hash = CombineHash(hash, StringHash(@this.yu));
      hash = CombineHash(hash, StringHash(@this.yt));
      hash = CombineHash(hash, @this.ys);
      hash = CombineHash(hash, StringHash(@this.yr));
      return hash;
    }

    internal static bool AreOptionalPropertiesEqual(AlertExtraProperties @this, AlertExtraProperties that, IEqualityComparer comp, Unit unitVar) {
      return string.Equals(@this.za, that.za)
        && string.Equals(@this.zb, that.zb)
        && string.Equals(@this.zc, that.zc)
        && string.Equals(@this.zd, that.zd)
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<bool>>(comp, @this.ze, that.ze)
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, @this.zf, that.zf)
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, @this.zg, that.zg)
        && @this.zh == that.zh
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<bool>>(comp, @this.zi, that.zi);
    }

    internal static bool AreBasePropertiesEqual(AlertExtraProperties @this, AlertExtraProperties that, IEqualityComparer comp, Unit unitVar) {
      return string.Equals(@this.yr, that.yr)
        && @this.ys == that.ys
        && string.Equals(@this.yt, that.yt)
        && string.Equals(@this.yu, that.yu)
        && @this.yv == that.yv
        && @this.yw == that.yw
        && @this.yx == that.yx
        && @this.yy == that.yy
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<double>>(comp, @this.yz, that.yz)
        && AreOptionalPropertiesEqual(@this, that, comp, null);
    }

    internal static bool ArePropertiesEqual(AlertExtraProperties @this, AlertExtraProperties obj, Unit unitVar) {
      return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<double>>(@this.yz, obj.yz)
        && string.Equals(@this.za, obj.za)
        && string.Equals(@this.zb, obj.zb)
        && string.Equals(@this.zc, obj.zc)
        && string.Equals(@this.zd, obj.zd)
        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<bool>>(@this.ze, obj.ze)
        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(@this.zf, obj.zf)
        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(@this.zg, obj.zg)
        && @this.zh == obj.zh
        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<bool>>(@this.zi, obj.zi);
    }

    internal static int ComparePrimaryScores(OutcomeScores @this, OutcomeScores obj, Unit unitVar) {
      int result = CompareDoubles(@this.zp, obj.zp);
      if (result != 0) {
        return result;
      }
      result = CompareDoubles(@this.zq, obj.zq);
      if (result != 0) {
        return result;
      }
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<double>>(LanguagePrimitives.GenericComparer, @this.zr, obj.zr);
    }

    internal static int CompareOutcomeScores(OutcomeScores @this, OutcomeScores obj, Unit unitVar) {
      if (obj == null) {
        return 1;
      }
      int result = CompareDoubles(@this.zn, obj.zn);
      if (result != 0) {
        return result;
      }
      result = CompareDoubles(@this.zo, obj.zo);
      if (result != 0) {
        return result;
      }
      return ComparePrimaryScores(@this, obj, null);
    }
  }
}
