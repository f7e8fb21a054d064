using System;
using System.Text.Json;
using Xunit;
using CC = Elvera.CheetahClient.Protocol;
using DC = Elvera.DisposableCheetah.Protocol;
using LU = Elvera.VbarsLockedui.Protocol;
using SC = Elvera.StorageClient.Protocol;
using TA = Elvera.TextActions.Protocol;
using TR = Elvera.TrustedRewrite.Protocol;
using TT = Elvera.TouchTypist.Protocol;
using VF = Elvera.vBarFeedback.Protocol;

namespace Elvera.Tests.Protocols
{
    /// <summary>
    /// Each protocol's MessageJsonConverter: a message written as its base Message reads back as
    /// the class its "action" names, and an unknown action throws ArgumentException.
    /// </summary>
    public class ProtocolMessageTests
    {
        private static T RoundTrip<T>(T message) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(message));

        private static void UnknownActionThrows<T>(string prefix) =>
            Assert.Throws<ArgumentException>(() => JsonSerializer.Deserialize<T>("{\"id\":1,\"action\":\"" + prefix + ":unknown\"}"));

        [Fact]
        public void CheetahClient()
        {
            var interrupt = Assert.IsType<CC.MessageInterrupt>(RoundTrip<CC.Message>(new CC.MessageInterrupt { Id = 4, PromptId = 9 }));
            Assert.Equal((4, 9), (interrupt.Id, interrupt.PromptId));
            var result = Assert.IsType<CC.MessageResult>(RoundTrip<CC.Message>(
                new CC.MessageResult { Id = 5, TextOptional = new CC.GeneratedText { Plain = "done", Interrupted = true } }));
            Assert.Equal((5, "done", true), (result.Id, result.TextOptional.Plain, result.TextOptional.Interrupted));
            var feedback = Assert.IsType<CC.MessageFeedback>(RoundTrip<CC.Message>(
                new CC.MessageFeedback { Id = 6, ActionId = CC.MessageFeedbackActionId.ReportDislike }));
            Assert.Equal(CC.MessageFeedbackActionId.ReportDislike, feedback.ActionId);
            Assert.Equal((5, 6), (((CC.Message)result).Id, ((CC.Message)feedback).Id));
            UnknownActionThrows<CC.Message>("cheetah");
        }

        [Fact]
        public void TouchTypist()
        {
            var trigger = Assert.IsType<TT.MessageTrigger>(RoundTrip<TT.Message>(new TT.MessageTrigger { Id = 2, Mode = TT.Mode.RewriteCheetah }));
            Assert.Equal((2, TT.Mode.RewriteCheetah), (trigger.Id, trigger.Mode));
            Assert.Equal(2, ((TT.Message)trigger).Id);
            Assert.Equal(3, Assert.IsType<TT.MessageResult>(RoundTrip<TT.Message>(new TT.MessageResult { Id = 3, Text = "t" })).Id);
            UnknownActionThrows<TT.Message>("touch_typist");
        }

        [Fact]
        public void TrustedRewrite()
        {
            var forget = Assert.IsType<TR.MessageForget>(RoundTrip<TR.Message>(new TR.MessageForget { Id = 1, TrustedRangeId = 7 }));
            Assert.Equal((7, 1), (forget.TrustedRangeId, ((TR.Message)forget).Id));
            Assert.Equal(8, Assert.IsType<TR.MessagePrimed>(RoundTrip<TR.Message>(new TR.MessagePrimed { Id = 2, TrustedRangeId = 8 })).TrustedRangeId);
            UnknownActionThrows<TR.Message>("trusted_rewrite");
        }

