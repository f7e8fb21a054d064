/*
 * Card with a fixed accept label and a title that formats the brand's company name into a header
 * resource. Accepting raises Acknowledged with the wrapped super alert and true, then opens a
 * fixed web page in the browser.
 */
using Elvera.Branding;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Data;
using Elvera.Domain.Models.Suggestions;
using Elvera.Utils;
using Elvera.UI.Classic.RevisionPopup.Enums;
using Elvera.UI.Common.Utils.Commands;
using Elvera.UI.Classic.Properties;

using static Elvera.UI.Classic.Properties.Resources;

namespace Elvera.UI.Classic.RevisionPopup.ViewModels {
    public class StandWithUkraineViewModel : AssistantCardViewModel {
        private readonly SuperAlert _alert;
        private readonly IWebHelper _webHelper;
        private readonly IBrand _brand;

        public StandWithUkraineViewModel(SuperAlert alert, IWebHelper webHelper, AcceptButtonStyle acceptStyle, IBrand brand)
            : base(acceptStyle) {
            _alert = alert;
            _webHelper = webHelper;
            _brand = brand;
        }

        public override string AcceptText => Card_StandWithUkraine_ButtonText;

        public string CardTitle => string.Format(Card_StandWithUkraine_Header, _brand.CompanyName);

        public bool IsOutcomeTitle => true;

        public event Event<RenderableAlert, bool> Acknowledged;

        /// <summary>
        /// The event is raised before the page opens; with no subscriber it is skipped, but the
        /// page still opens.
        /// </summary>
        public override void OnAccepted() {
            Acknowledged?.Invoke(RenderableAlert.SuperAlert(_alert), true);
            _webHelper.OpenUrlInBrowser("https://www.elvera.example/stand-with-ukraine");
        }
    }
}
