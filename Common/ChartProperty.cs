/*
 * Chart display settings: the chart type, title, data labels, tooltip, legend placement and a Y
 * axis range. Clone gives a member-by-member copy, and since every member is a value or a string,
 * the copy shares no mutable state with the original.
 */
namespace Common
{
    /// <summary>
    /// The chart types of ChartControl.CreateSeries; ChartPropertyDlg uses the value as the combo index.
    /// </summary>
    public enum ChartType
    {
        Area,
        StackingArea,
        StackingArea100,
        Column,
        StackingColumn,
        StackingColumn100,
        Bar,
        StackingBar,
        StackingBar100,
        Line,
        /// <summary>
        /// Pie is last, so its value is 10 and the enum has 11 members, as the EnumToStrings test
        /// checks.
        /// </summary>
        Pie
    }

    public class ChartProperty
    {
        public enum ELabelType { Value, Percent }
        public enum ELegendDock { Right, Left, Top }
        public enum ELegendPosition { Auto, Inside, Outside }

        public ChartType ChartType { get; set; }
        public string Title { get; set; }
        public bool ShowLabel { get; set; }
        public ELabelType LabelType { get; set; }
        public bool ShowTooltip { get; set; }
        public ELegendDock LegendDock { get; set; }
        public ELegendPosition LegendPosition { get; set; }
        public bool ManualYAxis { get; set; }
        public double MinYAxis { get; set; }
        public double MaxYAxis { get; set; }

        public ChartProperty Clone() {
            return (ChartProperty)MemberwiseClone();
        }
    }
}
