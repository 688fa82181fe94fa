/*
 * Carries two id lists, one of activities and one of persons.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class ActivityAccessRequest
    {
        public List<long> ActivityIds { get; set; }
        public List<long> PersonIds { get; set; }
    }
}
