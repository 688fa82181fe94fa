using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Models
{
    /// <summary>
    /// A sort order the location search offers, with its shown name.
    /// </summary>
    public class SortOrderOption
    {
        public string Name { get; set; }

        public SortOrder Value { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
