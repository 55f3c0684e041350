using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// One row of values by model period.
    /// </summary>
    public class PeriodDataRow
    {
        public string Column0 { get; set; }
        public string Unit { get; set; }
        public double[] Data { get; set; }

        public double GetDataAsDouble(int period) {
            return Data[period];
        }
    }

    /// <summary>
    /// One row of values by year.
    /// </summary>
    public class YearDataRow
    {
        public string Column0 { get; set; }
        public string Unit { get; set; }
        public Dictionary<int, double> Vector { get; } = new();
    }

    public static class StaticModeltime
    {
        /// <summary>
        /// The year of each model period, set by the program.
        /// </summary>
        public static int[] PeriodYears { get; set; } = [];

        public static int PeriodToYear(int period) {
            return PeriodYears[period];
        }
    }
}
