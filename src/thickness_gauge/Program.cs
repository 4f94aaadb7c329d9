/*
 * Starts the program in Chinese only when DefaultLanguage is exactly "zh-CN", and in English
 * otherwise. It reads the config before frmLoad is created and runs that form.
 */
using System;
using System.Windows.Forms;
using LanguageHelp;

namespace thickness_gauge
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            myHelper.language = Properties.Settings.Default.DefaultLanguage == "zh-CN" ? MyEnumLanguage.CN : MyEnumLanguage.EN;
            ReadConfigHelp.ReadConfig.readConfig();
            Application.Run(new frmLoad());
        }
    }
}
