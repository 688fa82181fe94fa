/*
 * Two feature flags plus a list of subordinate people.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class ConfigurationMo
    {
        public bool HasActivities { get; set; }
        public bool HasProjects { get; set; }
        public List<PersonMo> Subordinates { get; set; }
    }
}
