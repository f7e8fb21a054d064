using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    /// <summary>
    /// The "emotions" message: the tones of the text at one revision, strongest first.
    /// </summary>
    public class RawEmotions
    {
        [JsonProperty("rev")] public int Revision { get; private set; }

        [JsonProperty] public List<RawEmotion> Emotions { get; private set; } = new List<RawEmotion>();
    }
}
