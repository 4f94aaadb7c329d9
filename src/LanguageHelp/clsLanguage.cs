/*
 * Replaces the designer's English texts with Chinese ones when the language is CN. The caption is
 * looked up by the form's name, and each control and tool-strip item is looked up by
 * "formName.itemName", walking nested controls recursively. Anything without a key keeps its text.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanguageHelp
{
    static class clsLanguage
    {
        /// <summary>
        /// The Chinese texts, by form name and control name. The English texts are those that the designers hold.
        /// </summary>
        private static readonly Dictionary<string, string> cnTexts = new Dictionary<string, string>
        {
            { "frmLoad", "测量数据库" },
            { "frmLoad.gbxDate", "查询条件" },
            { "frmLoad.label1", "开始日期" },
            { "frmLoad.label2", "结束日期" },
            { "frmLoad.label3", "保存路径" },
            { "frmLoad.btnAll", "全部" },
            { "frmLoad.btnFind", "查询" },
            { "frmLoad.btnExport", "导出" },
            { "frmLoad.btnBreak", "取消" },
            { "frmLoad.btnLoad", "加载" },
            { "frmLoad.btnDelete", "删除" },
            { "frmLoad.toolStripStatusLabel1", "数量：" },
        };

        public static void setFormLanguage(Form form, MyEnumLanguage language)
        {
            // For EN nothing is touched, so a form already switched to Chinese stays Chinese if
            // this is called again with EN.
            if (language != MyEnumLanguage.CN) return;
            if (cnTexts.TryGetValue(form.Name, out string text)) form.Text = text;
            setControlsLanguage(form.Name, form.Controls);
        }

        private static void setControlsLanguage(string formName, Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (cnTexts.TryGetValue(formName + "." + control.Name, out string text)) control.Text = text;
                // Tool-strip items, such as frmLoad's status label, are not in Controls, so they
                // need this loop of their own.
                if (control is ToolStrip toolStrip)
                {
                    foreach (ToolStripItem item in toolStrip.Items)
                    {
                        if (cnTexts.TryGetValue(formName + "." + item.Name, out text)) item.Text = text;
                    }
                }
                // Recursion reaches controls inside containers such as gbxDate. Keys still use the
                // form's name, never the parent's, so frmLoad.label1 matches inside the group box.
                setControlsLanguage(formName, control.Controls);
            }
        }
    }
}
