using System;

namespace Elvera.Desktop.Main.Controllers.TouchTypist
{
    /// <summary>
    /// The touch typist of the newer trigger, which the settings pick over the older one.
    /// </summary>
    public interface ITouchTypistController : IDisposable
    {
    }
}
