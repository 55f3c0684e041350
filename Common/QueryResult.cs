using System.Collections.Generic;

namespace Xcam.Data
{
    public class QueryParameter
    {
        public List<string> Regions { get; set; } = new();
        public List<string> Items { get; set; } = new();
        public List<int> Years { get; set; } = new();
        public bool IsVintageOutput { get; set; }
    }

    /// <summary>
    /// Values by scenario, region, item and year: the totals, and the new (vintage) output.
    /// </summary>
    public class QueryResult
    {
        readonly Dictionary<(string, string, string, int), double> _total = new();
        readonly Dictionary<(string, string, string, int), double> _vintage = new();

        public QueryParameter Parameter { get; set; } = new();
        public List<string> ScenarioNames { get; set; } = new();

        /// <summary>
        /// GetValue reads the new (vintage) output instead of the totals.
        /// </summary>
        public bool UseVintage { get; set; }

        public void SetValue(string scenario, string region, string item, int year, double total, double vintage = 0) {
            _total[(scenario, region, item, year)] = total;
            _vintage[(scenario, region, item, year)] = vintage;
        }

        /// <summary>
        /// A point that was never set reads as 0.
        /// </summary>
        public double GetValue(string scenario, string region, string item, int year) {
            var values = UseVintage ? _vintage : _total;
            return values.TryGetValue((scenario, region, item, year), out double value) ? value : 0;
        }
    }
}
