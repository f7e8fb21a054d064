/*
 * Declares void delegates taking zero to four arguments, sharing one name and distinguished by
 * generic arity.
 */
namespace Elvera.Common.Batteries.Events {
	public delegate void Event();

	/// <summary>
	/// Contravariant in lets a handler for a base type serve a derived argument type.
	/// </summary>
	public delegate void Event<in TArgs>(TArgs args);

	public delegate void Event<in TArgOne, in TArgTwo>(TArgOne args, TArgTwo argTwo);

	public delegate void Event<in TArgOne, in TArgTwo, in TArgThree>(TArgOne args, TArgTwo argTwo, TArgThree argThree);

	public delegate void Event<in TArgOne, in TArgTwo, in TArgThree, in TArgFour>(TArgOne args, TArgTwo argTwo, TArgThree argThree, TArgFour argFour);
}
