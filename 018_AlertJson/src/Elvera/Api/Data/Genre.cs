using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Elvera.Api.Data
{
    /// <summary>The kind of document, sent to the checking service as its genre id.</summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class Genre
    {
        public static class Tags
        {
            public const int General = 0;
            public const int AcademicEssay = 1;
            public const int AcademicCase = 2;
            public const int AcademicDisser = 3;
            public const int AcademicGeneral = 4;
            public const int AcademicLetter = 5;
            public const int AcademicProposal = 6;
            public const int AcademicReport = 7;
            public const int AcademicResults = 8;
            public const int AcademicReview = 9;
            public const int BusinessAdv = 10;
            public const int BusinessArticle = 11;
            public const int BusinessEmail = 12;
            public const int BusinessLetter = 13;
            public const int BusinessMemo = 14;
            public const int BusinessOther = 15;
            public const int BusinessProposal = 16;
            public const int BusinessReport = 17;
            public const int CasualBlog = 18;
            public const int CasualEmail = 19;
            public const int CasualOther = 20;
            public const int CreativeNonfiction = 21;
            public const int CreativeNovel = 22;
            public const int CreativeOther = 23;
            public const int CreativeScript = 24;
            public const int CreativeStory = 25;
            public const int MedicalEducational = 26;
            public const int MedicalOther = 27;
            public const int MedicalRegulatory = 28;
            public const int TechnicalDocumentation = 29;
            public const int TechnicalManual = 30;
            public const int TechnicalMarketing = 31;
            public const int TechnicalOther = 32;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_General = new _General();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_AcademicEssay = new _AcademicEssay();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_AcademicCase = new _AcademicCase();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_AcademicDisser = new _AcademicDisser();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_AcademicGeneral = new _AcademicGeneral();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_AcademicLetter = new _AcademicLetter();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_AcademicProposal = new _AcademicProposal();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_AcademicReport = new _AcademicReport();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_AcademicResults = new _AcademicResults();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_AcademicReview = new _AcademicReview();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_BusinessAdv = new _BusinessAdv();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_BusinessArticle = new _BusinessArticle();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_BusinessEmail = new _BusinessEmail();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_BusinessLetter = new _BusinessLetter();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_BusinessMemo = new _BusinessMemo();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_BusinessOther = new _BusinessOther();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_BusinessProposal = new _BusinessProposal();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_BusinessReport = new _BusinessReport();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_CasualBlog = new _CasualBlog();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_CasualEmail = new _CasualEmail();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_CasualOther = new _CasualOther();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_CreativeNonfiction = new _CreativeNonfiction();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_CreativeNovel = new _CreativeNovel();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_CreativeOther = new _CreativeOther();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_CreativeScript = new _CreativeScript();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_CreativeStory = new _CreativeStory();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_MedicalEducational = new _MedicalEducational();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_MedicalOther = new _MedicalOther();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_MedicalRegulatory = new _MedicalRegulatory();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_TechnicalDocumentation = new _TechnicalDocumentation();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_TechnicalManual = new _TechnicalManual();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_TechnicalMarketing = new _TechnicalMarketing();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Genre _unique_TechnicalOther = new _TechnicalOther();

        [DebuggerNonUserCode]
        internal Genre()
        {
        }

        public abstract int Tag { get; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Genre General => _unique_General;

        public bool IsGeneral => this.Tag == 0;

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Genre AcademicEssay => _unique_AcademicEssay;

        public bool IsAcademicEssay => this.Tag == 1;

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static Genre AcademicCase => _unique_AcademicCase;

        public bool IsAcademicCase => this.Tag == 2;

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static Genre AcademicDisser => _unique_AcademicDisser;

        public bool IsAcademicDisser => this.Tag == 3;

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static Genre AcademicGeneral => _unique_AcademicGeneral;

        public bool IsAcademicGeneral => this.Tag == 4;

        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static Genre AcademicLetter => _unique_AcademicLetter;

        public bool IsAcademicLetter => this.Tag == 5;

        [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
        public static Genre AcademicProposal => _unique_AcademicProposal;

        public bool IsAcademicProposal => this.Tag == 6;

        [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
        public static Genre AcademicReport => _unique_AcademicReport;

        public bool IsAcademicReport => this.Tag == 7;

        [CompilationMapping(SourceConstructFlags.UnionCase, 8)]
        public static Genre AcademicResults => _unique_AcademicResults;

        public bool IsAcademicResults => this.Tag == 8;

        [CompilationMapping(SourceConstructFlags.UnionCase, 9)]
        public static Genre AcademicReview => _unique_AcademicReview;

        public bool IsAcademicReview => this.Tag == 9;

        [CompilationMapping(SourceConstructFlags.UnionCase, 10)]
        public static Genre BusinessAdv => _unique_BusinessAdv;

        public bool IsBusinessAdv => this.Tag == 10;

        [CompilationMapping(SourceConstructFlags.UnionCase, 11)]
        public static Genre BusinessArticle => _unique_BusinessArticle;

        public bool IsBusinessArticle => this.Tag == 11;

        [CompilationMapping(SourceConstructFlags.UnionCase, 12)]
        public static Genre BusinessEmail => _unique_BusinessEmail;

        public bool IsBusinessEmail => this.Tag == 12;

        [CompilationMapping(SourceConstructFlags.UnionCase, 13)]
        public static Genre BusinessLetter => _unique_BusinessLetter;

        public bool IsBusinessLetter => this.Tag == 13;

        [CompilationMapping(SourceConstructFlags.UnionCase, 14)]
        public static Genre BusinessMemo => _unique_BusinessMemo;

        public bool IsBusinessMemo => this.Tag == 14;

        [CompilationMapping(SourceConstructFlags.UnionCase, 15)]
        public static Genre BusinessOther => _unique_BusinessOther;

        public bool IsBusinessOther => this.Tag == 15;

        [CompilationMapping(SourceConstructFlags.UnionCase, 16)]
        public static Genre BusinessProposal => _unique_BusinessProposal;

        public bool IsBusinessProposal => this.Tag == 16;

        [CompilationMapping(SourceConstructFlags.UnionCase, 17)]
        public static Genre BusinessReport => _unique_BusinessReport;

        public bool IsBusinessReport => this.Tag == 17;

        [CompilationMapping(SourceConstructFlags.UnionCase, 18)]
        public static Genre CasualBlog => _unique_CasualBlog;

        public bool IsCasualBlog => this.Tag == 18;

        [CompilationMapping(SourceConstructFlags.UnionCase, 19)]
        public static Genre CasualEmail => _unique_CasualEmail;

        public bool IsCasualEmail => this.Tag == 19;

        [CompilationMapping(SourceConstructFlags.UnionCase, 20)]
        public static Genre CasualOther => _unique_CasualOther;

        public bool IsCasualOther => this.Tag == 20;

        [CompilationMapping(SourceConstructFlags.UnionCase, 21)]
        public static Genre CreativeNonfiction => _unique_CreativeNonfiction;

        public bool IsCreativeNonfiction => this.Tag == 21;

        [CompilationMapping(SourceConstructFlags.UnionCase, 22)]
        public static Genre CreativeNovel => _unique_CreativeNovel;

        public bool IsCreativeNovel => this.Tag == 22;

        [CompilationMapping(SourceConstructFlags.UnionCase, 23)]
        public static Genre CreativeOther => _unique_CreativeOther;

        public bool IsCreativeOther => this.Tag == 23;

        [CompilationMapping(SourceConstructFlags.UnionCase, 24)]
        public static Genre CreativeScript => _unique_CreativeScript;

        public bool IsCreativeScript => this.Tag == 24;

        [CompilationMapping(SourceConstructFlags.UnionCase, 25)]
        public static Genre CreativeStory => _unique_CreativeStory;

        public bool IsCreativeStory => this.Tag == 25;

        [CompilationMapping(SourceConstructFlags.UnionCase, 26)]
        public static Genre MedicalEducational => _unique_MedicalEducational;

        public bool IsMedicalEducational => this.Tag == 26;

        [CompilationMapping(SourceConstructFlags.UnionCase, 27)]
        public static Genre MedicalOther => _unique_MedicalOther;

        public bool IsMedicalOther => this.Tag == 27;

        [CompilationMapping(SourceConstructFlags.UnionCase, 28)]
        public static Genre MedicalRegulatory => _unique_MedicalRegulatory;

        public bool IsMedicalRegulatory => this.Tag == 28;

        [CompilationMapping(SourceConstructFlags.UnionCase, 29)]
        public static Genre TechnicalDocumentation => _unique_TechnicalDocumentation;

        public bool IsTechnicalDocumentation => this.Tag == 29;

        [CompilationMapping(SourceConstructFlags.UnionCase, 30)]
        public static Genre TechnicalManual => _unique_TechnicalManual;

        public bool IsTechnicalManual => this.Tag == 30;

        [CompilationMapping(SourceConstructFlags.UnionCase, 31)]
        public static Genre TechnicalMarketing => _unique_TechnicalMarketing;

        public bool IsTechnicalMarketing => this.Tag == 31;

        [CompilationMapping(SourceConstructFlags.UnionCase, 32)]
        public static Genre TechnicalOther => _unique_TechnicalOther;

        public bool IsTechnicalOther => this.Tag == 32;

        [Serializable]
        internal sealed class _General : Genre
        {
            public override int Tag => 0;
        }

        [Serializable]
        internal sealed class _AcademicEssay : Genre
        {
            public override int Tag => 1;
        }

        [Serializable]
        internal sealed class _AcademicCase : Genre
        {
            public override int Tag => 2;
        }

        [Serializable]
        internal sealed class _AcademicDisser : Genre
        {
            public override int Tag => 3;
        }

        [Serializable]
        internal sealed class _AcademicGeneral : Genre
        {
            public override int Tag => 4;
        }

        [Serializable]
        internal sealed class _AcademicLetter : Genre
        {
            public override int Tag => 5;
        }

        [Serializable]
        internal sealed class _AcademicProposal : Genre
        {
            public override int Tag => 6;
        }

        [Serializable]
        internal sealed class _AcademicReport : Genre
        {
            public override int Tag => 7;
        }

        [Serializable]
        internal sealed class _AcademicResults : Genre
        {
            public override int Tag => 8;
        }

        [Serializable]
        internal sealed class _AcademicReview : Genre
        {
            public override int Tag => 9;
        }

        [Serializable]
        internal sealed class _BusinessAdv : Genre
        {
            public override int Tag => 10;
        }

        [Serializable]
        internal sealed class _BusinessArticle : Genre
        {
            public override int Tag => 11;
        }

        [Serializable]
        internal sealed class _BusinessEmail : Genre
        {
            public override int Tag => 12;
        }

        [Serializable]
        internal sealed class _BusinessLetter : Genre
        {
            public override int Tag => 13;
        }

        [Serializable]
        internal sealed class _BusinessMemo : Genre
        {
            public override int Tag => 14;
        }

        [Serializable]
        internal sealed class _BusinessOther : Genre
        {
            public override int Tag => 15;
        }

        [Serializable]
        internal sealed class _BusinessProposal : Genre
        {
            public override int Tag => 16;
        }

        [Serializable]
        internal sealed class _BusinessReport : Genre
        {
            public override int Tag => 17;
        }

        [Serializable]
        internal sealed class _CasualBlog : Genre
        {
            public override int Tag => 18;
        }

        [Serializable]
        internal sealed class _CasualEmail : Genre
        {
            public override int Tag => 19;
        }

        [Serializable]
        internal sealed class _CasualOther : Genre
        {
            public override int Tag => 20;
        }

        [Serializable]
        internal sealed class _CreativeNonfiction : Genre
        {
            public override int Tag => 21;
        }

        [Serializable]
        internal sealed class _CreativeNovel : Genre
        {
            public override int Tag => 22;
        }

        [Serializable]
        internal sealed class _CreativeOther : Genre
        {
            public override int Tag => 23;
        }

        [Serializable]
        internal sealed class _CreativeScript : Genre
        {
            public override int Tag => 24;
        }

        [Serializable]
        internal sealed class _CreativeStory : Genre
        {
            public override int Tag => 25;
        }

        [Serializable]
        internal sealed class _MedicalEducational : Genre
        {
            public override int Tag => 26;
        }

        [Serializable]
        internal sealed class _MedicalOther : Genre
        {
            public override int Tag => 27;
        }

        [Serializable]
        internal sealed class _MedicalRegulatory : Genre
        {
            public override int Tag => 28;
        }

        [Serializable]
        internal sealed class _TechnicalDocumentation : Genre
        {
            public override int Tag => 29;
        }

        [Serializable]
        internal sealed class _TechnicalManual : Genre
        {
            public override int Tag => 30;
        }

        [Serializable]
        internal sealed class _TechnicalMarketing : Genre
        {
            public override int Tag => 31;
        }

        [Serializable]
        internal sealed class _TechnicalOther : Genre
        {
            public override int Tag => 32;
        }

        public override bool Equals(object obj) => obj is Genre other && other.Tag == this.Tag;

        public bool Equals(object obj, System.Collections.IEqualityComparer comp) => this.Equals(obj);

        public override int GetHashCode() => this.Tag;

        public override string ToString() => Elvera.Batteries.Union.UnionExt.toString(this);

        /// <summary>The id the service knows the genre by: its case name.</summary>
        public string GenreId => Elvera.Batteries.Union.UnionExt.toString(this);
    }
}
