/*
 * Base for settings that depend on free versus paid users and on the host application.
 */
using Elvera.Api.Data;

namespace Elvera.AddIn.Interfaces
{
  using Domain = Elvera.Api.Data.Domain;

  public abstract class UserTypeSpecificSettingsBase
  {
    protected UserTypeSpecificSettingsBase(bool isFreemium, OfficeApplicationType officeApplicationType)
    {
      this.IsFreemium = isFreemium;
      this.OfficeApplicationType = officeApplicationType;
    }

    protected bool IsFreemium { get; }

    protected OfficeApplicationType OfficeApplicationType { get; }

    /// <summary>
    /// Outlook hosts default to the Mail domain; every other host, including None, gets General.
    /// </summary>
    protected Domain DefaultDomain => this.OfficeApplicationType == OfficeApplicationType.Outlook ? Domain.Mail : Domain.General;
  }
}
