/*
 * Builds a small query result in memory with two scenarios, two regions, three items and three
 * years, and shows it in a WPF window. The chart parameter puts years on the category axis and
 * items in the series, and selects every value of each dimension. ChartData.Create turns the
 * parameter and the result into one sum per point before DrawChart receives them. app.Run then
 * blocks until the window closes.
 */
using System;
using System.Windows;
using Common;
using SfChartControl;
using Xcam.Data;

namespace TwinChartExample
{
    public static class Program
    {
        /// <summary>
        /// WPF objects must be created on a single-threaded apartment thread, so Main needs
        /// STAThread.
        /// </summary>
        [STAThread]
        public static void Main() {
            Application app = new();

            QueryResult result = new() {
                ScenarioNames = new() { "Base", "Policy" },
                Parameter = new() {
                    Regions = new() { "East", "West" },
                    Items = new() { "Coal", "Gas", "Wind" },
                    Years = new() { 2020, 2030, 2040 },
                    IsVintageOutput = true
                }
            };
            for (int s = 0; s < result.ScenarioNames.Count; s++)
                for (int r = 0; r < result.Parameter.Regions.Count; r++)
                    for (int i = 0; i < result.Parameter.Items.Count; i++)
                        foreach (int year in result.Parameter.Years) {
                            // A total grows by 10 per region index and by 20 per item index. Each
                            // year past 2020 adds 1 in Base and 2×item index in Policy. For
                            // example, Policy, West (r=1), Wind (i=2), 2040: 100 + 40 + 10 + 20×4
                            // = 230. Coal has item index 0, so in Policy it stays flat over the
                            // years.
                            double total = 100 + 20 * i + 10 * r + (year - 2020) * (s == 0 ? 1 : 2 * i);
                            // The vintage value is a quarter of the total. GetValue reads it only
                            // when UseVintage is set, and UseVintage stays false here.
                            result.SetValue(result.ScenarioNames[s], result.Parameter.Regions[r], result.Parameter.Items[i], year, total, total / 4);
                        }

            // Regions and Years share the result's lists. Create works on clones, which copy these
            // lists, so narrowing a point leaves them untouched.
            ChartParameter param = new() {
                Category = EnumChartSeries.Year,
                Series = EnumChartSeries.Item,
                Regions = result.Parameter.Regions,
                Years = result.Parameter.Years
            };
            // A null base takes the first name, Base. No base is subtracted, because diff is false
            // below.
            param.SetScenarios(result.ScenarioNames, null);
            param.InitItems(result.Parameter.Items);
            ChartProperty prop = new() { ChartType = ChartType.Column };

            TwinChart chart = new();
            Window window = new() { Title = "TwinChart example", Width = 1000, Height = 700, Content = chart };
            // Create turns the null colors into an empty list.
            chart.DrawChart(ChartData.Create(param, prop, result, null, false));
            app.Run(window);
        }
    }
}
