/*
 * Keeps a flat list of records in an XML file whose root element is List and whose children are
 * item elements, each with an attribute and optional text. If no file exists at the path,
 * construction creates one holding only the declaration and an empty root. Every read or write
 * then loads the whole file from disk into a fresh XmlDocument. Writes save the document back, so
 * nothing is cached between calls and the next call sees any outside edit. Failures are not thrown
 * to the caller: they go to xmlToolKitErrorEvent, and reads return whatever list was gathered
 * before the failure.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;

using System.Xml;
using System.IO;


namespace ValnoLor
{
    public class XMLToolKit2
    {

        /// <summary>
        /// Receives either the exception that was caught or, when the root List element is missing,
        /// a new empty Exception, together with a message. For caught exceptions, the message
        /// begins with the exception's full ToString text.
        /// </summary>
        public delegate void XMLToolKitErrorHandler(Exception ex, string errorMsg);
        public delegate void XMLToolKitCreateSuccessHandler(bool success, string xmlPath);

        /// <summary>
        /// Raised for each handled failure; with no subscriber, the failure passes without any
        /// trace.
        /// </summary>
        public event XMLToolKitErrorHandler xmlToolKitErrorEvent;

        /// <summary>
        /// Never raised within this class.
        /// </summary>
        public event XMLToolKitCreateSuccessHandler xmlToolKitSuccessEvent;


        /// <summary>
        /// Set by CreateXMLToolKit2, and each call replaces it with the newest object.
        /// </summary>
        private static XMLToolKit2 instance;
        
        //xml file path
        private string _xmlFilePath;

        public string XmlFilePath
        {
            get
            {
                return _xmlFilePath;
            }

            set { _xmlFilePath = value; }
        }

        /// <summary>
        /// Used by CreateXMLToolKit2, which sets the path afterward and then runs init.
        /// </summary>
        private XMLToolKit2() { }

        /// <summary>
        /// Creates the file at once if it is absent. A null or empty path is ignored here without
        /// raising an event, and every later operation then does nothing or returns an empty list.
        /// </summary>
        public XMLToolKit2(string filePath)
        {
            _xmlFilePath = filePath;
            createXMLFile(_xmlFilePath);
        }


        /// <summary>
        /// Unlike the public constructor, reports a null or empty path through the error event
        /// before giving up.
        /// </summary>
        private  void init()
        {
            if (string.IsNullOrEmpty(_xmlFilePath))
            {
                if (xmlToolKitErrorEvent != null)
                    xmlToolKitErrorEvent(new ArgumentNullException("xml file path is null or empty value"),
                        "xml file path is null or empty value");
                return;
            }
            else
            {
                createXMLFile(_xmlFilePath);
                return;
            }
        }

        /// <summary>
        /// Writes only when the path is non-empty and no file exists there, so an existing file is
        /// never overwritten, even one lacking a List root. That case shows up later as the
        /// root-node error in each operation.
        /// </summary>
        private void createXMLFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return;
            if (File.Exists(filePath)) return;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl;
                // The resulting file is the utf-8 declaration followed by an empty List element.
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);

                XmlElement root = xmlDoc.CreateElement("List");
                xmlDoc.AppendChild(root);

                xmlDoc.Save(filePath);
            }
            catch (Exception ex)
            {
                if (xmlToolKitErrorEvent != null)
                    xmlToolKitErrorEvent(ex, ex.ToString() + " 创建xml文件时出错");
                return;
            }
        }

        /// <summary>
        /// Returns only the last segment of the path, e.g. "data/menu.xml" gives "menu.xml".
        /// </summary>
        public string XMLFileName()
        {
            return Path.GetFileName(_xmlFilePath);
        }
        /// <summary>
        /// add an item with an attribute and inner text
        /// </summary>
        /// <param name="attributeName">item attribute name</param>
        /// <param name="attributeValue">item attribute value</param>
        /// <param name="innerText">item inner text</param>
        public void PutAttributeValueAndInnerText(string attributeName ,string attributeValue ,string innerText =  "")
        {
            // Writes need the file to exist already; a missing file is skipped silently with no
            // error event.
            if (string.IsNullOrEmpty(_xmlFilePath)) return;
            if (!File.Exists(_xmlFilePath)) return;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(_xmlFilePath);

                // The XPath "List", evaluated from the document, matches only a document element
                // named List.
                XmlNode rootNode = xmlDoc.SelectSingleNode("List");
                if (rootNode == null)
                {
                    if (xmlToolKitErrorEvent != null)
                    {
                        xmlToolKitErrorEvent(new Exception(), "读取XML文件的根节点出错");
                    }
                    return;
                }

                XmlNodeList xmlNodeList = rootNode.SelectNodes("item");

                // Always appends a new item, so putting the same attribute and value twice yields
                // two items; nothing is replaced.
                XmlElement xmlItem = xmlDoc.CreateElement("item");
                // An attribute name that is not a valid XML name throws here, and the catch below
                // reports it.
                xmlItem.SetAttribute(attributeName, attributeValue);

                xmlItem.InnerText = innerText;

                rootNode.AppendChild(xmlItem);

                // The whole document is written back, so any change made to the file since Load is
                // lost.
                xmlDoc.Save(_xmlFilePath);
                return;
            }
            catch (Exception ex)
            {
                if (xmlToolKitErrorEvent != null)
                {
                    xmlToolKitErrorEvent(ex, ex.ToString());
                }
                return;
            }
        }

        /// <summary>
        /// Returns each matching item's value for the attribute, in document order. Example: items
        /// &lt;item name="a"&gt;x&lt;/item&gt;, &lt;item id="b"/&gt; and &lt;item
        /// name=""&gt;y&lt;/item&gt; queried with "name" give ["a", ""].
        /// </summary>
        public List<string> GetAttributeValue(string attributeName)
        {
            List<string> list = new List<string>();

            if (string.IsNullOrEmpty(_xmlFilePath)) return list;
            if (!File.Exists(_xmlFilePath)) return list;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(_xmlFilePath);

                XmlNode rootNode = xmlDoc.SelectSingleNode("List");
                if (rootNode == null)
                {
                    if (xmlToolKitErrorEvent != null)
                    {
                        xmlToolKitErrorEvent(new Exception(), "读取XML文件的根节点出错");
                    }
                    return list;
                }
                XmlNodeList xmlNodeList = rootNode.SelectNodes("item");
                foreach (XmlElement xmlItem in xmlNodeList)
                {
                    // 以防属性值中没有查询的属性名，不进行操作
                    if (null != xmlItem.Attributes[attributeName])
                    {
                        // The presence check above matters because GetAttribute also yields an
                        // empty string for a missing attribute; without it, every item would add
                        // "".
                        list.Add(xmlItem.GetAttribute(attributeName));
                    }
                }
            }
            catch (Exception ex)
            {
                if (xmlToolKitErrorEvent != null)
                {
                    xmlToolKitErrorEvent(ex, ex.ToString());
                }
            }

            // After an exception, the items gathered up to that point are still returned.
            return list;
        }




        /// <summary>
        /// Stores an item whose attribute has an empty value. GetInnerText still finds it, because
        /// it tests whether the attribute is present, not what its value is.
        /// </summary>
        public void PutInnerText(string attributeName, string innerTextValue)
        {
            PutAttributeValueAndInnerText(attributeName, "", innerTextValue);
        }

        public List<string> GetInnerText(string attributeName)
        {
            List<string> list = new List<string>();

            if (string.IsNullOrEmpty(_xmlFilePath)) return list;
            if (!File.Exists(_xmlFilePath)) return list;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(_xmlFilePath);

                XmlNode rootNode = xmlDoc.SelectSingleNode("List");
                if (rootNode == null)
                {
                    if (xmlToolKitErrorEvent != null)
                    {
                        xmlToolKitErrorEvent(new Exception(), "读取XML文件的根节点出错");
                    }
                    return list;
                }
                XmlNodeList xmlNodeList = rootNode.SelectNodes("item");
                foreach (XmlElement xmlItem in xmlNodeList)
                {
                    // 以防属性值中没有查询的属性名，不进行操作
                    if (null != xmlItem.Attributes[attributeName])
                    {
                        // InnerText joins the text of all descendants, so nested markup inside an
                        // item comes back as plain text.
                        list.Add(xmlItem.InnerText);
                    }
                }
            }
            catch (Exception ex)
            {
                if (xmlToolKitErrorEvent != null)
                {
                    xmlToolKitErrorEvent(ex, ex.ToString());
                }
            }

            return list;
        }



        /// <summary>
        /// Removes every item that carries the attribute, whatever its value, and saves the file
        /// even when none matched.
        /// </summary>
        public void DeleteAllNodesByAttributeName(string attributeName)
        {
            if (string.IsNullOrEmpty(_xmlFilePath)) return;
            if (!File.Exists(_xmlFilePath)) return;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(_xmlFilePath);

                XmlNode rootNode = xmlDoc.SelectSingleNode("List");
                if (rootNode == null)
                {
                    if (xmlToolKitErrorEvent != null)
                    {
                        xmlToolKitErrorEvent(new Exception(), "读取XML文件的根节点出错");
                    }
                    return;
                }
                XmlNodeList xmlNodeList = rootNode.SelectNodes("item");

                for (int i = 0; i < xmlNodeList.Count; i++)
                {
                    XmlNode childNode = xmlNodeList[i];
                    if (null != childNode.Attributes[attributeName])
                    {
                        //元素移除
                        rootNode.RemoveChild(childNode);
                    }
                }

                // Nothing is saved if an exception occurs before this point, so the file stays as
                // it was.
                xmlDoc.Save(_xmlFilePath);
            }
            catch (Exception ex)
            {
                if (xmlToolKitErrorEvent != null)
                {
                    xmlToolKitErrorEvent(ex, ex.ToString());
                }
            }
        }

        /// <summary>
        /// Each match gets its own one-entry dictionary keyed by the attribute name. For example,
        /// two items with id="1" and id="2" give [{id:"1"}, {id:"2"}].
        /// </summary>
        public List<Dictionary<string, string>> GetKeyPairListByAttribute(string attributeName)
        {
            List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();

            if (string.IsNullOrEmpty(_xmlFilePath)) return list;
            if (!File.Exists(_xmlFilePath)) return list;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(_xmlFilePath);

                XmlNode rootNode = xmlDoc.SelectSingleNode("List");
                if (rootNode == null)
                {
                    if (xmlToolKitErrorEvent != null)
                    {
                        xmlToolKitErrorEvent(new Exception(), "读取XML文件的根节点出错");
                    }
                    return list;
                }
                XmlNodeList xmlNodeList = rootNode.SelectNodes("item");
                foreach (XmlElement xmlItem in xmlNodeList)
                {
                    // 以防属性值中没有查询的属性名，不进行操作
                    if (null != xmlItem.Attributes[attributeName])
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic[attributeName] = xmlItem.GetAttribute(attributeName);
                        list.Add(dic);
                    }
                }
            }
            catch (Exception ex)
            {
                if (xmlToolKitErrorEvent != null)
                {
                    xmlToolKitErrorEvent(ex, ex.ToString());
                }
            }

            return list;
        }

        /// <summary>
        /// Like GetKeyPairListByAttribute, but each result also carries the item's text;
        /// AttributeName is the queried name in every pair.
        /// </summary>
        public List<XMLToolKitKeyPair> GetValueAndInnerTextListByAttribute(string attributeName)
        {
            List<XMLToolKitKeyPair> list = new List<XMLToolKitKeyPair>();

            if (string.IsNullOrEmpty(_xmlFilePath)) return list;
            if (!File.Exists(_xmlFilePath)) return list;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(_xmlFilePath);

                XmlNode rootNode = xmlDoc.SelectSingleNode("List");
                if (rootNode == null)
                {
                    if (xmlToolKitErrorEvent != null)
                    {
                        xmlToolKitErrorEvent(new Exception(), "读取XML文件的根节点出错");
                    }
                    return list;
                }
                XmlNodeList xmlNodeList = rootNode.SelectNodes("item");
                foreach (XmlElement xmlItem in xmlNodeList)
                {
                    // 以防属性值中没有查询的属性名，不进行操作
                    if (null != xmlItem.Attributes[attributeName])
                    {
                        XMLToolKitKeyPair pair = new XMLToolKitKeyPair();
                        pair.AttributeName = attributeName;
                        pair.AttributeValue = xmlItem.GetAttribute(attributeName);
                        pair.InnerText = xmlItem.InnerText;
                        list.Add(pair);
                    }
                }
            }
            catch (Exception ex)
            {
                if (xmlToolKitErrorEvent != null)
                {
                    xmlToolKitErrorEvent(ex, ex.ToString());
                }
            }

            return list;
        }



        /// <summary>
        /// Builds through the private constructor and init rather than the public constructor, so
        /// an empty path raises the error event instead of being ignored silently.
        /// </summary>
        public static XMLToolKit2 CreateXMLToolKit2(string xmlPath)
        {
            instance = new XMLToolKit2();
            instance.XmlFilePath = xmlPath;

            instance.init();
            return instance;
        }
    }


    /// <summary>
    /// Plain holder for one item's attribute name, attribute value and text, filled by
    /// GetValueAndInnerTextListByAttribute.
    /// </summary>
    public class XMLToolKitKeyPair
    {
        //attribute name/属性名
        private string attributeName;
        //attribute value/属性值
        private string attributeValue;
        //node text/节点文本
        private string innerText;


        public string AttributeName
        {
            get
            {
                return attributeName;
            }

            set
            {
                attributeName = value;
            }
        }

        public string AttributeValue
        {
            get
            {
                return attributeValue;
            }

            set
            {
                attributeValue = value;
            }
        }

        public string InnerText
        {
            get
            {
                return innerText;
            }

            set
            {
                innerText = value;
            }
        }
    }
}
