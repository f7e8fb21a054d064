/*
 * Office process bitnesses; x86 is the default zero value of this enum.
 */
namespace Elvera.Bootstrapper.UI.Helper;

public enum OfficeAppBitness
{
	x86,
	x64
}
