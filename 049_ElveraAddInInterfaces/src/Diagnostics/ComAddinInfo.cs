/*
 * Immutable diagnostics record of one COM add-in registration, with all values set in the
 * constructor.
 */
namespace Elvera.AddIn.Interfaces.Diagnostics
{
  public class ComAddinInfo : IAddinInfo
  {
    public ComAddinInfo(
      string type,
      string guid,
      string progId,
      string description,
      bool connect,
      int creator)
    {
      this.Type = type;
      this.Guid = guid;
      this.ProgId = progId;
      this.Description = description;
      this.Connect = connect;
      this.Creator = creator;
    }

    public string Type { get; }

    public string Guid { get; }

    public string ProgId { get; }

    public string Description { get; }

    public bool Connect { get; }

    public int Creator { get; }

    /// <summary>
    /// Satisfies IAddinInfo.Name with the ProgId, so COM entries are listed by their programmatic
    /// identifier.
    /// </summary>
    public string Name => this.ProgId;
  }
}
