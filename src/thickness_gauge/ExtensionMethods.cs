/*
 * Adds a DoubleBuffered extension for DataGridView that sets the grid's non-public DoubleBuffered
 * property through reflection, since it cannot be set from outside the control.
 */
using System;
using System.Windows.Forms;

namespace thickness_gauge
{
    public static class ExtensionMethods
    {
        public static void DoubleBuffered(this DataGridView dgv, bool setting)
        {
            Type dgvType = dgv.GetType();
            System.Reflection.PropertyInfo pi = dgvType.GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            pi.SetValue(dgv, setting, null);
        }
    }
}
