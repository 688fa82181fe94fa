/*
 * Turns PascalCase property names into lower snake case by putting an underscore before each
 * non-leading capital, so PersonIds becomes person_ids.
 */
using System.Text.RegularExpressions;
using Newtonsoft.Json.Serialization;

namespace DorvoRix.BralaVo.Utils
{
    public class JsonLowerCaseUnderscoreContractResolver : DefaultContractResolver
    {
        private Regex _regex = new Regex(@"(?!(^[A-Z]))([A-Z])");

        protected override string ResolvePropertyName(string propertyName)
        {
            return _regex.Replace(propertyName, "_$2").ToLower();
        }
    }
}
