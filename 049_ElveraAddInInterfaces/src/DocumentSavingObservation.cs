namespace Elvera.AddIn.Interfaces
{
    using System;
    using NetOffice.WordApi;

    /// <summary>
    /// Observation on document saving
    /// </summary>
    public class DocumentSavingObservation
    {
        /// <summary>
        /// Set per save so the handler knows which underline engine is active.
        /// </summary>
        public UnderlineEngineType UnderlineEngineType;

        public Document Document;

        /// <summary>
        /// Function takes as input function which should do some action and returns observable, which notifies when this action is finished
        /// </summary>
        public Func<Action<Action>, IObservable<DocumentSavingType>> NotifyWhenFinishedSaving;
    }
}
