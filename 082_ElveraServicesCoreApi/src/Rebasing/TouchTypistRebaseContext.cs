/*
 * Abstract record that gives each rebase context an id, an affected range and a text revision.
 */
using Elvera.Common.Data;

namespace Elvera.Services.CoreApi.Rebasing;

public abstract record TouchTypistRebaseContext
{

	public abstract string         Id         { get; }
	public abstract Range          ImpactRange { get; }
	/// <summary>
	/// Only this member has init, so a with-expression can swap in another revision.
	/// </summary>
	public abstract TextRevision TextRevision { get; init; }
}
