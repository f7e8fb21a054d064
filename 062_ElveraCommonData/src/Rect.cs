namespace Elvera.Common.Data {
  /// <summary>
  /// A rectangle on the screen, in pixels.
  /// </summary>
  public readonly record struct Rect (double X, double Y, double Width, double Height);
}
