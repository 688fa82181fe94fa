/*
 * Driving figures for one unit: distance, duration, speeds, two speed profiles, violation counts,
 * score texts with percentages, moment and map lists, and idling time.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class EcoScoresMo
    {
        public long UnitId { get; set; }
        public string UnitName { get; set; }
        public int? Distance { get; set; }
        /// <summary>
        /// Duration and idling time are long millisecond counts. Most figures here are nullable, so
        /// a missing value stays null rather than 0.
        /// </summary>
        public long? DurationMillis { get; set; }
        public int? AverageSpeed { get; set; }
        public int? MaxSpeed { get; set; }
        public SpeedProfileMo UrbanSpeedProfile { get; set; }
        public SpeedProfileMo HighwaySpeedProfile { get; set; }
        public int? NrSpeedViolations { get; set; }
        public int? NrAccelViolations { get; set; }
        public int? NrDecelViolations { get; set; }
        public int? NrLeftTurnViolations { get; set; }
        public int? NrRightTurnViolations { get; set; }
        /// <summary>
        /// This is the only non-nullable counter, so it reads 0 when absent, unlike the per-kind
        /// violation counts above it. Each score below is a string paired with a nullable int
        /// percent.
        /// </summary>
        public int NrViolations { get; set; }
        public string Score { get; set; }
        public int? ScorePercent { get; set; }
        public string SpeedScore { get; set; }
        public int? SpeedScorePercent { get; set; }
        public string IdleScore { get; set; }
        public int? IdlingScorePercent { get; set; }
        public string GForceScore { get; set; }
        public int? GForceScorePercent { get; set; }
        public List<MomentData> UnitMoments { get; set; }
        public List<MapData> MapData { get; set; }
        public long? IdlingTimeMillis { get; set; }
        public int? IdlingTimePercent { get; set; }
    }
}
