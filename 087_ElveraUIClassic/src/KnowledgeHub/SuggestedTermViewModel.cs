/*
 * Holds the data and commands behind one suggested knowledge-hub term card, built from an alert's
 * title and its knowledge-hub details. Dismiss and mute commands come from the caller, so their
 * effect is decided outside this view model. Adding a term opens the create-term URL in a browser
 * through the WebHelper stored by CreateFromAlert.
 */
using System;
using System.Windows.Input;
using Elvera.Domain.Models.Suggestions.KnowledgeHub;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils;

namespace Elvera.UI.Classic.KnowledgeHub
{
    public class SuggestedTermViewModel : ViewModelBase
    {
        private WebHelper _webHelper;
        private ICommand _addTermCommand;
        private ICommand _dismissCommand;
        private ICommand _muteSuggestedTermsCommand;

        public string Title { get; set; }
        public string AddNewTermUrl { get; set; }

        public ICommand AddNewTermCommand => GetCommand(ref _addTermCommand, AddTermCommandExecute);

        public ICommand DismissCommand
        {
            get => _dismissCommand;
            set => SetProperty(ref _dismissCommand, value);
        }
        
        public ICommand MuteSuggestedTermsCommand
        {
            get => _muteSuggestedTermsCommand;
            set => SetProperty(ref _muteSuggestedTermsCommand, value);
        }
        
        public static SuggestedTermViewModel CreateFromAlert(string title, KnowledgeHubDetails knowledgeHubDetails, ICommand dismissCommand, ICommand muteSuggestedTermsCommand, WebHelper webHelper)
        {
            return new SuggestedTermViewModel
            {
                _webHelper = webHelper,
                Title = title,
                AddNewTermUrl = knowledgeHubDetails.KnowledgeHubCreateTermUrl.IfNone(string.Empty),
                DismissCommand = dismissCommand,
                MuteSuggestedTermsCommand = muteSuggestedTermsCommand
            };
        }


        private void AddTermCommandExecute()
        {
            // Empty or non-absolute URLs fail this parse, so the command silently opens nothing.
            if (!Uri.TryCreate(AddNewTermUrl, UriKind.Absolute, out var uri))
            {
                return;
            }

            _webHelper.OpenUriInBrowser(uri);
        }
    }
}
