/*
 * Turns bound outcome scores into a progress message through the OutcomeProgressToMessageProvider
 * passed as values[1]. values[0] may be null or OutcomeScores, and values[2] and values[3] can
 * switch on and carry a custom message. With null scores, if both the binding and the provider
 * allow custom messages, that message is returned directly. Otherwise null scores become all-zero
 * scores and the provider chooses the message.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Elvera.Api.Data;
using Elvera.Batteries;
using Microsoft.FSharp.Core;

namespace Elvera.AddIn.UI.View.Converters
{
    public class OutcomeScoresToProgressMessageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2)
            {
                return String.Empty;
            }
            var originalScores = values[0];
            if (!(originalScores == null || originalScores is OutcomeScores)
                || values[1] == null || !(values[1] is OutcomeProgressToMessageProvider converter))
            {
                return String.Empty;
            }
            var useCustomMessage = values.Length > 2 && values[2] is bool useCustom && useCustom;
            // The message is taken only when values[2] is true and a fourth value exists, so
            // [scores, provider, true] passes a null custom message.
            var customMessage = useCustomMessage && values.Length > 3 ? values[3]?.ToString() : null;
            if (originalScores == null && useCustomMessage && converter.UseCustomMessage)
            {
                return customMessage;
            }

            var original = originalScores != null
                ? originalScores as OutcomeScores
                : new OutcomeScores(0.0, 0.0, 0.0, 0.0, FSharpOption<double>.Some(0.0));
            return converter.GetMessage(original, customMessage);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
