/*
 * Hosts a chart control and switches it to the pie type right after the XAML components are
 * created.
 */
using System.Windows;
using System.Windows.Controls;
using Common;

namespace SfChartControl
{
    public partial class PieChart : UserControl
    {
        public PieChart()
        {
            InitializeComponent();
            _chart.SetChartType(ChartType.Pie);
        }


        private void ComboItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
