namespace Talbero.CodeMaker.GUI.Properties
{
    /// <summary>
    /// 强类型资源类，用于查找图片资源
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager m_resourceManager;

        /// <summary>
        /// 此类使用的缓存 ResourceManager 实例
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (m_resourceManager == null)
                {
                    m_resourceManager = new global::System.Resources.ResourceManager("Talbero.CodeMaker.GUI.Properties.Resources", typeof(Resources).Assembly);
                }
                return m_resourceManager;
            }
        }

        internal static global::System.Drawing.Bitmap test
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("test");
            }
        }

        internal static global::System.Drawing.Bitmap save
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("save");
            }
        }

        internal static global::System.Drawing.Bitmap close1
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("close1");
            }
        }

        internal static global::System.Drawing.Bitmap CodeMaker3
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("CodeMaker3");
            }
        }
    }
}
