/*
 * Edits an assistant voice: a style, up to two tones, an optional role and a dialect, all seeded
 * from an initial Voice. The constructor builds icon-button models for the styles and for the
 * first style's tones, indexes tones by label, and records the initially checked tones in order.
 * ToneChangedCommand keeps that order so that checking a third tone unchecks the oldest one.
 * SaveVoiceCommand writes the dialect back to the dialect view model if it changed, then raises
 * SendVoice with a Voice built from the current selections. CloseVoiceCommand forwards to the
 * header's close command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Elvera.Branding;
using Elvera.Common.Batteries.Events;
using Elvera.Domain.TextChecking.Cheetah.Models;
using Elvera.Services.CoreApi.Enums;
using Elvera.UI.Classic.RevisionPopup.ViewModels;
using Elvera.UI.Classic.Settings.Interfaces;
using Elvera.UI.Common.Utils.Assets;
using Elvera.UI.Common.Utils.Commands;
using Elvera.Utils;
using LanguageExt;

namespace Elvera.UI.Classic.Cheetah
{
    // The type, not the namespace Elvera.Voice that the lookup from here would find first.
    using Voice = Elvera.Domain.TextChecking.Cheetah.Models.Voice;

    public class CheetahVoiceCardViewModel : ViewModelBase
    {
        public Event<Voice>
            SendVoice;

        /// <summary>
        /// Tone models by label, used to resolve the label passed to ToneChangedCommand.
        /// </summary>
        private readonly Dictionary<string, CheetahIconButtonViewModel> _availableToneDictionary;
        /// <summary>
        /// Checked tones, oldest first; ToneChangedCommandExecute trims from the front to keep at
        /// most two.
        /// </summary>
        private readonly LinkedList<CheetahIconButtonViewModel> _toneCheckedList;
        private string _selectedRole;
        private ICommand _closeVoiceCommand;
        private ICommand _saveVoiceCommand;
        private ICommand _toneChangedCommand;
        private Dialect _voiceDialect;
        private readonly IBrand _brand;

        public CheetahVoiceCardViewModel(
            CheetahVoiceHeaderViewModel headerViewModel,
            Voice initialVoice,
            IAssetManager assetManager,
            IDialectViewModel dialectViewModel,
            IBrand brand)
        {
            _brand = brand;
            HeaderContent = headerViewModel;
            DialectViewModel = dialectViewModel;
            // Dialect edits go to _voiceDialect and reach DialectViewModel only on save.
            _voiceDialect = dialectViewModel.Dialect;
            if (initialVoice.Styles?.Any() == true)
            {
                AvailableStyles = initialVoice.Styles
                    .Map(style => CreateCheetahIconButtonViewModel(assetManager, style.Button)).ToList();
                // First throws if no style label equals SelectedStyle, so the initial voice must
                // select one of its own styles.
                AvailableStyles.First(style => style.Label == initialVoice.SelectedStyle).IsChecked = true;
                // Only the first style's tones are offered, whichever style is selected.
                var styleTones = initialVoice.Styles.FirstOrDefault();

                // DistinctBy on Label keeps the first tone of each label, so the dictionary Add
                // below never meets a duplicate key.
                AvailableTones = styleTones.Tones.DistinctBy(tone => tone.Label)
                    .Map(toggle => CreateCheetahIconButtonViewModel(assetManager, toggle)).ToList();
                AvailableTones.Where(style =>
                        initialVoice.SelectedTones.Contains(style.Label))
                    .ForEach(styleModel => styleModel.IsChecked = true);
            
                IsStyleSectionVisible = true;
            }
            else
            {
                AvailableStyles = new List<CheetahIconButtonViewModel>();
                AvailableTones = new List<CheetahIconButtonViewModel>();
                IsStyleSectionVisible = false;
            }

            _availableToneDictionary = new Dictionary<string, CheetahIconButtonViewModel>();
            AvailableTones.ForEach(tone => _availableToneDictionary.Add(tone.Label, tone));

            _toneCheckedList = new LinkedList<CheetahIconButtonViewModel>();
            // Initially checked tones enter in AvailableTones order. More than two are not trimmed
            // here, only on the next tone check.
            AvailableTones.Where(tone => tone.IsChecked).ForEach(tone => _toneCheckedList.AddLast(tone));

            if (initialVoice.Roles?.Any() == true)
            {
                AvailableRoles = initialVoice.Roles;
                // A None role becomes the empty string, which GetSelectedRole maps back to None on
                // save.
                SelectedRole = initialVoice.SelectedRole.IfNone(string.Empty);
                IsRolesSectionVisible = true;
            }
            else
            {
                AvailableRoles = new List<string>();
                SelectedRole = string.Empty;
                IsRolesSectionVisible = false;
            }
        }

        public IEnumerable<string> AvailableRoles { get; }

        public IEnumerable<CheetahIconButtonViewModel> AvailableStyles { get; }

        public IEnumerable<CheetahIconButtonViewModel> AvailableTones { get; }

        public ICommand CloseVoiceCommand => GetCommand(ref _closeVoiceCommand, CloseVoiceCommandExecute);

        public CheetahVoiceHeaderViewModel HeaderContent { get; }

        public IDialectViewModel DialectViewModel { get; }

        public Dialect VoiceDialect
        {
            get => _voiceDialect;
            set => SetProperty(ref _voiceDialect, value);
        }

        public bool IsRolesSectionVisible { get; }

        public bool IsStyleSectionVisible { get; }

        public string SelectedRole
        {
            get => _selectedRole;
            set => SetProperty(ref _selectedRole, value);
        }

        public string VoiceSettingsInfoText
        {
            get
            {
                // For one brand identity, the label is the product name with "GO" appended;
                // otherwise it is the product name alone.
                var productLabel = _brand.Identity == BrandIdentity.Fluency
                    ? $"{_brand.ProductName}GO"
                    : _brand.ProductName;
                return string.Format(Properties.Resources.Cheetah_VoiceSettings_Info, productLabel);
            }
        }

        public ICommand SaveVoiceCommand => GetCommand(ref _saveVoiceCommand, SaveVoiceCommandExecute);

        public ICommand ToneChangedCommand => GetCommand(ref _toneChangedCommand, ToneChangedCommandExecute);

        private void CloseVoiceCommandExecute()
        {
            HeaderContent.CloseVoiceCommand.Execute(null);
        }

        private CheetahIconButtonViewModel CreateCheetahIconButtonViewModel(
            IAssetManager assetManager,
            CheetahToggle toggleInfo)
        {
            var iconButtonViewModel = new CheetahIconButtonViewModel(toggleInfo.Label);
            // The icon is assigned in the callback, so Icon stays null until the image loads. new
            // Uri throws on a malformed or relative IconUrl.
            assetManager.AddImageSourceFromUrl(new Uri(toggleInfo.IconUrl), icon => { iconButtonViewModel.Icon = icon; },
                null);
            return iconButtonViewModel;
        }

        private Option<string> GetSelectedRole()
        {
            return SelectedRole != string.Empty ? SelectedRole : Option<string>.None;
        }
        
        private string GetSelectedStyleFromViewModels()
        {
            // The first checked style wins; with none checked, the style is the empty string.
            return AvailableStyles.Any(model => model.IsChecked)
                ? AvailableStyles.First(model => model.IsChecked).Label
                : string.Empty;
        }

        private Voice GetVoiceFromViewModels()
        {
            var selectedStyle = GetSelectedStyleFromViewModels();
            // Takes the first two checked tones in AvailableTones order, so even an initial set of
            // three saves only two.
            var selectedTones = AvailableTones.Where(model => model.IsChecked).Take(2).Map(model => model.Label);
            var selectedRole = GetSelectedRole();
            // The saved Voice carries only the selections; its style and role lists are empty.
            return new Voice(selectedStyle, selectedTones, false,
                new List<Style>(), new List<string>(), selectedRole);
        }

        private void SaveVoiceCommandExecute()
        {
            // The dialect is written back before SendVoice is raised, so a handler reading
            // DialectViewModel already sees the new value.
            SaveDialectIfChanged();
            var voiceObj = GetVoiceFromViewModels();
            SendVoice?.Invoke(voiceObj);
        }

        private void SaveDialectIfChanged()
        {
            if (_voiceDialect != DialectViewModel.Dialect)
            {
                DialectViewModel.Dialect = _voiceDialect;
            }
        }

        private void ToneChangedCommandExecute(object labelObject)
        {
            // A parameter that is not a string, or not a known tone label, is ignored.
            if (labelObject is string label && _availableToneDictionary.TryGetValue(label, out var tone))
            {
                // The tone's current IsChecked decides the action: checked means append, unchecked
                // means remove. Example: with A and B checked, checking C gives A, B, C; then A is
                // unchecked and removed, leaving B, C.
                if (tone.IsChecked)
                {
                    _toneCheckedList.AddLast(tone);
                    while (_toneCheckedList.Count > 2)
                    {
                        _toneCheckedList.First.Value.IsChecked = false;
                        _toneCheckedList.RemoveFirst();
                    }
                }
                else
                {
                    // Remove does nothing if the tone is not in the list.
                    _toneCheckedList.Remove(tone);
                }
            }
        }
    }
}
