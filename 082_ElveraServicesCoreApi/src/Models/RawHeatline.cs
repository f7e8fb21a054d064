/*
 * One heatline read from JSON: an Id, a Begin and End text range, a sequence of intensities, and
 * its text. Begin, End and Intensities have internal setters so code in this assembly can adjust a
 * copy.
 */
using System;
using System.Collections.Generic;
using Elvera.Services.CoreApi.Utils;
using Newtonsoft.Json;

namespace Elvera.Services.CoreApi.Models
{
    public class RawHeatline : ICloneable
    {
        [JsonProperty]
        public int Id { get; private set; }

        [JsonProperty]
        public int Begin { get; internal set; }
        
        [JsonProperty]
        public int End { get; internal set; }
        
        [JsonProperty]
        public IEnumerable<float> Intensities { get; internal set; }
        
        [JsonProperty]
        public string Text { get; private set; }
        
        /// <summary>
        /// HeatmapUpdater.WithRange relies on this to get an object whose Begin and End it then
        /// overwrites.
        /// </summary>
        public virtual object Clone()
        {
            return ObjectCloneHelper.CreateClone(this);
        }
    }
}
