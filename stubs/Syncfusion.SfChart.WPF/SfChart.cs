// A plain stand-in for the commercial chart control library, which is not served here (paid
// licence). It holds only the members that the chart controls call, keeps what they set and
// draws no chart; Save renders the control as it is. A Windows build uses the real package.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Syncfusion.UI.Xaml.Charts
{
    /// <summary>
    /// SfChart in this stub is a plain Control with no template, so it shows nothing and Save
    /// captures a blank control. The real SfChart draws its axes, legend and series.
    /// </summary>
    public class SfChart : Control
    {
        public ChartAxis PrimaryAxis { get; set; }
        public ChartAxis SecondaryAxis { get; set; }
        public object Legend { get; set; }
        public object Header { get; set; }
        public List<AdornmentSeries> Series { get; } = new();

        /// <summary>
        /// Renders the control at its laid-out size and writes it with the encoder.
        /// </summary>
        public void Save(Stream stream, BitmapEncoder encoder) {
            var bitmap = new RenderTargetBitmap((int)ActualWidth, (int)ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(this);
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }
    }

    public abstract class ChartAxis
    {
        public object Header { get; set; }
        public List<ChartStripLine> StripLines { get; } = new();
    }

    public class CategoryAxis : ChartAxis
    {
        public double Interval { get; set; }
    }

    public class NumericalAxis : ChartAxis
    {
        public double? Interval { get; set; }
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
    }

    public class ChartStripLine
    {
        public double Start { get; set; }
        public double Width { get; set; }
        public bool IsPixelWidth { get; set; }
        public Brush Background { get; set; }
    }

    public enum ChartDock { Left, Right, Top }

    public enum LegendPosition { Inside, Outside }

    public class ChartLegend
    {
        public ChartDock DockPosition { get; set; }
        public LegendPosition LegendPosition { get; set; }
    }

    public enum LabelContent { YValue, Percentage }

    public class ChartAdornmentInfo
    {
        public bool ShowLabel { get; set; }
        public LabelContent SegmentLabelContent { get; set; }
        public bool ShowConnectorLine { get; set; }
    }

    public abstract class AdornmentSeries
    {
        public string XBindingPath { get; set; }
        public object Label { get; set; }
        public IEnumerable ItemsSource { get; set; }
        public bool ShowTooltip { get; set; }
        public ChartAdornmentInfo AdornmentsInfo { get; set; }
        public Brush Interior { get; set; }
    }

    public abstract class XyDataSeries : AdornmentSeries
    {
        public string YBindingPath { get; set; }
    }

    public class AreaSeries : XyDataSeries { }
    public class StackingAreaSeries : XyDataSeries { }
    public class StackingArea100Series : XyDataSeries { }
    public class ColumnSeries : XyDataSeries { }
    public class StackingColumnSeries : XyDataSeries { }
    public class StackingColumn100Series : XyDataSeries { }
    public class BarSeries : XyDataSeries { }
    public class StackingBarSeries : XyDataSeries { }
    public class StackingBar100Series : XyDataSeries { }
    public class LineSeries : XyDataSeries { }

    public class PieSeries : AdornmentSeries
    {
        public string YBindingPath { get; set; }
        public string SegmentColorPath { get; set; }
    }
}
