using System;
using System.Collections.Generic;
using Elvera.AddIn.Connect;
using Elvera.AddIn.Interfaces;
using LanguageExt;
using NetOffice.StandIn;
using NetOffice.WordApi.Enums;
using Xunit;
using static LanguageExt.Prelude;

namespace Elvera.Tests.AddInConnect
{
    /// <summary>
    /// Whether the add-in may check a document: the validator reads Word's read-only, restricted
    /// editing and rights management each time it is asked, and tells its subscribers of a change.
    /// </summary>
    public class DocumentValidatorTests
    {
        [Fact]
        public void TheDocumentsStateIsReadFromWordWhenAsked()
        {
            var word = new WordHost();
            try
            {
                var doc = word.New("Text");
                var document = new NetOffice.WordApi.Application(null, word).ActiveDocument;
                using (var validator = new DocumentValidator(document, OfficeApplicationType.Word, Elvera.Logging.Logging.GetLogger<DocumentValidatorTests>()))
                {
                    var rightsManaged = new List<Option<bool>>();
                    validator.DocumentIsAzureProtected.Subscribe(rightsManaged.Add);
                    Assert.Equal(Some(false), validator.DocumentIsReadonly.Value);

                    doc.ReadOnly = true;
                    doc.ProtectionType = WdProtectionType.wdAllowOnlyComments;
                    doc.PermissionEnabled = true;
                    Assert.Equal(Some(true), validator.DocumentIsReadonly.Value);
                    Assert.Equal(Some(true), validator.DocumentIsProtected.Value);
                    Assert.Equal(Some(true), validator.DocumentIsAzureProtected.Value);
                    Assert.Equal(new[] { Some(false), Some(true) }, rightsManaged);

                    // Of a document Word has closed, nothing can be told.
                    word.Close(doc);
                    Assert.True(validator.DocumentIsReadonly.Value.IsNone);
                }
            }
            finally
            {
                word.Quit();
            }
        }
    }
}
