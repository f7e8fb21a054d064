/*
 * Wraps a plain name as a timing descriptor value whose text form is that name.
 */
namespace Elvera.Common.Diagnostics
{
    public readonly struct SimpleMeasurementDescriptor
    {
        public readonly string Name;

        public SimpleMeasurementDescriptor(string name)
        {
            Name = name;
        }

        public override string ToString() { return Name; }
    }
}
