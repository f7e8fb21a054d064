/*
 * Builds an emoji icon address by appending a hex name and ".svg" to the configured
 * EmotionIconsUrl. CalculateCode derives that name from one or two UTF-32 code points of the
 * emoji.
 */
using System;
using System.Text;
using Elvera.Batteries;
using Elvera.AddIn.Interfaces;

namespace Elvera.AddIn.UI.UtilsUI
{
  public class EmotionUrlBuilder : IEmotionUrlBuilder
  {
    private readonly IAppSettings settings;

    public EmotionUrlBuilder(IAppSettings settings)
    {
      this.settings = Guard.CheckIfNull(settings, nameof(settings));
    }

    public Uri Generate(string emoji)
    {
      return new Uri(settings.EmotionIconsUrl, $"{CalculateCode(emoji)}.svg");
    }

    internal static string CalculateCode(string emoji)
    {
      string GetEmojiCode(byte[] emojiBytesSource, int blockOffset, int blockSize)
      {
        var emojiBytes = new byte[blockSize];
        Buffer.BlockCopy(emojiBytesSource, blockOffset, emojiBytes, 0, blockSize);
        // Encoding.UTF32 writes each unit low byte first, so on a little-endian machine reversing
        // yields big-endian hex. For example, U+1F621 gives 21 F6 01 00, which reverses to
        // "0001F621" and is trimmed and lowered to "1f621".
        if (BitConverter.IsLittleEndian)
        {
          Array.Reverse(emojiBytes);
        }

        return BitConverter.ToString(emojiBytes).Replace("-", string.Empty).TrimStart('0').ToLowerInvariant();
      }

      var emojiBytesSource = Encoding.UTF32.GetBytes(emoji);
      // Sixteen or more bytes means at least four code points. The name then joins the first and
      // third code points with "-" and ignores the rest.
      if (emojiBytesSource.Length >= 16)
      {
        return GetEmojiCode(emojiBytesSource, 0, 4) + "-" + GetEmojiCode(emojiBytesSource, 8, 4);
      }
      else
      {
        return GetEmojiCode(emojiBytesSource, 0, 4);
      }
    }
  }
}
