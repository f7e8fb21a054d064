/*
 * Pairs a progress threshold with the message used for progress below it.
 */
using System;

namespace Elvera.AddIn.UI.View.Converters
{
    public class ProgressMessage
    {
        public double Progress { get; set; }

        public string Message { get; set; }
    }
}
