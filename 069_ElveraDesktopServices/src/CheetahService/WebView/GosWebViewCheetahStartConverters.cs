/*
 * Converts an optional IAdditionalTextContext into the GOS CheetahOuterContext carried in the
 * Cheetah start message. The top-level context supplies the title, people and sibling items. Each
 * sibling becomes a flat item with its own title, text and people, and its own siblings are not
 * read. Absent options map to null, None or an empty array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elvera.Domain.TextChecking.Models;
using Elvera.Gos.Sdk;
using Elvera.Utils;
using LanguageExt;

namespace Elvera.Desktop.Services.CheetahService.WebView {
  public static class GosWebViewCheetahStartConverters {
    public static GOSCheetahTypes.CheetahOuterContext? ToGosAppletType(
      this Option<IAdditionalTextContext> additionalTextContext) {
      var outContext = Option<GOSCheetahTypes.CheetahOuterContext>.None;
      additionalTextContext.Iter(
        inContext => outContext = new GOSCheetahTypes.CheetahOuterContext(
          title: inContext.Title.IfNoneUnsafe((string?)null),
          people: GetPeople(inContext),
          items: GetContextItems(inContext.Siblings)));

      // Returns null rather than an option when no context was given, so the start message
      // receives a nullable value.
      return outContext.IfNoneUnsafe((GOSCheetahTypes.CheetahOuterContext?)null);
    }

    private static Option<IDictionary<string, string[]>> GetPeople(IAdditionalTextContext additionalTextContext) {
      var fromList = new List<string>();
      additionalTextContext.Authors.Iter(authorList => {
        foreach (var author in authorList) {
          author.Name.Iter(name => {
            var nameWithEmail = new StringBuilder(name);
            author.Email.Iter(email => nameWithEmail.Append($" <{email}>"));
            fromList.Add(nameWithEmail.ToString());
          });
        }
      });

      var toList = new List<string>();
      additionalTextContext.Audience.Iter(audienceContextInfo => {
        foreach (var recipient in audienceContextInfo.Recipients) {
          recipient.Name.Iter(name => {
            var nameWithEmail = new StringBuilder(name);
            recipient.Email.Iter(email => nameWithEmail.Append($" <{email}>"));
            toList.Add(nameWithEmail.ToString());
          });
        }
      });

      // A key is added only when its list is non-empty, and the result is None when both lists are
      // empty, never an empty dictionary.
      var entityContextList = new Dictionary<string, string[]>();
      if (fromList.Count > 0)
        entityContextList.Add("from", fromList.ToArray());
      if (toList.Count > 0)
        entityContextList.Add("to", toList.ToArray());
      return entityContextList.Count > 0 ? entityContextList : Option<IDictionary<string, string[]>>.None;
    }

    private static GOSCheetahTypes.CheetahOuterContextItem[] GetContextItems(
      Option<IList<IAdditionalTextContext>> additionalTextContextList) {
      IList<GOSCheetahTypes.CheetahOuterContextItem>? outList = null;
      additionalTextContextList.Iter(
        contextList => {
          outList = new List<GOSCheetahTypes.CheetahOuterContextItem>();
          contextList.ForEach(
            context => {
              var title = context.Title.IfNoneUnsafe((string?)null);
              var text = context.Text;
              var people = GetPeople(context);
              var outContext = new GOSCheetahTypes.CheetahOuterContextItem(title, text, people);
              outList.Add(outContext);
            });
        });

      // outList stays null when there are no siblings, so this line then returns
      // an empty array.
      return outList?.ToArray() ?? new GOSCheetahTypes.CheetahOuterContextItem[0];
    }
  }
}
