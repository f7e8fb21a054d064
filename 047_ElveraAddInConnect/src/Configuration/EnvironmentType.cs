/*
 * Selects which per-environment URL set AppSettings applies at startup.
 */
namespace Elvera.AddIn.Connect.Configuration;

public enum EnvironmentType
{
	Prod,
	PP,
	QA
}
