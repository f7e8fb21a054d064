namespace Elvera.Desktop.Main.Domain.Cheetah
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reactive.Subjects;
  using System.Text.Json;
  using Elvera.CheetahClient.Protocol;
  using Elvera.Common.Data;
  using Elvera.Desktop.Attachment.EditField;
  using Elvera.Domain.Cheetah;
  using Elvera.Domain.TextChecking.Cheetah.Models;
  using Elvera.Gos.Sdk;
  using Elvera.Services.CoreApi.Interfaces;
  using LanguageExt;
  using static LanguageExt.Prelude;
  using ActionArgDef = Elvera.DisposableCheetah.Protocol.ActionArgDef;
  using ActionArgDefString = Elvera.DisposableCheetah.Protocol.ActionArgDefString;
  using ActionDef = Elvera.DisposableCheetah.Protocol.ActionDef;
  using Protocol = Elvera.CheetahClient.Protocol;
  using QuillDelta = Elvera.Domain.Models.Transforms.QuillDelta;
  using Range = Elvera.Common.Data.Range;
  using Voice = Elvera.Domain.TextChecking.Cheetah.Models.Voice;

  /// <summary>The AI writing of the attached field over its checking session: the session's start, the prompts and
  /// actions, the voice and the feedback go to the checking service as its "cheetah:" messages, with the field's
  /// selection and text revision; the replies (a prompt's text in chunks, then whole, the context it offers next, the
  /// usage, errors) come back through the streams. The replies name a prompt by the id the connection gave its
  /// message. An insert replaces the field's selection.</summary>
  public sealed class CheetahService : ICheetahService, IDisposable
  {
    private readonly ICapiSession _session;
    private readonly IEditFieldController _editField;
    private readonly Subject<GenerateTextChunk> _chunks = new Subject<GenerateTextChunk>();
    private readonly Subject<GenerateTextResult> _results = new Subject<GenerateTextResult>();
    private readonly Subject<CheetahContext> _contexts = new Subject<CheetahContext>();
    private readonly Subject<CheetahUsage> _usage = new Subject<CheetahUsage>();
    private readonly Subject<string> _errors = new Subject<string>();
    private readonly Dictionary<int, CheetahActionInfo> _actions = new Dictionary<int, CheetahActionInfo>();
    private readonly Dictionary<int, string> _contextIds = new Dictionary<int, string>();

    public CheetahService(ICapiSession session, IEditFieldController editField)
    {
      _session = session;
      _editField = editField;
      _session.CheetahMessageReceived += OnMessage;
    }

    public IObservable<GenerateTextChunk> GenerateTextChunkReceived => _chunks;

    public IObservable<GenerateTextResult> GenerateTextResultReceived => _results;

    public IObservable<CheetahContext> ContextReceived => _contexts;

    public IObservable<CheetahUsage> UsageReceived => _usage;

    public IObservable<string> ErrorReceived => _errors;

    /// <summary>The field's selection, or the caret at the text's end when it shows none.</summary>
    private Range Selection => _editField.Selection.IfNone(() => new Range(_editField.Text.CurrentText.Value.Length, _editField.Text.CurrentText.Value.Length));

    private int Revision => (int)_editField.Text.CurrentText.Revision.Version;

    public void StartSession(CheetahEntryPoint entryPoint) => Send(new MessageStartSession
    {
      Rev = Revision,
      EntryPoint = Enum.TryParse<EntryPoint>(entryPoint.ToString(), out var protocolEntryPoint) ? protocolEntryPoint : EntryPoint.Ideation,
      SelectedRange = new TextRange { Start = Selection.Start, End = Selection.End },
    });

    public GenerateTextRequest RequestGenerateText(string prompt, Option<string> previousText = default, CheetahContext context = null) =>
      Request(prompt, new PromptText { Value = prompt }, previousText, context?.Id, context?.StateBlob, null);

    /// <summary>The action's label is not known here: the request shows its id as its prompt.</summary>
    public GenerateTextRequest RequestAction(CheetahActionInfo action, Option<string> previousText, string stateBlob) =>
      Request(action.ActionId, new PromptCommand { Value = action.ActionId }, previousText, action.ContextId, stateBlob, action);

    public void Interrupt(int promptId) => Send(new MessageInterrupt { PromptId = promptId });

    public void SetVoice(Voice voice) => Send(new MessageSetVoice
    {
      Voice = new Protocol.Voice
      {
        SelectedStyle = voice.SelectedStyle,
        SelectedTones = voice.SelectedTones.ToList(),
        NeedSetup = voice.NeedSetup,
        SelectedRole = voice.SelectedRole.IfNoneUnsafe((string)null),
      },
    });

    public void SendFeedback(CheetahFeedbackAction action, int promptId)
    {
      lock (_session.InternalLockDoNotUseUnlessYouKnowWhatYouAreDoing)
      {
        Send(new MessageFeedback
        {
          ActionId = (MessageFeedbackActionId)Enum.Parse(typeof(MessageFeedbackActionId), action.ToString()),
          ContextId = _contextIds.TryGetValue(promptId, out var contextId) ? contextId : null,
        });
      }
    }

    public bool InsertText(string text) => _editField.Replace(Selection, text);

    /// <summary>The text to work on is the previous text when given, else the field's selection; the context's id and
    /// state, the previous text and the action's arguments go in the message's metadata.</summary>
    private GenerateTextRequest Request(string label, Prompt prompt, Option<string> previousText, string contextId, string stateBlob,
      CheetahActionInfo action)
    {
      var selection = Selection;
      var message = new MessageCheetahGenerate
      {
        Prompt = prompt,
        Rev = Revision,
        SelectedRange = new SelectedRange { Start = selection.Start, End = selection.End },
        Type_ = previousText.IsSome || !selection.IsEmpty ? MessageCheetahGenerateType.Rephrase : MessageCheetahGenerateType.Compose,
        MetadataOptional = new Metadata
        {
          Value = new Dictionary<string, object>
          {
            ["contextId"] = contextId,
            ["stateBlob"] = stateBlob,
            ["previousText"] = previousText.IfNoneUnsafe((string)null),
            ["args"] = action?.Args.ToDictionary(arg => arg.Name, arg => arg.Value),
          },
        },
      };

      // The replies can come as soon as the message is out: the request follows them before the session takes them.
      lock (_session.InternalLockDoNotUseUnlessYouKnowWhatYouAreDoing)
      {
        var promptId = Send(message);
        if (action != null)
        {
          _actions[promptId] = action;
        }

        return new GenerateTextRequest(label, promptId, _chunks, _results);
      }
    }

    private int Send(Protocol.Message message) => _session.SendCheetahMessage(JsonSerializer.Serialize(message, message.GetType()));

    /// <summary>The session hands the replies on under its lock.</summary>
    private void OnMessage(string json)
    {
      switch (JsonSerializer.Deserialize<Protocol.Message>(json))
      {
        case MessageCheetahGeneratedChunk chunk:
          _chunks.OnNext(new GenerateTextChunk(chunk.PromptId, chunk.Token));
          break;
        case MessageCheetahGeneratedResult { Result: MessageCheetahGeneratedResultResultDelta delta } result:
          _results.OnNext(new GenerateTextResult(result.PromptId,
            JsonSerializer.Deserialize<QuillDelta>(((JsonElement)delta.Delta).GetRawText(), GOSJsonSerializerOptions.SystemTextJsonSerializerOptions)));
          break;
        case MessageUsageInfo usageInfo:
          OnUsage(usageInfo.Usage);
          break;
        case MessageSetContext setContext:
          OnUsage(setContext.Usage);
          OnContext(setContext.PromptId, setContext.Context);
          break;
        case MessageResult result:
          OnUsage(result.Usage);
          if (result.ErrorOptional != null)
          {
            _errors.OnNext(result.ErrorOptional.Message);
          }

          OnContext(result.PromptId, result.ContextOptional);
          break;
      }
    }

    private void OnUsage(Usage usage)
    {
      if (usage != null)
      {
        _usage.OnNext(new CheetahUsage(usage.PromptsAllocated, usage.PromptsRemaining, usage.RefillDate));
      }
    }

    /// <summary>A result's context names the action that made it as its parent.</summary>
    private void OnContext(int promptId, Context context)
    {
      if (context == null)
      {
        return;
      }

      _contextIds[promptId] = context.Id;
      var actions = (context.Actions ?? new List<ActionDef>())
        .Select(action => new CheetahAction(action.Id, action.Label, new string[0],
          (action.Args ?? new List<ActionArgDef>()).OfType<ActionArgDefString>().Select(arg => new CheetahActionArgDef(arg.Name)).ToList()))
        .ToList();
      _contexts.OnNext(new CheetahContext(promptId, context.Id, actions,
        _actions.TryGetValue(promptId, out var parent) ? Some(parent) : None, context.StateBlob));
    }

    public void Dispose()
    {
      _session.CheetahMessageReceived -= OnMessage;
      _chunks.OnCompleted();
      _results.OnCompleted();
      _contexts.OnCompleted();
      _usage.OnCompleted();
      _errors.OnCompleted();
    }
  }
}
