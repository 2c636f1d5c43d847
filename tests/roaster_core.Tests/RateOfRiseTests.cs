/*
 * Builds one synthetic roast curve and checks the rate-of-rise analytics on it in two ways. The
 * first test uses the bare sample list to check the turning point and the step that shifts one
 * time value. The second uses timestamped points and checks that the returned set lines its times
 * up with the start instant. The expected late rate of 25 and the turn near 1.5 minutes both
 * follow from the Roast formula.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using roaster_core.FileFormats;
using Xunit;

namespace roaster_core.Tests
{
    public class RateOfRiseTests
    {
        /// <summary> Bean temperature after charging, every 0.1 min for 12 min: falls, turns at ln(20)/2 = 1.50 min, then rises 25 F/min. </summary>
        private static List<double> Roast()
        {
            return Enumerable.Range(0, 121).Select(i => 150 + 250 * Math.Exp(-0.2 * i) + 2.5 * i).ToList();
        }

        [Fact]
        public void AnalyticsFindsTheTurningPointAndShiftsTheCurve()
        {
            RoastAnalytics analytics = new RoastAnalytics(Roast());
            // The 121 samples yield one fewer rate value.
            Assert.Equal(120, analytics.RoRTemp.Count);
            // The value is compared after rounding to a whole number. At 12 min the decaying term
            // is 250·e^-24, far below 1, so the slope is 2.5 per 0.1 min, which is 25 per minute.
            Assert.Equal(25, analytics.ProcessedRoRTemps.Last(), 0);
            double tap = analytics.FindProcessedTapTime();
            Assert.InRange(tap, 1.4, 1.6);
            double first = analytics.ProcessedRoRTime.First(), last = analytics.ProcessedRoRTime.Last(), mid = analytics.ProcessedRoRTime[10];
            // Shifting the point at index 10 by 0.5 must leave both ends of the time curve where
            // they were, to nine decimals.
            analytics.AdjustRorTime(0.5, mid);
            Assert.Equal(first, analytics.ProcessedRoRTime.First(), 9);
            Assert.Equal(last, analytics.ProcessedRoRTime.Last(), 9);
            Assert.Equal(mid + 0.5, analytics.ProcessedRoRTime[10], 9);
        }

        [Fact]
        public void RateOfRiseFromTimePoints()
        {
            DateTime start = new DateTime(2024, 1, 5, 14, 0, 0, DateTimeKind.Utc);
            List<ValueAtDateTimePoint> trend = Roast().Select((t, i) => new ValueAtDateTimePoint(start.AddMinutes(i * 0.1), t)).ToList();
            RoRSet rors = RoastAnalytics.ProcessRoR(trend);
            Assert.Equal(start, rors.StartTime);
            Assert.Equal(rors.TimeCurve.Count, rors.RoRTrend.Count);
            Assert.Equal(25, rors.RoRTrend.Last().ResultValue, 0);
            // Each trend point's time is the start instant plus its time-curve value in minutes.
            Assert.Equal(start.AddMinutes(rors.TimeCurve[0]), rors.RoRTrend[0].Time);
        }
    }
}
