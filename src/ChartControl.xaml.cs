/*
 * Wraps a Syncfusion SfChart in a WPF user control that turns several kinds of input into chart
 * series. Each DrawChart path builds lists of CategorySeriesViewModel or NumericalSeriesViewModel
 * rows and binds them to a series that CreateSeries picks from Property.ChartType. ApplyProperty
 * should run before headers or strip lines are set on the Y axis, because it replaces the
 * secondary axis and can replace the legend. The last ChartData drawn is kept, so a change of
 * chart type can redraw it. The control can also save or copy the chart as an image, open a
 * property dialog and start a drag that carries itself, showing a left or right drop marker.
 */
using Common;
using Microsoft.Win32;
using Syncfusion.UI.Xaml.Charts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace SfChartControl
{
    /// <summary>
    /// Interaction logic for ChartControl.xaml
    /// </summary>
    public partial class ChartControl : UserControl
    {
        /// <summary>
        /// Raised by ShowPropertyDlg only when the property dialog returns true.
        /// </summary>
        public EventHandler PropertyChanged;
        /// <summary>
        /// Settings read by ApplyProperty, CreateSeries and AddSeries; DrawChart with a ChartData
        /// replaces this with that data's own ChartProperty.
        /// </summary>
        public ChartProperty Property { get; set; } = new();
        public ChartControl() {
            InitializeComponent();
        }

        public SfChart Chart => _chart;

        public ChartData ChartData => _data;

        /// <summary>
        /// Redraws only when the type really changes and a ChartData is held; series drawn by the
        /// other DrawChart overloads are not rebuilt here.
        /// </summary>
        public void SetChartType(ChartType type) {
            if (Property.ChartType == type)
                return;
            Property.ChartType = type;

            if (_data != null)
                DrawChart(_data);
        }

        /// <summary>
        /// The Y header set here is lost on the next ApplyProperty, which installs a new secondary
        /// axis.
        /// </summary>
        public void SetAxisHeader(string xaxis, string yaxis) {
            _chart.PrimaryAxis.Header = xaxis;
            _chart.SecondaryAxis.Header = yaxis;
        }

        /// <summary>
        /// Swaps a category X axis for a numerical one so X values plot by magnitude; an existing
        /// numerical axis is kept along with its header and strip lines.
        /// </summary>
        public void SetNumericalAxis() {
            if (_chart.PrimaryAxis is CategoryAxis) {
                _chart.PrimaryAxis = new NumericalAxis();
            }

            ApplyProperty();
        }

        /// <summary>
        /// Only records the range; it takes effect when ApplyProperty next builds the secondary
        /// axis, for example through a DrawChart call.
        /// </summary>
        public void SetYAxisRange(double min, double max) {
            Property.ManualYAxis = true;
            Property.MinYAxis = min;
            Property.MaxYAxis = max;
        }

        /// <summary>
        /// Axis types other than category and numerical are left unchanged.
        /// </summary>
        public void SetPrimaryAxisInterval(int interval) {
            if (_chart.PrimaryAxis is CategoryAxis c)
                c.Interval = interval;
            else if (_chart.PrimaryAxis is NumericalAxis n)
                n.Interval = interval;
        }

        /// <summary>
        /// With IsPixelWidth set, the width is measured in pixels while start is a value on the X
        /// axis; the line belongs to the current primary axis object.
        /// </summary>
        public void AddVerticalLine(double start, double width, Color color) {
            ChartStripLine line = new() {
                Start = start,
                Width = width,
                IsPixelWidth = true,
                Background = new SolidColorBrush(color)
            };
            _chart.PrimaryAxis.StripLines.Add(line);
        }

        /// <summary>
        /// The height goes into Width because a strip spans along its own axis; the line belongs to
        /// the secondary axis, which ApplyProperty replaces.
        /// </summary>
        public void AddHorizontalLine(double start, double height, Color color) {
            ChartStripLine line = new() {
                Start = start,
                Width = height,
                IsPixelWidth = true,
                Background = new SolidColorBrush(color)
            };
            _chart.SecondaryAxis.StripLines.Add(line);
        }

        /// <summary>
        /// Errors from building or showing the dialog appear in a message box instead of reaching
        /// the caller.
        /// </summary>
        public void ShowPropertyDlg() {
            try {
                if (new ChartPropertyDlg(this).ShowDialog() == true) {
                    PropertyChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception e) {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Reads null when the header holds anything other than a string.
        /// </summary>
        public string Title {
            get { return _chart.Header as string; }
            set { _chart.Header = value; }
        }

        /// <summary>
        /// Forgets the held ChartData, so a later SetChartType or a parameterless DrawChart only
        /// clears again.
        /// </summary>
        public void ClearChart() {
            _data = null;
            _chart.Series.Clear();
            _chart.Header = null;
            _chart.PrimaryAxis.Header = "";
            _chart.SecondaryAxis.Header = "";
        }

        /// <summary>
        /// Creates a legend only when none exists or its dock or position differ, so an unchanged
        /// legend object is kept; any ELegendDock other than Left or Top docks right. The secondary
        /// axis is replaced by a new NumericalAxis every time and gets a range only when
        /// ManualYAxis is set.
        /// </summary>
        void ApplyProperty() {
            ChartDock dock = Property.LegendDock == ChartProperty.ELegendDock.Left ? ChartDock.Left : Property.LegendDock == ChartProperty.ELegendDock.Top ? ChartDock.Top : ChartDock.Right;
            LegendPosition position = Property.LegendPosition == ChartProperty.ELegendPosition.Outside ? LegendPosition.Outside : LegendPosition.Inside;


            var legend = _chart.Legend as ChartLegend;
            bool createNew = false;
            if (legend != null) {
                createNew = legend.DockPosition != dock || legend.LegendPosition != position;
            }
            if (legend == null || createNew) {
                _chart.Legend = new ChartLegend {
                    DockPosition = dock,
                    LegendPosition = position
                };
            }

            NumericalAxis secondAxis = new();
            if (Property.ManualYAxis) {
                secondAxis.Maximum = Property.MaxYAxis;
                secondAxis.Minimum = Property.MinYAxis;
            }
            _chart.SecondaryAxis = secondAxis;
        }
        /// <summary>
        /// Last ChartData drawn; null before any data is drawn and after ClearChart.
        /// </summary>
        ChartData _data;

        /// <summary>
        /// draw chart
        /// </summary>
        /// <param name="data"></param>
        public void DrawChart(ChartData data = null) {
            // Passing null redraws the held data; with nothing held, the chart is cleared.
            if (data != null) {
                _data = data;
                // Taking the data's ChartProperty means the data's settings override anything set
                // on this control beforehand.
                Property = data.ChartProperty;
            }

            if (_data == null) {
                ClearChart();
                return;
            }

            ApplyProperty();
            _chart.Header = _data.Title;
            _chart.PrimaryAxis.Header = _data.XAxisHeader;
            _chart.SecondaryAxis.Header = _data.YAxisHeader;
            _chart.Series.Clear();

            // Series i reads value j against CategoryLabels[j], so a series with more values than
            // labels makes the indexing throw.
            for (int i = 0; i < _data.SeriesList.Count; i++) {
                DataSeries ds = _data.SeriesList[i];
                // use CategorySeriesViewModel for each value
                List<CategorySeriesViewModel> list = new();
                for (int j = 0; j < ds.Values.Count; j++) {
                    CategorySeriesViewModel val = new() {
                        CategoryName = _data.CategoryLabels[j],
                        Value = ds.Values[j]
                    };
                    // color bars for pie piece
                    if (Property.ChartType == ChartType.Pie && _data.Colors.Count > j && !String.IsNullOrEmpty(_data.Colors[j])) {
                        // Colors is used two ways: per slice, indexed by value j, for pie charts,
                        // and per series, indexed by i, below; ColorConverter accepts names or
                        // strings like "#FF0000" and throws on text it cannot parse.
                        var c = (Color)ColorConverter.ConvertFromString(_data.Colors[j]);
                        val.SegmentColor = new SolidColorBrush(c);
                    }
                    list.Add(val);
                }

                // Series past the end of Colors get no explicit colour.
                string color = _data.Colors.Count > i ? _data.Colors[i] : null;
                AddSeries(list, ds.Name, color);
            }
        }

        /// <summary>
        /// Draws one series per row over periods start..end inclusive, each named by its Column0;
        /// the Y header comes from the first row's Unit and is set after ApplyProperty replaces the
        /// axis, and an empty list throws at rows[0].
        /// </summary>
        public void DrawChart(List<PeriodDataRow> rows, (int start, int end) range) {
            ApplyProperty();
            _chart.Series.Clear();
            _chart.SecondaryAxis.Header = rows[0].Unit;

            foreach (var row in rows) {
                DrawChart(row, row.Column0, range.start, range.end, true);
            }
        }

        /// <summary>
        /// Replaces all series with a single unnamed one; a null row leaves the chart empty.
        /// </summary>
        public void DrawChart(PeriodDataRow row, (int start, int end) range) {
            ApplyProperty();
            DrawChart(row, "", range.start, range.end, false);
        }

        /// <summary>
        /// Same as the period list overload, but each row is read directly by year index.
        /// </summary>
        public void DrawChart(List<YearDataRow> rows, (int start, int end) range) {
            ApplyProperty();
            _chart.Series.Clear();
            _chart.SecondaryAxis.Header = rows[0].Unit;

            foreach (var row in rows) {
                DrawChart(row, row.Column0, range.start, range.end, true);
            }
        }

        /// <summary>
        /// Labels come from StaticModeltime.PeriodToYear, so the X axis shows years while each
        /// value is read for period j.
        /// </summary>
        void DrawChart(PeriodDataRow row, string legend, int start, int end, bool append) {
            // use CategorySeriesViewModel for each value
            if (!append)
                _chart.Series.Clear();
            // Clearing comes before the null check, so a null row that is not appended still
            // empties the chart.
            if (row == null)
                return;
            List<CategorySeriesViewModel> list = new();
            for (int j = start; j <= end; j++) {
                int year = StaticModeltime.PeriodToYear(j);
                CategorySeriesViewModel val = new() {
                    CategoryName = year.ToString(),
                    Value = row.GetDataAsDouble(j)
                };
                list.Add(val);
            }

            AddSeries(list, legend);
        }

        /// <summary>
        /// start and end index the row's Vector directly and also serve as labels; for example,
        /// start 3 and end 5 give the categories "3", "4" and "5".
        /// </summary>
        void DrawChart(YearDataRow row, string legend, int start, int end, bool append) {
            // use CategorySeriesViewModel for each value
            if (!append)
                _chart.Series.Clear();
            if (row == null)
                return;
            List<CategorySeriesViewModel> list = new();

            for (var j = start; j <= end; j++) {
                CategorySeriesViewModel val = new() {
                    CategoryName = j.ToString(),
                    Value = row.Vector[j]
                };
                list.Add(val);
            }

            AddSeries(list, legend);
        }


        /// <summary>
        /// draw chart
        /// </summary>
        /// <param name="seriesName"></param>
        /// <param name="list"></param>
        /// <param name="append"></param>
        public void DrawChart(string seriesName, List<CategorySeriesViewModel> list, bool append = false) {
            // Appending skips both ApplyProperty and clearing, so the new series joins the
            // existing ones under the current axes.
            if (!append) {
                ApplyProperty();
                _chart.Series.Clear();
            }

            AddSeries(list, seriesName);
        }

        /// <summary>
        /// Unlike the category path, this never calls ApplyProperty and applies no tooltip or label
        /// settings.
        /// </summary>
        public void DrawChart(string seriesName, List<NumericalSeriesViewModel> list, string color = null, bool append = false) {
            if (!append) {
                _chart.Series.Clear();
            }

            // A pie chart type gives a PieSeries, which is not an XyDataSeries but binds Y alike.
            var series = CreateSeries();
            series.XBindingPath = "XValue";
            if (series is XyDataSeries xySeries)
                xySeries.YBindingPath = "YValue";
            else if (series is PieSeries pieSeries)
                pieSeries.YBindingPath = "YValue";
            series.Label = seriesName;
            series.ItemsSource = list;

            if (!String.IsNullOrEmpty(color)) {
                Color c = (Color)ColorConverter.ConvertFromString(color);
                // Alpha is halved with truncation, so 255 becomes 127 because 127.5 is cast to
                // byte.
                Color c2 = Color.FromArgb((byte)(c.A * 0.5), c.R, c.G, c.B); // semitransparent
                series.Interior = new SolidColorBrush(c2);
            }
            _chart.Series.Add(series);
        }

        /// <summary>
        /// Binds category rows by property name: X to CategoryName and Y to Value, and for pie
        /// charts the slice brush to SegmentColor.
        /// </summary>
        void AddSeries(List<CategorySeriesViewModel> list, string seriesName, string color = null) {
            var series = CreateSeries();
            series.XBindingPath = "CategoryName";
            series.Label = seriesName;
            series.ItemsSource = list;
            series.ShowTooltip = Property.ShowTooltip;

            if (Property.ShowLabel) {
                // Labels show the Y value only for ELabelType.Value; every other type shows a
                // percentage.
                series.AdornmentsInfo = new ChartAdornmentInfo {
                    ShowLabel = true,
                    SegmentLabelContent = Property.LabelType == ChartProperty.ELabelType.Value ? LabelContent.YValue : LabelContent.Percentage
                };
            }

            if (series is XyDataSeries xySeries) {
                xySeries.YBindingPath = "Value";
                // On xy series the colour paints the whole series; pie series take their colours
                // per slice from SegmentColor instead.
                if (!String.IsNullOrEmpty(color)) {
                    Color c = (Color)ColorConverter.ConvertFromString(color);
                    series.Interior = new SolidColorBrush(c);
                }
            }
            else if (series is PieSeries pieSeries) {
                pieSeries.SegmentColorPath = "SegmentColor";
                pieSeries.YBindingPath = "Value";

                if (Property.ShowLabel) {
                    // The same ShowLabel condition guarantees that AdornmentsInfo was assigned
                    // above, so it is not null here.
                    series.AdornmentsInfo.ShowConnectorLine = true;
                }
            }
            _chart.Series.Add(series);
        }

        /// <summary>
        /// Returns a new series for each listed ChartType; any value without a case gives null.
        /// </summary>
        AdornmentSeries CreateSeries() {
            switch (Property.ChartType) {
                case ChartType.Area:
                    return new AreaSeries();
                case ChartType.StackingArea:
                    return new StackingAreaSeries();
                case ChartType.StackingArea100:
                    return new StackingArea100Series();
                case ChartType.Column:
                    return new ColumnSeries();
                case ChartType.StackingColumn:
                    return new StackingColumnSeries();
                case ChartType.StackingColumn100:
                    return new StackingColumn100Series();
                case ChartType.Bar:
                    return new BarSeries();
                case ChartType.StackingBar:
                    return new StackingBarSeries();
                case ChartType.StackingBar100:
                    return new StackingBar100Series();
                case ChartType.Line:
                    return new LineSeries();
                case ChartType.Pie:
                    return new PieSeries();
            }
            return null;
        }

        /// <summary>
        /// Chart drop side highlight
        /// </summary>
        /// <param name="pos"></param>
        /// <returns>0:left 1:right</returns>
        public int HiliteDropSide(Point pos) {
            // Splits at half the control's width, so a point exactly at the middle counts as
            // right; one marker is shown and the other hidden.
            if (pos.X < ActualWidth / 2) {
                _leftLine.Visibility = Visibility.Visible;
                _rightLine.Visibility = Visibility.Collapsed;
                return 0;
            }
            else {
                _leftLine.Visibility = Visibility.Collapsed;
                _rightLine.Visibility = Visibility.Visible;
                return 1;
            }
        }

        /// <summary>
        /// Called on drag leave so no marker stays after the pointer exits.
        /// </summary>
        public void ClearDropSide() {
            _leftLine.Visibility = _rightLine.Visibility = Visibility.Collapsed;
        }

        private void MenuSave_Click(object sender, RoutedEventArgs e) {
            SaveFileDialog dlg = new() {
                Filter = "Bitmap(*.bmp)|*.bmp|JPEG(*.jpg,*.jpeg)|*.jpg;*.jpeg|Gif (*.gif)|*.gif|PNG(*.png)|*.png|TIFF(*.tif,*.tiff)|*.tif|All files (*.*)|*.*"
            };
            // The using declaration disposes the stream when the if block ends, after Save has
            // written to it.
            if (dlg.ShowDialog() == true) {
                using Stream stream = dlg.OpenFile();
                // The image is encoded in the format its extension names; PNG for any other.
                BitmapEncoder encoder = System.IO.Path.GetExtension(dlg.FileName).ToLowerInvariant() switch {
                    ".bmp" => new BmpBitmapEncoder(),
                    ".jpg" or ".jpeg" => new JpegBitmapEncoder(),
                    ".gif" => new GifBitmapEncoder(),
                    ".tif" or ".tiff" => new TiffBitmapEncoder(),
                    _ => new PngBitmapEncoder()
                };
                _chart.Save(stream, encoder);
            }
        }

        private void MenuCopy_Click(object sender, RoutedEventArgs e) {
            // Renders at 96 DPI, so one pixel equals one device-independent unit; the chart's size
            // is truncated to whole pixels.
            var b = new RenderTargetBitmap((int)_chart.ActualWidth, (int)_chart.ActualHeight, 96, 96, PixelFormats.Default);
            b.Render(_chart);
            Clipboard.SetImage(b);
        }

        /// <summary>
        /// ShowPropertyDlg catches its own exceptions, so this catch only covers errors raised
        /// outside it.
        /// </summary>
        private void MenuProperty_Click(object sender, RoutedEventArgs e) {
            try {
                ShowPropertyDlg();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// A mouse move with the left button down starts a drag carrying the text "chart" and this
        /// control under the "Object" key; DoDragDrop blocks until the drag ends.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);

            if (e.LeftButton == MouseButtonState.Pressed) {
                DataObject obj = new();
                obj.SetData(DataFormats.StringFormat, "chart");
                obj.SetData("Object", this);
                DragDrop.DoDragDrop(this, obj, DragDropEffects.Move);
            }
        }
        /// <summary>
        /// Hides both drop markers and marks the event handled so it stops bubbling here.
        /// </summary>
        protected override void OnDragLeave(DragEventArgs e) {
            base.OnDragLeave(e);
            ClearDropSide();
            e.Handled = true;
        }
        /// <summary>
        /// Overridden without calling base, so the base class's feedback handling does not run for
        /// this control.
        /// </summary>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e) {
        }
    }
}
