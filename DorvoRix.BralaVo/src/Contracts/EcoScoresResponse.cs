/*
 * Eco scores for an optional related person: names, a per-unit EcoScoresMo list, and overall
 * G-force, idle, speed and total scores, each a string with a nullable percent.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class EcoScoresResponse
    {
        public long? RelatedPerson { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public List<EcoScoresMo> EcoScores { get; set; }
        public string GForceScore { get; set; }
        public int? GForceScorePercent { get; set; }
        public string IdleScore { get; set; }
        public int? IdlingScorePercent { get; set; }
        public string SpeedScore { get; set; }
        public int? SpeedScorePercent { get; set; }
        public string TotalScore { get; set; }
        public int? TotalScorePercent { get; set; }
    }
}
