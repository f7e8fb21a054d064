/*
 * Office releases, declared oldest first so numeric comparison follows release order.
 */
namespace Elvera.Bootstrapper.UI.Helper;

public enum OfficeAppVersion
{
	v2007,
	v2010,
	v2013,
	v2016
}
