/*
 * Measurement kinds a trigger can request; in JSON they are numbered 0 to 3 in this order.
 */
namespace Elvera.Utils.MemoryMeasurements
{
	public enum MemoryMeasurementType
	{
		QuickProcessMemory,
		SessionInstances,
		DetailedHeapAnalysis,
		FullSnapshot
	}
}
