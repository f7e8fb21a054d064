/*
 * Backs a popover with a title, body and up to three buttons. Each supplied button command is
 * wrapped so running it also raises ButtonActionClose, while CloseCommand raises RequestClose;
 * missing buttons become NullNamedCommand.Instance.
 */
using System;
using System.Windows.Input;
using Elvera.UI.Common.Utils.Commands;

namespace Elvera.Desktop.Main.UserInterface.Authorship;

public class AuthorshipPopoverViewModel : ViewModelBase
{
    private double _arrowLeftOffset;

    public AuthorshipPopoverViewModel(
        string title,
        string body,
        INamedCommand primaryButton,
        INamedCommand? tertiaryButton1 = null,
        INamedCommand? tertiaryButton2 = null)
    {
        Title = title;
        Body = body;
        PrimaryButton = WrapCommand(primaryButton);
        TertiaryButton1 = WrapCommand(tertiaryButton1);
        TertiaryButton2 = WrapCommand(tertiaryButton2);
        CloseCommand = new ActionCommand(_ =>
        {
            RequestClose?.Invoke(this, EventArgs.Empty);
        });
    }

    public event EventHandler? RequestClose;

    public event EventHandler? ButtonActionClose;

    public ICommand CloseCommand { get; }

    public string? Title { get; }

    public string Body { get; }

    public INamedCommand PrimaryButton { get; }

    public INamedCommand TertiaryButton1 { get; }

    public INamedCommand TertiaryButton2 { get; }

    /// <summary>
    /// True only when both tertiary arguments were null, since WrapCommand maps null to
    /// NullNamedCommand.
    /// </summary>
    public bool IsSingleButtonLayout => TertiaryButton1 is NullNamedCommand && TertiaryButton2 is NullNamedCommand;

    /// <summary>
    /// Example: title "Tip", body "Try it", button "OK" gives "Tip Try it OK"; a null or empty
    /// title drops its part.
    /// </summary>
    public string PrimaryButtonAccessibleName => !string.IsNullOrEmpty(Title)
        ? $"{Title} {Body} {PrimaryButton.Title}"
        : $"{Body} {PrimaryButton.Title}";

    public double ArrowLeftOffset
    {
        get => _arrowLeftOffset;
        set => SetProperty(ref _arrowLeftOffset, value);
    }

    private INamedCommand WrapCommand(INamedCommand? command)
    {
        if (command == null)
            return NullNamedCommand.Instance;

        return new NamedActionCommand(command.Title, parameter =>
        {
            // The caller's command runs before the close event; if Execute throws,
            // ButtonActionClose is not raised.
            command.Execute(parameter);
            ButtonActionClose?.Invoke(this, EventArgs.Empty);
        });
    }
}
