/*
 * These tests exercise the chart data path on a small query result. Every total in it is the sum
 * of four dimension offsets, so each expected number can be read as a sum. The tests cover
 * narrowing a working copy to one scenario and one region, the pie side chart, the series table,
 * the difference against the base scenario, reading the vintage output, the errors for an empty
 * category or series, and the enum name helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Xcam.Data;
using Xunit;

namespace Common.Tests
{
    public class ChartDataTests
    {
        // Total = scenario (Base 0, Policy 100) + region (East 10, West 20) + item (Coal 1, Gas 2)
        // + year (2020: 0, 2030: 1000); the new (vintage) output is the negative of the total.
        static QueryResult CreateResult() {
            QueryResult result = new() {
                ScenarioNames = new() { "Base", "Policy" },
                Parameter = new() {
                    Regions = new() { "East", "West" },
                    Items = new() { "Coal", "Gas" },
                    Years = new() { 2020, 2030 },
                    IsVintageOutput = true
                }
            };
            // The offsets are spaced so that every sum is distinct, for example Policy, West, Gas,
            // 2030 = 100 + 20 + 2 + 1000 = 1122.
            foreach (var (scenario, s) in new[] { ("Base", 0), ("Policy", 100) })
                foreach (var (region, r) in new[] { ("East", 10), ("West", 20) })
                    foreach (var (item, i) in new[] { ("Coal", 1), ("Gas", 2) })
                        foreach (var (year, y) in new[] { (2020, 0), (2030, 1000) })
                            result.SetValue(scenario, region, item, year, s + r + i + y, -(s + r + i + y));
            return result;
        }

        // As TwinChart.DrawChart(ChartData) fills the parameter from the query result.
        static ChartParameter CreateParameter(QueryResult result, EnumChartSeries category, EnumChartSeries series) {
            ChartParameter param = new() { Category = category, Series = series };
            // Regions and Years share the result's lists. Tests that narrow them assign new lists
            // instead of editing these ones, so the result stays as built.
            param.Regions = result.Parameter.Regions;
            param.SetScenarios(result.ScenarioNames, null);
            param.InitItems(result.Parameter.Items);
            param.Years = result.Parameter.Years;
            return param;
        }

        static List<double> Values(ChartData data, string series) => data.SeriesList.Single(s => s.Name == series).Values;

        [Fact]
        public void TwinChartFlow_DrawsFixedPicksSideChartAndTable() {
            var result = CreateResult();
            var param = CreateParameter(result, EnumChartSeries.Year, EnumChartSeries.Item);
            ChartProperty prop = new() { ChartType = ChartType.Column };

            // Removing Year and Item leaves Scenario and then Region, in enum order (Item, Year,
            // Scenario, Region).
            var fixedItems = param.GetFixedItems(EnumChartSeries.Year, EnumChartSeries.Item);
            Assert.Equal(EnumChartSeries.Scenario, fixedItems.Item1);
            Assert.Equal(new[] { "Base", "Policy" }, fixedItems.Item2);
            Assert.Equal(EnumChartSeries.Region, fixedItems.Item3);
            Assert.Equal(new[] { "East", "West" }, fixedItems.Item4);
            Assert.Equal(new[] { "2020", "2030" }, fixedItems.Item5);

            // Only the clone is narrowed, so param keeps both scenarios, as the count check below
            // confirms.
            var working = param.Clone();
            working.SetScenario("Policy");
            working.Regions = new List<string> { "West" };
            var data = ChartData.Create(working, prop, result, null, false);

            Assert.Equal(2, param.Scenarios.Count);
            Assert.Equal(new[] { "2020", "2030" }, data.CategoryLabels);
            Assert.Equal(new[] { "Coal", "Gas" }, data.SeriesList.Select(s => s.Name));
            // Each point sums one scenario, region, item and year. Policy, West, Coal is 100 + 20
            // + 1 + 0 = 121 in 2020 and 121 + 1000 = 1121 in 2030.
            Assert.Equal(new[] { 121.0, 1121.0 }, Values(data, "Coal"));
            Assert.Equal(new[] { 122.0, 1122.0 }, Values(data, "Gas"));
            Assert.Equal("Year", data.XAxisHeader);
            Assert.Empty(data.Colors);
            prop.Title = "Output";
            Assert.Equal("Output", data.Title);

            var table = data.CreateTableBySeriesRow();
            Assert.Equal(new[] { "", "2020", "2030" }, table.Item1);
            // Rows follow the series order, so row 1 is Gas. Doubles format without a decimal
            // point, so 122.0 becomes "122".
            Assert.Equal(new[] { "Gas", "122", "1122" }, table.Item2[1]);

            // The side chart narrows the working copy's category, Year, to 2030, so each series
            // holds a single value.
            var side = ChartData.Create(working.CreatePieChartParameter("2030"), new ChartProperty(), result, null, false);
            Assert.Equal(new[] { "2030" }, side.CategoryLabels);
            Assert.Equal(new[] { 1121.0 }, Values(side, "Coal"));
            Assert.Equal(new[] { 1122.0 }, Values(side, "Gas"));
        }

        [Fact]
        public void Diff_SubtractsBaseScenarioAtTheSamePoint() {
            var result = CreateResult();

            // With Scenario as the category, Region as the series and diff on, Base minus Base
            // gives 0. Policy East sums two items over two years, and each of those four points is
            // 100 above Base, so 4 × 100 = 400.
            var byScenario = ChartData.Create(CreateParameter(result, EnumChartSeries.Scenario, EnumChartSeries.Region), new(), result, null, true);
            Assert.Equal(new[] { 0.0, 400.0 }, Values(byScenario, "East"));

            var fixedScenario = CreateParameter(result, EnumChartSeries.Year, EnumChartSeries.Region);
            // SetScenario keeps BaseScenario as Base. Each of the two items therefore subtracts
            // Base at the same point, giving 2 × 100 = 200 per year.
            fixedScenario.SetScenario("Policy");
            var data = ChartData.Create(fixedScenario, new(), result, null, true);
            Assert.Equal(new[] { 200.0, 200.0 }, Values(data, "West"));
        }

        [Fact]
        public void New_ReadsTheVintageOutput() {
            var result = CreateResult();
            // With UseVintage set, GetValue reads the negated totals. Base, East, Coal is -(0 + 10
            // + 1 + 0) = -11 in 2020 and -1011 in 2030.
            result.UseVintage = true;
            var param = CreateParameter(result, EnumChartSeries.Year, EnumChartSeries.Item);
            param.SetScenario("Base");
            param.Regions = new List<string> { "East" };

            var data = ChartData.Create(param, new(), result, null, false);
            Assert.Equal(new[] { -11.0, -1011.0 }, Values(data, "Coal"));
        }

        [Fact]
        public void Create_ThrowsWhenCategoryOrSeriesSelectsNothing() {
            var result = CreateResult();
            var noItems = CreateParameter(result, EnumChartSeries.Year, EnumChartSeries.Item);
            // Only one of the two dimensions is empty in each case, so the message names that one.
            // If both were empty, Create would name the category.
            noItems.InitItems(new List<string>());
            var noYears = CreateParameter(result, EnumChartSeries.Year, EnumChartSeries.Item);
            noYears.Years = new List<int>();

            Assert.Equal("No Item is selected", Assert.Throws<InvalidOperationException>(() => ChartData.Create(noItems, new(), result, null, false)).Message);
            Assert.Equal("No Year is selected", Assert.Throws<InvalidOperationException>(() => ChartData.Create(noYears, new(), result, null, false)).Message);
        }

        [Fact]
        public void EnumToStrings_ListsNamesAtTheirValuesAsTheSameStrings() {
            var types = StandardUtil.EnumToStrings<ChartType>();
            // The names come in value order, so indexing by a member's value and parsing the name
            // back gives the same member for all 11.
            Assert.Equal(11, types.Length);
            foreach (var type in Enum.GetValues<ChartType>())
                Assert.Equal(type, StandardUtil.StringToEnum<ChartType>(types[(int)type]));

            var series = StandardUtil.EnumToStrings<EnumChartSeries>();
            Assert.Equal(new[] { "Item", "Year", "Scenario", "Region" }, series);
            Assert.Same(series[2], StandardUtil.EnumToStrings<EnumChartSeries>()[2]);
        }
    }
}
