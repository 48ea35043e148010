/*
 * Stores one connection string per database type in DBConfig.xml in the program's base directory,
 * as the text of child elements of the root tagged with a type attribute. Each call loads the file
 * afresh and SetConnString saves at once, so calls share no state, and both calls need the file
 * and its root element to exist already.
 */
using System;
using System.IO;
using System.Xml;

namespace Talbero.CodeMaker.GUI.Utils
{
    /// <summary>
    /// 读写程序目录下的数据库配置文件 DBConfig.xml，每种数据库类型一个连接字符串
    /// </summary>
    public class XmlMgt
    {
        /// <summary>
        /// 配置文件路径
        /// </summary>
        private string configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBConfig.xml");

        /// <summary>
        /// 得到数据库类型的连接字符串
        /// </summary>
        /// <param name="databaseType">数据库类型</param>
        /// <returns>连接字符串，没有配置时为null</returns>
        public string GetConnString(string databaseType)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(this.configPath);
            XmlElement database = this.FindDatabase(doc, databaseType);
            // An element that exists but is empty gives an empty string; null means no element of
            // that type was found.
            return database == null ? null : database.InnerText;
        }

        /// <summary>
        /// 保存数据库类型的连接字符串
        /// </summary>
        /// <param name="databaseType">数据库类型</param>
        /// <param name="connString">连接字符串</param>
        public void SetConnString(string databaseType, string connString)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(this.configPath);
            XmlElement database = this.FindDatabase(doc, databaseType);
            if (database == null)
            {
                database = doc.CreateElement("database");
                database.SetAttribute("type", databaseType);
                doc.DocumentElement.AppendChild(database);
            }
            database.InnerText = connString;
            doc.Save(this.configPath);
        }

        /// <summary>
        /// 查找数据库类型的配置节点
        /// </summary>
        private XmlElement FindDatabase(XmlDocument doc, string databaseType)
        {
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement database = node as XmlElement;
                // Only the root's direct children are searched, the type is compared exactly and
                // case-sensitively, and the first match wins, so a later duplicate of that type is
                // never read or written.
                if (database != null && database.GetAttribute("type") == databaseType)
                {
                    return database;
                }
            }
            return null;
        }
    }
}
