/*
 * Drives the static GUIHelper methods against a grid with a check-box column and two stock rows
 * and a three-state select-all box, all on a shown form that xUnit builds fresh for each test and
 * Dispose closes. The tests expect a click on a row's check cell to flip it and set the box to
 * Checked, Indeterminate or Unchecked by how many rows are checked, the select-all click to set
 * every row, checked rows to come back as ID and name joined by a bar, and weekend dates to move
 * to a trading day.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace GUI.Tests
{
    public class GUIHelperTests : IDisposable
    {
        private readonly Form _form = new Form();
        /// <summary>
        /// Turning off AllowUserToAddRows keeps the new-row placeholder out, so the grid holds only
        /// the two rows added in the constructor.
        /// </summary>
        private readonly DataGridView _grid = new DataGridView { AllowUserToAddRows = false };
        private readonly CheckBox _selectAll = new CheckBox { ThreeState = true };

        public GUIHelperTests()
        {
            _grid.Columns.Add(new DataGridViewCheckBoxColumn());
            _grid.Columns.Add("StockID", "StockID");
            _grid.Columns.Add("Name", "Name");
            _grid.Rows.Add(false, "AAA", "Stock A");
            _grid.Rows.Add(false, "BBB", "Stock B");
            _form.Controls.Add(_grid);
            _form.Controls.Add(_selectAll);
            // Show creates the window handles of the form and its controls before any test sets
            // CurrentCell.
            _form.Show();
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        private void ClickCheck(int row)
        {
            // A click is imitated by making the row's check cell current and then calling the
            // handler, which is given only the grid and the select-all box.
            _grid.CurrentCell = _grid.Rows[row].Cells[0];
            GUIHelper.CellContentClick(_grid, _selectAll);
        }

        [Fact]
        public void CheckClicksKeepTheSelectAllBoxInStep()
        {
            ClickCheck(0);
            Assert.Equal(true, _grid.Rows[0].Cells[0].Value);
            Assert.Equal(CheckState.Indeterminate, _selectAll.CheckState);
            ClickCheck(1);
            Assert.Equal(CheckState.Checked, _selectAll.CheckState);
            ClickCheck(0);
            ClickCheck(1);
            Assert.Equal(false, _grid.Rows[1].Cells[0].Value);
            Assert.Equal(CheckState.Unchecked, _selectAll.CheckState);

            // With row 1 checked alone the box is Indeterminate, so the select-all click below
            // shows that a partly checked grid becomes fully checked.
            ClickCheck(1);
            GUIHelper.CheckBoxSelectAll_Click(_grid, _selectAll);
            Assert.Equal(true, _grid.Rows[0].Cells[0].Value);
            Assert.Equal(CheckState.Checked, _selectAll.CheckState);
            // A second select-all click, from Checked, clears every row.
            GUIHelper.CheckBoxSelectAll_Click(_grid, _selectAll);
            Assert.Equal(false, _grid.Rows[1].Cells[0].Value);
            Assert.Equal(CheckState.Unchecked, _selectAll.CheckState);
        }

        [Fact]
        public void ContentJoinsTheCheckedRows()
        {
            ClickCheck(1);
            // Only row 1 is checked, so only its ID and name come back, joined by a bar.
            Assert.Equal(new[] { "BBB|Stock B" }, GUIHelper.GetContentDataGridView(_grid));
        }

        [Theory]
        [InlineData(13, 12)] // Saturday to the Friday before
        [InlineData(14, 15)] // Sunday to the Monday after
        [InlineData(17, 17)] // a weekday stays
        public void WeekendDatesMoveToATradingDay(int day, int expected)
        {
            DateTimePicker picker = new DateTimePicker { Value = new DateTime(2025, 12, day) };
            GUIHelper.CheckDateTimePickerValue(picker);
            Assert.Equal(new DateTime(2025, 12, expected), picker.Value);
        }
    }
}
