/*
 * Records the timing of an operation through Start, CheckpointStart and CheckpointEnd calls keyed
 * by mark, and Finish.
 */
namespace Elvera.AddIn.Interfaces
{
    public interface ICheckpointMetric
    {
        void Start();
        void CheckpointStart(string mark);
        void CheckpointEnd(string mark);
        void Finish();
    }
}
