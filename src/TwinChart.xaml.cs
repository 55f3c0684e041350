/*
 * Shows one query result as a main chart, an auxiliary stacked 100% bar chart and a table, with
 * combos choosing which two dimensions form the category and the series. DrawChart stores the
 * result and parameter, rebuilds the item combos with their events suppressed, then draws once.
 * UpdateItemCombo clones the parameter and asks it which two remaining dimensions must be pinned
 * to one value each. UpdateChart writes the current picks into that clone, builds chart data, and
 * draws the main chart, the auxiliary chart and the grid in that order.
 */
using Common;
using CommonControl;
using System;
using System.Collections.Generic;
using Xcam.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SfChartControl
{
    /// <summary>
    /// Interaction logic for TwinChart.xaml
    /// </summary>
    public partial class TwinChart : UserControl
    {
        QueryResult _queryResult;
        ChartParameter _parameter;
        /// <summary>
        /// Clone of _parameter with category and series applied; UpdateChart narrows it further to
        /// the picked items.
        /// </summary>
        ChartParameter _workingParam;
        ChartProperty _workingProp;
        /// <summary>
        /// Dimension pinned by _comboItem1, as chosen by GetFixedItems; _fixedItem2 does the same
        /// for _comboItem2.
        /// </summary>
        EnumChartSeries _fixedItem1;
        EnumChartSeries _fixedItem2;
        /// <summary>
        /// Set while DrawChart swaps item sources, so that each selection change there does not
        /// trigger its own redraw.
        /// </summary>
        bool _ignoreComboItemEvent = false;

        public TwinChart()
        {
            InitializeComponent();

            _comboCategory.ItemsSource = StandardUtil.EnumToStrings<EnumChartSeries>();
            _comboSeries.ItemsSource = StandardUtil.EnumToStrings<EnumChartSeries>();


            // These assignments can fire the selection handlers, but UpdateItemCombo returns early
            // while no query result is stored. Indexes 0 and 2 keep category and series different.
            _comboCategory.SelectedIndex = 0;
            _comboSeries.SelectedIndex = 2;

            var prop = new ChartProperty()
            {
                ChartType = ChartType.StackingBar100,
                ShowLabel = true,
                LabelType = ChartProperty.ELabelType.Value,
                LegendPosition = ChartProperty.ELegendPosition.Auto
            };
            _auxChart.Property = prop;

        }

        public ChartControl MainChart
        {
            get { return _mainChart; }
        }

        public EnumChartSeries Category
        {
            get
            {
                return StandardUtil.StringToEnum<EnumChartSeries>(_comboCategory.SelectedItem as string);
            }
        }
        public EnumChartSeries Series
        {
            get
            {
                return StandardUtil.StringToEnum<EnumChartSeries>(_comboSeries.SelectedItem as string);
            }
        }

        public void ClearChart()
        {
            _queryResult = null;
            _parameter = null;
            _comboItem1.ItemsSource = null;
            _comboItem2.ItemsSource = null;
            _comboPieItem.ItemsSource = null;
        }

        public void DrawChart(ChartData data)
        {
            // Can fire UpdateItemCombo with the previously stored result and parameter, before
            // they are replaced below.
            _comboCategory.SelectedItem = data.Parameter.Category.ToString();
            _comboSeries.SelectedItem = data.Parameter.Series.ToString();

            // The clones leave the caller's ChartData unchanged. Regions, scenarios, items and
            // years are then taken from the query result, so the combos offer what the result
            // holds.
            var prop = data.ChartProperty.Clone();
            var param = data.Parameter.Clone();
            var qParam = data.QueryResult.Parameter;
            param.Regions = qParam.Regions;
            param.SetScenarios(data.QueryResult.ScenarioNames, null);
            param.InitItems(qParam.Items);
            param.Years = qParam.Years;

            DrawChart(data.QueryResult, param, prop);
        }

        public void DrawChart(QueryResult result, ChartParameter param, ChartProperty prop = null)
        {
            _queryResult = result;
            _parameter = param;
            // A null prop falls back to the main chart's current property.
            _workingProp = prop == null ? _mainChart.Property : prop;

            _ignoreComboItemEvent = true;
            // Remembers the previous picks and restores them after the new sources are set. A
            // value missing from the new list leaves the index at -1, and the first entry is then
            // chosen.
            var item1 = _comboItem1.SelectedItem;
            var item2 = _comboItem2.SelectedItem;
            UpdateItemCombo();
            _comboItem1.SelectedItem = item1;
            _comboItem2.SelectedItem = item2;
            if (_comboItem1.SelectedIndex < 0)
                _comboItem1.SelectedIndex = 0;
            if (_comboItem2.SelectedIndex < 0)
                _comboItem2.SelectedIndex = 0;
            _ignoreComboItemEvent = false;

            UpdateChart();

            // Clearing first ensures that selecting index 0 registers as a change, even when index
            // 0 was already selected, so the auxiliary chart is redrawn for the first entry.
            _comboPieItem.SelectedItem = null;
            _comboPieItem.SelectedIndex = 0;
        }

        void DrawPieChart()
        {
            if (_comboPieItem.SelectedItem == null || _mainChart.ChartData == null)
            {
                _auxChart.ClearChart();
                return;
            }

            // Unlike UpdateChart, this passes false for the last argument, so the auxiliary chart
            // ignores the diff checkbox.
            var param = _workingParam.CreatePieChartParameter(_comboPieItem.SelectedItem as string);
            var pieData = ChartData.Create(param, _auxChart.Property, _queryResult, null, false);
            _auxChart.DrawChart(pieData);
        }

        void UpdateChart()
        {
            if (_comboItem1.SelectedItem == null || _comboItem2.SelectedItem == null || _queryResult == null)
            {
                _mainChart.ClearChart();
                _auxChart.ClearChart();
                return;
            }

            // _workingParam is only re-cloned in UpdateItemCombo, so each call overwrites the same
            // two pinned dimensions with the current picks.
            InitWorkingParam(_fixedItem1, _comboItem1);
            InitWorkingParam(_fixedItem2, _comboItem2);

            // Vintage output is used only when the query allows it and the New box is checked.
            _queryResult.UseVintage = _queryResult.Parameter.IsVintageOutput && _checkNew.IsChecked == true;
            ChartData data = null;
            try
            {
                // A failure here is shown as the main chart's title instead of a dialog.
                data = ChartData.Create(_workingParam, _workingProp, _queryResult, null, _checkDiff.IsChecked == true);
            }
            catch (Exception ex)
            {
                _mainChart.ClearChart();
                _auxChart.ClearChart();
                _mainChart.Title = ex.Message;
                return;
            }

            // Charts with more than 30 series are refused; with 31 series the title reads "Too
            // many series 31".
            if (data.SeriesList.Count > 30)
            {
                _mainChart.ClearChart();
                _auxChart.ClearChart();
                _mainChart.Title = String.Format("Too many series {0}", data.SeriesList.Count);
                return;
            }

            _mainChart.DrawChart(data);
            DrawPieChart();

            // Built from the chart data just drawn. Item1 supplies the column headers, each 80
            // wide, and Item2 supplies the rows.
            var tableData = MainChart.ChartData.CreateTableBySeriesRow();
            _gridTable.Columns.Clear();
            _gridTable.AddGenericColumns(80, "", tableData.Item1.ToArray());
            _gridTable.ItemsSource = tableData.Item2;
        }

        /// <summary>
        /// Restricts one dimension of _workingParam to the string picked in combo. A Year pick must
        /// parse as an integer or Parse throws. Any other dimension leaves the parameter unchanged.
        /// </summary>
        private void InitWorkingParam(EnumChartSeries item, ComboBox combo)
        {
            switch (item)
            {
                case EnumChartSeries.Item:
                    _workingParam.InitItems(new List<string> { combo.SelectedItem as string });
                    break;
                case EnumChartSeries.Year:
                    _workingParam.Years = new List<int> { Int32.Parse(combo.SelectedItem as string) };
                    break;
                case EnumChartSeries.Scenario:
                    _workingParam.SetScenario(combo.SelectedItem as string);
                    break;
                case EnumChartSeries.Region:
                    _workingParam.Regions = new List<string> { combo.SelectedItem as string };
                    break;
                default:
                    return;
            }
        }

        void UpdateItemCombo()
        {
            if (_comboCategory.SelectedItem == null || _comboSeries.SelectedItem == null || _queryResult == null ||
                _comboCategory.SelectedItem == _comboSeries.SelectedItem)
            {
                _mainChart.ClearChart();
                _auxChart.ClearChart();
                return;
            }

            // A fresh clone discards the narrowing done by earlier UpdateChart calls.
            _workingParam = _parameter.Clone();
            _workingParam.Category = Category;
            _workingParam.Series = Series;

            // Item1 and Item3 name the pinned dimensions, Item2 and Item4 their choices, and Item5
            // the auxiliary chart's choices.
            var result = _parameter.GetFixedItems(Category, Series);

            _fixedItem1 = result.Item1;
            // Replacing a source can fire ComboItem_SelectionChanged and redraw, unless
            // _ignoreComboItemEvent is set.
            _comboItem1.ItemsSource = result.Item2;
            _fixedItem2 = result.Item3;
            _comboItem2.ItemsSource = result.Item4;
            _comboPieItem.ItemsSource = result.Item5;

            // Falls back to the first entry when the new source leaves nothing selected.
            if (_comboItem1.SelectedIndex < 0)
                _comboItem1.SelectedIndex = 0;
            if (_comboItem2.SelectedIndex < 0)
                _comboItem2.SelectedIndex = 0;
        }

        /// <summary>
        /// Each event handler shows any exception in a message box instead of letting it escape the
        /// UI event.
        /// </summary>
        private void ComboCategory_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                UpdateItemCombo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ComboSeries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                UpdateItemCombo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ComboItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Skipped while DrawChart is reloading the item combos; DrawChart calls
                // UpdateChart itself afterwards.
                if (!_ignoreComboItemEvent)
                    UpdateChart();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void ComboPieItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Redraws only the auxiliary chart, reusing the _workingParam from the last
                // UpdateChart.
                DrawPieChart();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ButtonProperty_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only opens the main chart's dialog; nothing here redraws the auxiliary chart or
                // the table.
                _mainChart.ShowPropertyDlg();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void CheckDiff_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Toggling diff rebuilds all chart data, because the flag is applied inside
                // ChartData.Create.
                UpdateChart();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void CheckNew_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Rebuilds so that UseVintage is re-evaluated from the checkbox.
                UpdateChart();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
