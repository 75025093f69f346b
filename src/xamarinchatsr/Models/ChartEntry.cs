/*
 * Serializable holder of four settable values (label, valuelabel, color and a float value), filled
 * by the four-argument constructor or, after the empty constructor, through the properties.
 */
using System;

namespace xamarinchatsr.Models
{
    [Serializable]
    public class ChartEntry
    {
        public ChartEntry()
        {
        }
        public ChartEntry(string label, string valuelabel, string color, float value)
        {
            this.label = label;
            this.valuelabel = valuelabel;
            this.color = color;
            this.value = value;
        }
        public string label { get; set; }
        public string valuelabel { get; set; }
        public string color { get; set; }
        public float value { get; set; }
    }
}
