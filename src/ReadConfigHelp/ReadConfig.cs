/*
 * Reads and writes `add` key/value entries under `appSettings` in the XML config file that sits
 * beside the running executable. `readConfig` uses the getter to fill the static database
 * connection fields on `DBAcess.DbHelperACE` and the Excel template name on
 * `thickness_gauge.myHelper`. Every call to `SetAppConfig` or `GetAppConfig` loads the file from
 * disk again, so no state is kept between calls.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace ReadConfigHelp
{
    class ReadConfig
    {
        /// <summary>  
        /// 添加一个AppSettings的Key和Value  
        /// </summary>  
        /// <param name="appKey"></param>  
        /// <param name="appValue"></param>  
        public static void SetAppConfig(string appKey, string appValue)
        {
            XmlDocument doc = new XmlDocument() ;
            // The path is the executable's full path with ".config" appended, and the file must
            // exist or `Load` throws.
            doc.Load(Application.ExecutablePath + ".config");

            XmlNode xNode;
            XmlElement xElem1;
            XmlElement xElem2;
            // If the file has no `appSettings` element, `xNode` is null and the next call throws
            // `NullReferenceException`.
            xNode = doc.SelectSingleNode("//appSettings");

            // The leading "//" searches the whole document, not only under `appSettings`, so the
            // first matching `add` anywhere wins; the key is placed inside single quotes in the
            // XPath.
            xElem1 = (XmlElement)xNode.SelectSingleNode("//add[@key='" + appKey + "']");
            // An existing key only has its value attribute replaced; a new key is appended as the
            // last child of `appSettings`.
            if (xElem1 != null) xElem1.SetAttribute("value", appValue);
            else
            {
                xElem2 = doc.CreateElement("add");
                xElem2.SetAttribute("key", appKey);
                xElem2.SetAttribute("value", appValue);
                xNode.AppendChild(xElem2);
            }
            doc.Save(Application.ExecutablePath + ".config");
        }
        /// <summary>  
        /// 读取AppSettings中Key对应的Value  
        /// </summary>  
        /// <param name="appKey"></param>  
        /// <returns></returns>  
        public static string GetAppConfig(string appKey)
        {
            XmlDocument doc = new XmlDocument(); 
            doc.Load(Application.ExecutablePath + ".config");

            XmlNode xNode;            
            XmlElement xElem1;
           
            xNode = doc.SelectSingleNode("//appSettings");

            xElem1 = (XmlElement)xNode.SelectSingleNode("//add[@key='" + appKey + "']");
            if (xElem1 != null)
            {
                // A matching element with no value attribute makes the indexer return null, so
                // `.Value` throws.
                return xElem1.Attributes["value"].Value;
            }
            // A missing key yields an empty string, so `readConfig` stores empty fields without
            // raising an error.
            return string.Empty;
        }

        /// <summary>
        /// 读取配置名数值
        /// </summary>
        public static void readConfig()
        {
            string message;
            try
            {
                DBAcess.DbHelperACE.strProvider = GetAppConfig(@"Provider");
                DBAcess.DbHelperACE.strDataSource = GetAppConfig(@"DataSource");
                DBAcess.DbHelperACE.strUserName = GetAppConfig(@"aceUserName");
                DBAcess.DbHelperACE.strPassword = GetAppConfig(@"acePassword");
                DBAcess.DbHelperACE.connectionString = "Provider=" + DBAcess.DbHelperACE.strProvider + ";Data Source=" + DBAcess.DbHelperACE.strDataSource + ";User Id=" + DBAcess.DbHelperACE.strUserName + ";Password=" + DBAcess.DbHelperACE.strPassword;

                thickness_gauge.myHelper.ExcelModelFileName = GetAppConfig(@"ExcelModelFileName");

            }
            catch (Exception)
            {
                // Fields assigned before the failing call keep their new values; the message is
                // only shown, and nothing is rethrown.
                if (thickness_gauge.myHelper.language == LanguageHelp.MyEnumLanguage.CN)
                { message = "配置文件出现错误，请正确设置配置文件!"; }
                else
                {
                    message = "There is an error in the configuration file, please set the configuration file correctly!";
                }
                MessageBox.Show(message);
            }
          
        }
    }
}
