using System;
using System.Collections.Generic;
using System.Linq;
using Xcam.Data;

namespace Common
{
    public class DataSeries
    {
        public string Name { get; set; }
        public List<double> Values { get; set; } = new();
    }

    public class ChartData
    {
        /// <summary>
        /// The title of the ChartProperty, so a title changed there shows on the next redraw.
        /// </summary>
        public string Title => ChartProperty?.Title;
        public string XAxisHeader => Parameter?.Category.ToString();
        public string YAxisHeader { get; set; }
        public List<string> CategoryLabels { get; set; } = new();
        public List<DataSeries> SeriesList { get; set; } = new();
        public List<string> Colors { get; set; } = new();
        public ChartProperty ChartProperty { get; set; }
        public ChartParameter Parameter { get; set; }
        public QueryResult QueryResult { get; set; }

        /// <summary>
        /// A label per category value and a series per series value; each value is the sum of the
        /// result over the parameter's selection at that point, less the base scenario when diff.
        /// </summary>
        public static ChartData Create(ChartParameter param, ChartProperty prop, QueryResult result, List<string> colors, bool diff) {
            var categories = param.GetValues(param.Category);
            var seriesNames = param.GetValues(param.Series);
            if (categories.Count == 0 || seriesNames.Count == 0)
                throw new InvalidOperationException($"No {(categories.Count == 0 ? param.Category : param.Series)} is selected");

            ChartData data = new() {
                CategoryLabels = categories,
                Colors = colors ?? new List<string>(),
                ChartProperty = prop,
                Parameter = param,
                QueryResult = result
            };
            foreach (var name in seriesNames) {
                DataSeries series = new() { Name = name };
                foreach (var category in categories) {
                    var point = param.Clone();
                    point.Narrow(param.Category, category);
                    point.Narrow(param.Series, name);
                    series.Values.Add(Sum(point, result, diff));
                }
                data.SeriesList.Add(series);
            }
            return data;
        }

        static double Sum(ChartParameter param, QueryResult result, bool diff) {
            double sum = 0;
            foreach (var scenario in param.Scenarios)
                foreach (var region in param.Regions)
                    foreach (var item in param.Items)
                        foreach (var year in param.Years) {
                            sum += result.GetValue(scenario, region, item, year);
                            if (diff)
                                sum -= result.GetValue(param.BaseScenario, region, item, year);
                        }
            return sum;
        }

        /// <summary>
        /// The headers ("" then the category labels) and a row per series: its name, then its values.
        /// </summary>
        public (List<string>, List<List<string>>) CreateTableBySeriesRow() {
            var headers = new List<string> { "" };
            headers.AddRange(CategoryLabels);
            var rows = SeriesList.Select(series => {
                var row = new List<string> { series.Name };
                row.AddRange(series.Values.Select(value => value.ToString()));
                return row;
            }).ToList();
            return (headers, rows);
        }
    }
}
