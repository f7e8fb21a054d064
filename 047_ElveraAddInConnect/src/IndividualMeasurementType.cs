namespace Elvera.AddIn.Connect
{
    public enum IndividualMeasurementType
    {
        /// <summary>How long the "starting Elvera" ribbon button was shown before the add-in was ready.</summary>
        StartingElvera
    }
}
