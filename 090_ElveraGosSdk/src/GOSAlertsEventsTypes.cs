using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using LanguageExt;

namespace Elvera.Gos.Sdk
{
    public static partial class GOSAlertsEventsTypes
    {
        public class AlertCollectionChange
        {
            public AlertCollectionChange(Operation operation, string alertId)
            {
                Operation = operation;
                AlertId = alertId;
            }

            public Operation Operation { get; private set; }

            public string AlertId { get; private set; }
        }

        public class AlertCollectionChangedRequest
        {
            public AlertCollectionChangedRequest(AlertCollectionChange[] changes)
            {
                Changes = changes;
            }

            public AlertCollectionChange[] Changes { get; private set; }
        }

        public class SelectedAlertChangedRequest
        {
            public SelectedAlertChangedRequest(string alertId)
            {
                AlertId = alertId;
            }

            public string AlertId { get; private set; }
        }
    }
}
