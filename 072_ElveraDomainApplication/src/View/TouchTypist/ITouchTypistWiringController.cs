namespace Elvera.Domain.Application.View.TouchTypist
{
    /// <summary>
    /// The wiring controller that carries touch-typist events and requests over to the Cheetah
    /// components. The Cheetah initializer only holds it, so it names no members here.
    /// </summary>
    public interface ITouchTypistWiringController
    {
    }
}
