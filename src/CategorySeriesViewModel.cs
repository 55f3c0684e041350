/*
 * Rows bound by property name to chart series: category rows carry a label, a value and an
 * optional slice brush; numerical rows carry an x,y pair.
 */
using System.Windows.Media;

namespace SfChartControl
{
    public struct CategorySeriesViewModel
    {
        public string CategoryName { get; set; }
        public double Value { get; set; }
        public SolidColorBrush SegmentColor { get; set; }
    }

    public struct NumericalSeriesViewModel
    {
        public override string ToString() {
            return $"{XValue},{YValue}";
        }
        public double XValue { get; set; }

        public double YValue { get; set; }
    }
}
