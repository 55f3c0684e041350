/*
 * Edits a chart's ChartProperty in a dialog. The constructor copies the current values into the
 * controls, and Apply writes them back, sets the chart type from the combo index and redraws the
 * chart. The OK and Apply buttons both call Apply. Any exception is shown in a message box. For
 * OK, an exception leaves DialogResult unset, so the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Common;

namespace SfChartControl
{
    public partial class ChartPropertyDlg : Window
    {
        ChartControl _chart = null;

        public ChartPropertyDlg(ChartControl chart)
        {
            InitializeComponent();

            // Setting the main window as owner lets CenterOwner place the dialog over it.
            this.Owner = Application.Current.MainWindow;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            _chart = chart;
            ChartProperty prop = chart.Property;

            // A null or empty title leaves the checkbox at its XAML default and the text box
            // empty.
            if (!String.IsNullOrEmpty(prop.Title))
            {
                _checkTitle.IsChecked = true;
                _textTitle.Text = prop.Title;
            }

            _comboChartType.ItemsSource = StandardUtil.EnumToStrings<ChartType>();
            // Assumes ChartType values run 0..n-1 in the same order EnumToStrings lists them, so
            // the combo index and the enum value match. Apply relies on this too.
            _comboChartType.SelectedIndex = (int)prop.ChartType;

            _cbShowLabel.IsChecked = prop.ShowLabel;
            _cbShowTooltip.IsChecked = prop.ShowTooltip;
            // Any legend position other than Outside is shown as Inside, and Apply only writes
            // Inside or Outside back.
            _cbInside.IsChecked = (prop.LegendPosition != ChartProperty.ELegendPosition.Outside);

            // Any dock value other than Top is shown as Right, and Apply writes only these two
            // back.
            if (prop.LegendDock == ChartProperty.ELegendDock.Top)
                _radioTop.IsChecked = true;
            else
                _radioRight.IsChecked = true;

            if (prop.LabelType == ChartProperty.ELabelType.Value)
                _radioLabelValue.IsChecked = true;
            else
                _radioLabelPercent.IsChecked = true;

            _checkManualYRange.IsChecked = prop.ManualYAxis;
            // The stored range is filled in even when manual range is off, so checking the box
            // starts from the last saved values.
            _textYMin.Text = prop.MinYAxis.ToString();
            _textYMax.Text = prop.MaxYAxis.ToString();
        }
        void Apply()
        {
            ChartProperty prop = _chart.Property;

            // An unchecked title stores null, which the constructor reads as no title next time.
            prop.Title = _checkTitle.IsChecked == true ? _textTitle.Text : null;
            prop.ShowLabel = _cbShowLabel.IsChecked == true;
            prop.LabelType = (_radioLabelValue.IsChecked == true ? ChartProperty.ELabelType.Value : ChartProperty.ELabelType.Percent);
            prop.ShowTooltip = _cbShowTooltip.IsChecked == true;

            prop.LegendDock = (_radioTop.IsChecked == true ? ChartProperty.ELegendDock.Top : ChartProperty.ELegendDock.Right);
            prop.LegendPosition = (_cbInside.IsChecked == true ? ChartProperty.ELegendPosition.Inside : ChartProperty.ELegendPosition.Outside);

            prop.ManualYAxis = (_checkManualYRange.IsChecked == true);
            // With manual range off, the stored min and max keep their old values. Text such as
            // "abc" makes double.Parse throw after the earlier fields are already written to prop.
            if(prop.ManualYAxis)
            {
                prop.MinYAxis = double.Parse(_textYMin.Text);
                prop.MaxYAxis = double.Parse(_textYMax.Text);
            }

            _chart.SetChartType((ChartType)_comboChartType.SelectedIndex);
            _chart.DrawChart(null);
            // Cancel is disabled once changes have reached the chart, because closing the dialog
            // would not undo them.
            _buttonCancel.IsEnabled = false;
        }
        private void OnClosing(object sender, CancelEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Apply();
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ListBoxSector_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void buttonApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Apply();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
