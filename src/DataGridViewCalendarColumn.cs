using System.Windows.Forms;

namespace GUI
{
    /// <summary>
    /// A column whose cells hold dates.
    /// </summary>
    public class DataGridViewCalendarColumn : DataGridViewColumn
    {
        public DataGridViewCalendarColumn() : base(new DataGridViewTextBoxCell())
        {
        }
    }
}
