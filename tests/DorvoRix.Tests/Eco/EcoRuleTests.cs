/*
 * Checks how PersonDayViewModel turns a unit's GPS samples into map segments, and how
 * MapWithUnitDataView pins them. Sample builds one contract MapData at a fixed offset from Start.
 * Calculate feeds a list of these samples, as the single unit 201, through CalcMapDataItems and
 * returns that unit's result. The tests then assert segment colours, violation kinds, the values a
 * red segment carries, the zoom values, and the pins and map elements the view draws from a
 * UnitMapData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorvoRix.BralaVo.Contracts;
using Eco.Models;
using Eco.ViewModels;
using Eco.Views.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;

namespace DorvoRix.Tests.Eco
{
    /// <summary>
    /// The rules behind the day's map: route segments from the GPS samples, their violation
    /// kinds, and the pins the route map puts on violations.
    /// </summary>
    [Collection("Eco")]
    public class EcoRuleTests
    {
        /// <summary>
        /// A fixed start time makes every sample's timestamp exact, so a segment's TimeStamp can be
        /// compared with Start.AddSeconds.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 1, 5, 8, 0, 0);

        public EcoRuleTests(EcoAppFixture eco)
        {
        }

        /// <summary>
        /// Builds one sample at Start plus the given seconds, always on longitude 4.40. By default
        /// it drives at 50 with a limit of 50 and no acceleration. A violation sets InViolation and
        /// becomes the only entry of ViolationTypes; without one the list is empty, not null.
        /// </summary>
        private static DorvoRix.BralaVo.Contracts.MapData Sample(int second, double lat, ViolationType? violation = null,
            int? speed = 50, int? maxSpeed = 50, double? accelerationX = 0, double? accelerationY = 0)
        {
            return new DorvoRix.BralaVo.Contracts.MapData
            {
                Timestamp = Start.AddSeconds(second),
                Lat = lat,
                Lon = 4.40,
                Speed = speed,
                MaxSpeed = maxSpeed,
                AccelerationX = accelerationX,
                AccelerationY = accelerationY,
                InViolation = violation != null,
                ViolationTypes = violation == null ? new List<ViolationType>() : new List<ViolationType> { violation.Value }
            };
        }

        private static UnitMapData Calculate(params DorvoRix.BralaVo.Contracts.MapData[] samples)
        {
            // A fresh ContentPage only supplies the INavigation the constructor takes.
            var viewModel = new PersonDayViewModel(new ContentPage().Navigation);
            viewModel.CalcMapDataItems(new List<EcoScoresMo>
            {
                new EcoScoresMo { UnitId = 201, UnitName = "Van", MapData = samples.ToList() }
            });
            return viewModel.CalculatedMapData.MapDatas.Single();
        }

        [Fact]
        public void SamplesBecomeGreenAndRedSegmentsThatJoin()
        {
            // The samples run: two green, two speeding, one green, one moderate X g-force and a
            // final green one. The assertions expect four segments: green, speed, green,
            // accelerate.
            UnitMapData unit = Calculate(
                Sample(0, 51.00),
                Sample(10, 51.01),
                Sample(20, 51.02, ViolationType.SPEED, speed: 70, maxSpeed: 50),
                Sample(30, 51.03, ViolationType.SPEED, speed: 82, maxSpeed: 50),
                Sample(40, 51.04),
                Sample(50, 51.05, ViolationType.G_FORCE_X_MODERATE, accelerationX: -0.4),
                Sample(60, 51.06));

            Assert.Equal(new[] { true, false, true, false }, unit.MapDatas.Select(m => m.Green));
            Assert.Equal(new[] { ViolationTypeEnum.None, ViolationTypeEnum.Speed, ViolationTypeEnum.None, ViolationTypeEnum.Accelerate },
                unit.MapDatas.Select(m => m.ViolationType));

            // The speeding segment covers the samples at 20 and 30 seconds. It carries 82 rather
            // than the first sample's 70, the shared limit 50, and the time of its first sample.
            MapDataItem speeding = unit.MapDatas[1];
            Assert.Equal(82, speeding.Speed);
            Assert.Equal(50, speeding.MaxSpeed);
            Assert.Equal(Start.AddSeconds(20), speeding.TimeStamp);

            // Each segment ends where the next one starts.
            for (int i = 0; i < unit.MapDatas.Count - 1; i++)
            {
                Assert.Equal(unit.MapDatas[i + 1].Points[0], unit.MapDatas[i].Points.Last());
            }

            Assert.Equal(201, unit.UnitId);
            // 51.00 and 51.05 are the latitudes of the first and the next-to-last samples. Their
            // midpoint, 51.025, is the expected centre, so the last sample at 51.06 does not enter
            // it.
            Assert.Equal((51.00 + 51.05) / 2, unit.LatZoom, 6);
            Assert.True(unit.DistanceZoom > 5 && unit.DistanceZoom < 6);
        }

        /// <summary>
        /// The sign of an X acceleration picks the kind: -0.6 gives Accelerate and +0.4 gives
        /// Braking, while a Y violation gives Turning.
        /// </summary>
        [Theory]
        [InlineData(ViolationType.G_FORCE_X_SEVERE, -0.6, 0, ViolationTypeEnum.Accelerate)]
        [InlineData(ViolationType.G_FORCE_X_MODERATE, 0.4, 0, ViolationTypeEnum.Braking)]
        [InlineData(ViolationType.G_FORCE_Y_MODERATE, 0, 0.4, ViolationTypeEnum.Turning)]
        public void GForceViolationsGetTheirKind(ViolationType violation, double accelerationX, double accelerationY, ViolationTypeEnum kind)
        {
            UnitMapData unit = Calculate(
                Sample(0, 51.00),
                Sample(10, 51.01, violation, accelerationX: accelerationX, accelerationY: accelerationY),
                Sample(20, 51.02));

            MapDataItem red = unit.MapDatas.Single(m => !m.Green);
            Assert.Equal(kind, red.ViolationType);
            // A g-force segment reuses Speed for the acceleration: the X value when it is
            // non-zero, otherwise the Y value.
            Assert.Equal(Math.Abs(accelerationX) > 0 ? accelerationX : accelerationY, red.Speed);
        }

        [Fact]
        public void AUnitWithASingleSampleKeepsItsPlaceBesideTheRoutes()
        {
            var viewModel = new PersonDayViewModel(new ContentPage().Navigation);
            viewModel.CalcMapDataItems(new List<EcoScoresMo>
            {
                new EcoScoresMo { UnitId = 201, UnitName = "Van", MapData = new List<DorvoRix.BralaVo.Contracts.MapData> { Sample(0, 51.00), Sample(10, 51.01), Sample(20, 51.02) } },
                new EcoScoresMo { UnitId = 202, UnitName = "Car", MapData = new List<DorvoRix.BralaVo.Contracts.MapData> { Sample(0, 50.90) } }
            });

            // Units keep their input order even when one of them, 202, has a single sample and so
            // no segments.
            Assert.Equal(new long[] { 201, 202 }, viewModel.CalculatedMapData.MapDatas.Select(u => u.UnitId));
            Assert.Empty(viewModel.CalculatedMapData.MapDatas[1].MapDatas);
            // The overall centre comes from unit 201 alone, as the midpoint of 51.00 and 51.01;
            // the lone sample at 50.90 does not move it.
            Assert.Equal((51.00 + 51.01) / 2, viewModel.CalculatedMapData.LatZoom, 6);
        }

        [Fact]
        public void RouteMapPinsViolationsOnlyWhenMarkersAreAsked()
        {
            UnitMapData unit = Calculate(
                Sample(0, 51.00),
                Sample(10, 51.01, ViolationType.SPEED, speed: 70, maxSpeed: 50),
                Sample(20, 51.02),
                Sample(30, 51.03, ViolationType.G_FORCE_Y_MODERATE, accelerationY: 0.4),
                Sample(40, 51.04),
                Sample(50, 51.05));
            foreach (MapDataItem item in unit.MapDatas)
            {
                item.Id = Guid.NewGuid().ToString();
            }
            var view = new MapWithUnitDataView();
            var map = view.FindByName<Map>("MarkerMap");

            view.SetValue(MapWithUnitDataView.MapDatasProperty, unit);

            Assert.Equal(new[] { "Start", "Finish" }, map.Pins.Select(p => p.Label));
            Assert.Equal(unit.MapDatas.Count, map.MapElements.Count);

            // A new UnitMapData instance is set rather than the same one with Markers changed.
            // Xamarin.Forms raises no property change when the same reference is set again, so
            // only a new instance makes the view redraw.
            view.SetValue(MapWithUnitDataView.MapDatasProperty, new UnitMapData
            {
                UnitId = unit.UnitId,
                MapDatas = unit.MapDatas,
                LatZoom = unit.LatZoom,
                LonZoom = unit.LonZoom,
                DistanceZoom = unit.DistanceZoom,
                Markers = true
            });

            // With markers on, one pin per red segment comes before Start and Finish, in segment
            // order: the speed violation, then the turn.
            Assert.Equal(new[] { global::Eco.Resources.Strings.SpeedViolation, global::Eco.Resources.Strings.TurnViolation, "Start", "Finish" },
                map.Pins.Select(p => p.Label));
            // The visible region is centred on the unit's LatZoom.
            Assert.Equal(unit.LatZoom, map.VisibleRegion.Center.Latitude, 6);
        }
    }
}
