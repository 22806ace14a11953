using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GUI
{
    public static class GUIHelper
    {
        public static void CellContentClick(DataGridView dtg, CheckBox ckb)
        {
            if (dtg.CurrentCell.Value.ToString() == "False")
            {
                dtg.CurrentCell.Value = true;
            }
            else if (dtg.CurrentCell.Value.ToString() == "True")
            {
                dtg.CurrentCell.Value = false;
            }
            CheckBoxSelectAllStatus(dtg, ckb);
        }

        public static void CheckBoxSelectAllStatus(DataGridView dtg, CheckBox ckb)
        {
            int uncheckedCount = 0;
            for (int i = 0; i < dtg.Rows.Count; i++)
            {
                if (dtg.Rows[i].Cells[0].Value.ToString() == "False")
                    uncheckedCount++;
            }
            if (uncheckedCount == dtg.Rows.Count)
                ckb.CheckState = CheckState.Unchecked;
            else if (uncheckedCount == 0)
                ckb.CheckState = CheckState.Checked;
            else
                ckb.CheckState = CheckState.Indeterminate;
        }

        public static void CheckBoxSelectAll_Click(DataGridView dtg, CheckBox ckb)
        {
            for (int i = 0; i < dtg.Rows.Count; i++)
            {
                if (dtg.Rows[i].Cells[0].Value.ToString() == "False")
                {
                    for (int j = 0; j < dtg.Rows.Count; j++)
                    {
                        dtg.Rows[j].Cells[0].Value = true;
                    }
                    ckb.CheckState = CheckState.Checked;
                    return;
                }
            }
            for (int k = 0; k < dtg.Rows.Count; k++)
            {
                dtg.Rows[k].Cells[0].Value = false;
            }
            ckb.CheckState = CheckState.Unchecked;
        }

        public static string[] GetContentDataGridView(DataGridView dtg)
        {
            List<string> list = new List<string>();
            for (int i = 0; i < dtg.RowCount; i++)
            {
                if (dtg.Rows[i].Cells[0].Value.ToString() == "True")
                {
                    string row = dtg.Rows[i].Cells[1].Value.ToString();
                    for (int j = 2; j < dtg.Rows[i].Cells.Count; j++)
                    {
                        row += "|" + dtg.Rows[i].Cells[j].Value.ToString();
                    }
                    list.Add(row);
                }
            }
            return list.ToArray();
        }
        public static void CheckDateTimePickerValue(DateTimePicker dtp)
        {
            if (dtp.Value.DayOfWeek == DayOfWeek.Saturday)
            {
                dtp.Value = dtp.Value.AddDays(-1);
            }
            if (dtp.Value.DayOfWeek == DayOfWeek.Sunday)
            {
                dtp.Value = dtp.Value.AddDays(1);
            }
        }
    }
}