        [Fact]
        public void VBarFeedback()
        {
            var request = Assert.IsType<VF.MessageVBarFeedbackRequest>(RoundTrip<VF.Message>(
                new VF.MessageVBarFeedbackRequest { Id = 1, VBarId = "v", Result = VF.RewriteLoadResultKind.FailedBadRequest }));
            Assert.Equal(("v", VF.RewriteLoadResultKind.FailedBadRequest), (request.VBarId, request.Result.Value));
            Assert.Equal(1, ((VF.Message)request).Id);
            Assert.Equal("e", Assert.IsType<VF.MessageVBarFeedbackResponse>(RoundTrip<VF.Message>(
                new VF.MessageVBarFeedbackResponse { Id = 2, ErrorMessage = "e" })).ErrorMessage);
            UnknownActionThrows<VF.Message>("vbar_feedback");
        }

        [Fact]
        public void VbarsLockedui()
        {
            Assert.Equal(3, Assert.IsType<LU.MessageUpdateFreeUnlocks>(RoundTrip<LU.Message>(new LU.MessageUpdateFreeUnlocks { Id = 1, FreeUnlocks = 3 })).FreeUnlocks);
            Assert.Equal(2, Assert.IsType<LU.MessageFreeLookEvent>(RoundTrip<LU.Message>(new LU.MessageFreeLookEvent { Id = 2 })).Id);
            Assert.Equal(1, RoundTrip(new LU.Root { Value = new LU.MessageUpdateFreeUnlocks { Id = 1 } }).Value.Id);
            UnknownActionThrows<LU.Message>("vbars_lockedui");
        }

        [Fact]
        public void DisposableCheetah()
        {
            var get = Assert.IsType<DC.MessageGetActions>(RoundTrip<DC.Message>(
                new DC.MessageGetActions { Id = 1, CorrelationId = "c", GenerationMode = DC.GenerationMode.Rewrite }));
            Assert.Equal(("c", DC.GenerationMode.Rewrite), (get.CorrelationId, get.GenerationMode));
            Assert.Equal(1, ((DC.Message)get).Id);
            Assert.Equal("bad", Assert.IsType<DC.MessageResultFailure>(RoundTrip<DC.Message>(new DC.MessageResultFailure { Id = 2, Error = "bad" })).Error);
            UnknownActionThrows<DC.Message>("disposable_cheetah");
        }

        [Fact]
        public void StorageClient()
        {
            var get = Assert.IsType<SC.MessageGet>(RoundTrip<SC.Message>(new SC.MessageGet { Id = 1, OrderBy = SC.OrderBy.ExpirationTime }));
            Assert.Equal(SC.OrderBy.ExpirationTime, get.OrderBy);
            Assert.Equal(1, ((SC.Message)get).Id);
            var entries = Assert.IsType<SC.MessageEntries>(RoundTrip<SC.Message>(
                new SC.MessageEntries { Id = 2, Data = new[] { new SC.Entry { Key = "k", Data = "d" } } }));
            Assert.Equal("d", entries.Data[0].Data);
            UnknownActionThrows<SC.Message>("storage");
        }

        [Fact]
        public void TextActions()
        {
            // The kept ResultKind and EntrypointG2Name carry their converters, so the wire holds
            // "partial" and "vbar_card", not numbers.
            TA.Message rewrite = new TA.MessageInvokeRewrite { Id = 1, Entrypoint = new TA.EntrypointG2 { Name = TA.EntrypointG2Name.VbarCard } };
            Assert.Contains("\"vbar_card\"", JsonSerializer.Serialize(rewrite));
            var invoke = Assert.IsType<TA.MessageInvokeRewrite>(RoundTrip(rewrite));
            Assert.Equal(TA.EntrypointG2Name.VbarCard, Assert.IsType<TA.EntrypointG2>(invoke.Entrypoint).Name);
            Assert.Equal(1, ((TA.Message)invoke).Id);
            TA.Message result = new TA.MessageRewriteResult { Id = 2, Kind = TA.ResultKind.Partial, Rewrite = "r" };
            Assert.Contains("\"partial\"", JsonSerializer.Serialize(result));
            Assert.Equal(TA.ResultKind.Partial, Assert.IsType<TA.MessageRewriteResult>(RoundTrip(result)).Kind);
            UnknownActionThrows<TA.Message>("text_actions");
        }
    }
}
