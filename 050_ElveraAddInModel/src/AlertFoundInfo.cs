/*
 * Bundles a found alert with an optional plagiarism percentage and an optional callback, both null
 * when not given.
 */
using System;

namespace Elvera.AddIn.Model
{
    public class AlertFoundInfo
    {
        public AlertFoundInfo(XAlert alert, int? plagiarismPercentage = null, Action alertProcessed = null)
        {
            Alert = alert;
            PlagiarismPercentage = plagiarismPercentage;
            AlertProcessed = alertProcessed;
        }

        public XAlert Alert { get; set; }

        public int? PlagiarismPercentage { get; set; }

        public Action AlertProcessed { get; }
    }
}
