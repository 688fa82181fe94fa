/*
 * Asks for status details of the listed persons, with a coordinate and an optional unit id.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class TimeStatusDetailsRequest
    {
        public List<long> Persons { get; set; }
        public Coordinate Coordinate { get; set; }
        public long? Unit { get; set; }
    }
}
