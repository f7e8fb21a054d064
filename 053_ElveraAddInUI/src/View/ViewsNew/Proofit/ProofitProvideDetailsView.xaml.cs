/*
 * Code-behind for a details view that fills its two combo boxes with the case names of two F#
 * union types once the XAML has loaded.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using Microsoft.FSharp.Reflection;
using NativeLanguage = Elvera.Api.Data.NativeLanguage;
using Dialect = Elvera.Api.Data.Dialect;

namespace Elvera.AddIn.UI.View.ViewsNew.Proofit
{
    public partial class ProofitProvideDetailsView : UserControl
    {
        public ProofitProvideDetailsView()
        {
            // InitializeComponent must run first so that the named combo boxes exist before their
            // sources are set.
            this.InitializeComponent();
            // The boxes hold plain case-name strings rather than union values, so any binding to
            // their selection sees a string.
            NativeLanguagesComboBox.ItemsSource  = FSharpType.GetUnionCases(typeof(NativeLanguage), Microsoft.FSharp.Core.FSharpOption<BindingFlags>.None).Select(uc => uc.Name).ToList();
            DialectComboBox.ItemsSource          = FSharpType.GetUnionCases(typeof(Dialect),        Microsoft.FSharp.Core.FSharpOption<BindingFlags>.None).Select(uc => uc.Name).ToList();
        }
    }
}
