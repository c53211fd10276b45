/*
 * Static XML helpers that load a file, select nodes with a namespace-qualified XPath, then read
 * children, text and attributes. Missing files, empty results and null nodes come back as null or
 * "", so calls can be chained, e.g. GetXmlStringByNode(GetChildNodeByName(GetXmlNodeByXpath(...),
 * name)) gives "" at any missing step.
 */
using System.IO;
using System.Xml;

namespace Common
{
    /**
     * XML 操作类
     */
    public class XMLHelper
    {
        /** 字符串为null或空白 */
        public static bool ResultIsNULLOrSpace(string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        /** 按带前缀的xpath取节点列表,文件不存在或没有节点时返回null */
        public static XmlNodeList GetXmlNodeListByXpath(string xmlFile, string xpath, string prefix, string nsUri)
        {
            if (!File.Exists(xmlFile))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            // Without a resolver, external DTDs and entities are not fetched while loading.
            doc.XmlResolver = null;
            doc.Load(xmlFile);
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
            // The XPath must use this prefix for every element in the namespace, since unprefixed
            // XPath names match only elements with no namespace.
            nsMgr.AddNamespace(prefix, nsUri);
            XmlNodeList list = doc.SelectNodes(xpath, nsMgr);
            // An empty match becomes null, so callers have one case to test.
            if (list == null || list.Count == 0)
            {
                return null;
            }
            return list;
        }

        /** 按带前缀的xpath取第一个节点,没有时返回null */
        public static XmlNode GetXmlNodeByXpath(string xmlFile, string xpath, string prefix, string nsUri)
        {
            XmlNodeList list = GetXmlNodeListByXpath(xmlFile, xpath, prefix, nsUri);
            if (list == null)
            {
                return null;
            }
            return list[0];
        }

        /** 按名称取子节点 */
        public static XmlNode GetChildNodeByName(XmlNode node, string name)
        {
            if (node == null)
            {
                return null;
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                // LocalName ignores any prefix; only direct children are searched and the first
                // match wins.
                if (child.LocalName == name)
                {
                    return child;
                }
            }
            return null;
        }

        /** 节点文本,节点为null时返回"" */
        public static string GetXmlStringByNode(XmlNode node)
        {
            if (node == null)
            {
                return "";
            }
            // InnerText joins the text of all descendants.
            return node.InnerText;
        }

        /** 节点的属性值,没有时返回"" */
        public static string GetTextAttrByNameAndNode(XmlNode node, string attrName)
        {
            if (node == null || node.Attributes == null || node.Attributes[attrName] == null)
            {
                return "";
            }
            return node.Attributes[attrName].Value;
        }

        /** 按属性Id取元素(文档没有DTD) */
        public static XmlNode GetElementById(XmlDocument doc, string id)
        {
            // XmlDocument.GetElementById needs a DTD that declares ID attributes, so every element
            // with an Id attribute is scanned; the comparison is case-sensitive and the first
            // match in document order is returned.
            foreach (XmlNode node in doc.SelectNodes("//*[@Id]"))
            {
                if (node.Attributes["Id"].Value == id)
                {
                    return node;
                }
            }
            return null;
        }
    }
}
