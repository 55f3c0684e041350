using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public enum EnumChartSeries
    {
        Item,
        Year,
        Scenario,
        Region
    }

    /// <summary>
    /// What a chart shows: the category and series dimensions, and the values selected in each
    /// of the four dimensions.
    /// </summary>
    public class ChartParameter
    {
        public EnumChartSeries Category { get; set; }
        public EnumChartSeries Series { get; set; }
        public List<string> Scenarios { get; private set; } = new();
        public string BaseScenario { get; private set; }
        public List<string> Regions { get; set; } = new();
        public List<string> Items { get; private set; } = new();
        public List<int> Years { get; set; } = new();

        /// <summary>
        /// A null base scenario takes the first name.
        /// </summary>
        public void SetScenarios(IEnumerable<string> names, string baseScenario) {
            Scenarios = names.ToList();
            BaseScenario = baseScenario ?? Scenarios.FirstOrDefault();
        }

        /// <summary>
        /// Narrows to one scenario; the base scenario is kept, so Diff still subtracts it.
        /// </summary>
        public void SetScenario(string name) {
            Scenarios = new List<string> { name };
        }

        public void InitItems(IEnumerable<string> items) {
            Items = items.ToList();
        }

        public ChartParameter Clone() {
            var clone = (ChartParameter)MemberwiseClone();
            clone.Scenarios = new List<string>(Scenarios);
            clone.Regions = new List<string>(Regions);
            clone.Items = new List<string>(Items);
            clone.Years = new List<int>(Years);
            return clone;
        }

        /// <summary>
        /// The selected values of a dimension, as strings.
        /// </summary>
        public List<string> GetValues(EnumChartSeries dimension) {
            switch (dimension) {
                case EnumChartSeries.Item:
                    return Items.ToList();
                case EnumChartSeries.Year:
                    return Years.ConvertAll(year => year.ToString());
                case EnumChartSeries.Scenario:
                    return Scenarios.ToList();
                default:
                    return Regions.ToList();
            }
        }

        /// <summary>
        /// Narrows one dimension to a single value given as a string.
        /// </summary>
        internal void Narrow(EnumChartSeries dimension, string value) {
            switch (dimension) {
                case EnumChartSeries.Item:
                    InitItems(new[] { value });
                    break;
                case EnumChartSeries.Year:
                    Years = new List<int> { Int32.Parse(value) };
                    break;
                case EnumChartSeries.Scenario:
                    SetScenario(value);
                    break;
                default:
                    Regions = new List<string> { value };
                    break;
            }
        }

        /// <summary>
        /// The two dimensions that are neither category nor series, in enum order, each with its
        /// values, then the category's values.
        /// </summary>
        public (EnumChartSeries, List<string>, EnumChartSeries, List<string>, List<string>) GetFixedItems(EnumChartSeries category, EnumChartSeries series) {
            var fixedItems = Enum.GetValues<EnumChartSeries>().Where(e => e != category && e != series).ToList();
            return (fixedItems[0], GetValues(fixedItems[0]), fixedItems[1], GetValues(fixedItems[1]), GetValues(category));
        }

        /// <summary>
        /// A copy narrowed to one value of the category.
        /// </summary>
        public ChartParameter CreatePieChartParameter(string value) {
            var param = Clone();
            param.Narrow(Category, value);
            return param;
        }
    }
}
