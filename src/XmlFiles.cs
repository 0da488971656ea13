/*
 * Wraps an XmlDocument loaded from a path or URI given at construction, and adds XPath helpers.
 * FindNode returns the first matching node or null, GetNodeValue returns its text or an empty
 * string, and GetNodeList returns that node's children.
 */
using System.Xml;

namespace Pelleren.Business
{
    public class XmlFiles : XmlDocument
    {
        private string _xmlFileName;

        public string XmlFileName
        {
            get { return _xmlFileName; }
            // Setting this afterwards only changes the stored name; it does not reload the
            // document.
            set { _xmlFileName = value; }
        }

        /// <summary>
        /// Loads the file in the constructor, so a missing file or malformed XML throws here and no
        /// object is produced.
        /// </summary>
        public XmlFiles(string xmlFile)
        {
            XmlFileName = xmlFile;
            this.Load(xmlFile);
        }

        /// <summary>
        /// 查找节点
        /// </summary>
        /// <param name="xPath">xml路径</param>
        /// <returns></returns>
        public XmlNode FindNode(string xPath)
        {
            XmlNode node = this.SelectSingleNode(xPath);
            return node;
        }


        /// <summary>
        /// 查找节点
        /// </summary>
        /// <param name="xPath">xml路径</param>
        /// <returns></returns>
        public string GetNodeValue(string xPath)
        {
            // InnerText joins the text of all descendants. For example, a node holding
            // <a>x</a><b>y</b> yields "xy".
            XmlNode node = this.SelectSingleNode(xPath);
            if (node != null)
                return node.InnerText;
            else
                return "";
        }

        public XmlNodeList GetNodeList(string xPath)
        {
            // A path that matches nothing gives null, as FindNode does.
            XmlNode parent = this.SelectSingleNode(xPath);
            if (parent == null)
                return null;
            // ChildNodes includes every child node type, such as text and comment nodes, not only
            // elements.
            XmlNodeList node = parent.ChildNodes;
            return node;
        }
    }
}
