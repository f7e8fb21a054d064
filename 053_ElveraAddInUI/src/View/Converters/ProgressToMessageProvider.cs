/*
 * Maps progress to text with threshold messages. Sorted in ascending order, the first entry whose
 * threshold exceeds the new progress wins. Past every threshold, the custom message or
 * MaxProgressMessage is used. No gain over the original returns the lowest entry's message.
 */
using System;
using System.Linq;

namespace Elvera.AddIn.UI.View.Converters
{
    public class ProgressToMessageProvider
    {
        public ProgressMessage[] ProgressMessages { get; set; }

        public string MaxProgressMessage { get; set; }

        public string GetMessage(double originalProgress, double newProgress, string customMessage = null)
        {
            if (ProgressMessages == null || ProgressMessages.Length == 0)
            {
                return MaxProgressMessage;
            }
            // Example: thresholds 30 and 70, going from 0 to 50, give the 70 message, and 30
            // exactly also gives the 70 message.
            var sorted = ProgressMessages.OrderBy(x => x.Progress).ToList();
            if (newProgress <= originalProgress)
            {
                return sorted.FirstOrDefault().Message;
            }
            foreach (var progressMessage in sorted)
            {
                if (progressMessage.Progress > newProgress)
                {
                    return progressMessage.Message;
                }
            }
            return customMessage ?? MaxProgressMessage;
        }
    }
}
