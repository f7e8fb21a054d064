namespace Elvera.Desktop.Main.Domain.Cheetah
{
  using System;
  using System.Collections.Generic;
  using System.Collections.Immutable;
  using System.Reactive.Subjects;
  using System.Text.Json;
  using System.Threading.Tasks;
  using Elvera.Common.Data;
  using Elvera.Desktop.Attachment.EditField;
  using Elvera.Domain.TextChecking.Cheetah;
  using Elvera.Domain.TextChecking.Cheetah.Models;
  using Elvera.Services.CoreApi.Interfaces;
  using Elvera.TextActions.Protocol;

  /// <summary>The sidelines of the attached field: their requests go to the checking service as text-actions
  /// messages of the field's session, its replies come back while the sidelines are shown, and a rewrite
  /// applies to the field's text.</summary>
  public sealed class SidelinesFacade : ISidelinesFacade, IDisposable
  {
    private readonly ICapiSession _session;
    private readonly IEditFieldController _editField;
    private readonly Subject<CommandResult> _commandResults = new Subject<CommandResult>();
    private readonly Subject<RewriteResult> _rewriteResults = new Subject<RewriteResult>();
    private readonly Subject<TextActionError> _errors = new Subject<TextActionError>();
    private bool _isShown;

    public SidelinesFacade(ICapiSession session, IEditFieldController editField)
    {
      _session = session;
      _editField = editField;
    }

    public IObservable<CommandResult> MessageCommandResultReceived => _commandResults;
    public IObservable<RewriteResult> MessageRewriteResultReceived => _rewriteResults;
    public IObservable<TextActionError> MessageErrorReceived => _errors;

    public void SendInvokeCommand(InvokeCommand invokeCommand) => Send(new MessageInvokeCommand
    {
      CorrelationId = invokeCommand.CorrelationId,
      Metadata = invokeCommand.Metadata,
      ActionId = invokeCommand.ActionId,
      Scope = invokeCommand.Scope,
      Args = invokeCommand.Args,
      AdditionalContextOptional = invokeCommand.AdditionalContextOptional,
    });

    public void SendInvokeRewriteCommand(InvokeRewrite invokeRewrite) => Send(new MessageInvokeRewrite
    {
      CorrelationId = invokeRewrite.CorrelationId,
      Metadata = invokeRewrite.Metadata,
      Kind = invokeRewrite.Kind,
      Scope = invokeRewrite.Scope,
      Args = invokeRewrite.Args,
      AdditionalContextOptional = invokeRewrite.AdditionalContextOptional,
    });

    public void ShowSidelinesContext()
    {
      if (!_isShown)
      {
        _isShown = true;
        _session.TextActionReceived += OnTextActionReceived;
      }
    }

    public void HideSidelinesContext()
    {
      _isShown = false;
      _session.TextActionReceived -= OnTextActionReceived;
    }

    /// <summary>The pair holds the rewrite and the range of the field's text that it replaces.</summary>
    public Task<bool> ApplySidelineText(Tuple<string, Range> data) => Task.FromResult(_editField.Replace(data.Item2, data.Item1));

    private void Send(Message message) => _session.SendTextAction(JsonSerializer.Serialize(message));

    private void OnTextActionReceived(string json)
    {
      switch (JsonSerializer.Deserialize<Root>(json).Value)
      {
        case MessageRewriteResult result:
          _rewriteResults.OnNext(new RewriteResult(result.Id, Immutable(result.Metadata), result.Kind, result.CorrelationId,
            result.ActionId, Immutable(result.ExtraProperties), result.BackendBlobOptional, result.Rewrite, result.Explanation)
          {
            Action = result.ActionId?.Id,
          });
          break;
        case MessageCommandResult result:
          _commandResults.OnNext(new CommandResult(result.Id, Immutable(result.Metadata), result.Kind, result.CorrelationId,
            result.ActionId, Immutable(result.ExtraProperties), result.BackendBlobOptional));
          break;
        case MessageError error:
          _errors.OnNext(new TextActionError(error.Id, error.CorrelationId, error.Metadata, error.ErrorType, error.Details,
            error.ExtraProperties));
          break;
      }
    }

    private static ImmutableDictionary<string, JsonValue> Immutable(IDictionary<string, JsonValue> values) =>
      values?.ToImmutableDictionary() ?? ImmutableDictionary<string, JsonValue>.Empty;

    public void Dispose()
    {
      HideSidelinesContext();
      _commandResults.OnCompleted();
      _rewriteResults.OnCompleted();
      _errors.OnCompleted();
    }
  }
}
