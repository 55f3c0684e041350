using System.Windows.Controls;
using System.Windows.Data;

namespace CommonControl
{
    public static class DataGridExtension
    {
        /// <summary>
        /// Adds a text column per header, bound by index into each row: path + "[i]".
        /// </summary>
        public static void AddGenericColumns(this DataGrid grid, double width, string path, string[] headers) {
            for (int i = 0; i < headers.Length; i++) {
                grid.Columns.Add(new DataGridTextColumn {
                    Header = headers[i],
                    Width = width,
                    Binding = new Binding($"{path}[{i}]")
                });
            }
        }
    }
}
