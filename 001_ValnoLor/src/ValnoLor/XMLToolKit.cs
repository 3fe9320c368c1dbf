/*
 * Reads and writes a small XML store: a root List element holding item elements, each identified
 * by an attribute whose name is the key, with the value kept either in that attribute or in the
 * element's inner text; items can hold subItem children keyed the same way. A single instance is
 * shared, and the static filePath is shared state: getInstance(path), file creation and the
 * path-taking SetValue/GetValue overloads all overwrite it, and the overloads without a path act
 * on whatever was set last. Every operation loads the whole file, changes or reads it, and saves
 * it again if it changed. Exceptions are caught and passed as text to the xmlToolKitError event
 * instead of being thrown.
 */
using System;
using System.Xml;
using System.IO;

namespace ValnoLor
{
    /// <summary>
    /// 本类实现以创建XML类和赋值或对XML类的取值
    /// </summary>
    public  class XMLToolKit
    {
        #region 自定义委托
        /// <summary>
        /// 引发xml操作异常
        /// </summary>
        public delegate void XMLErrorHandler(string errorMsg);
        #endregion

        #region 定义事件
        /// <summary>
        /// Raised with an exception's text or a root-node message; with no subscriber, failures are
        /// silent and the method just returns its fallback value.
        /// </summary>
        public event XMLErrorHandler xmlToolKitError;
        #endregion

        #region Info字段
        /// <summary>
        /// xml文件地址
        /// </summary> 
        static string filePath = "";
        /// <summary>
        /// 单例
        /// </summary>
        private static XMLToolKit instance = null;
        #endregion

        #region Constructor

        /// <summary>
        /// 单例生命
        /// </summary>    
        private XMLToolKit() { }
        /// <summary>
        /// 获取单例对象
        /// </summary>
        private static XMLToolKit getInstance()
        {
            // The instance is created on first request and reused afterwards.
            if (instance == null) instance = new XMLToolKit();         
            return instance;
        }
        public static XMLToolKit getInstance(string path){

            // The path is overwritten on every call, even when the instance already exists, so
            // every holder of the instance sees the most recently passed path.
            filePath = path;
            return getInstance();
        }
        /// <summary>
        /// 创建XML文件
        /// </summary>
        private void createXMlFile(string path,string saveName)
        {
            try
            {
                // filePath becomes the new file before saving, so later calls without a path
                // target this file even if the save below fails.
                filePath = path + "/" + saveName;
                //创建XML文档
                XmlDocument xNode = new XmlDocument();
                //获取XML声明
                XmlDeclaration xDecl = xNode.CreateXmlDeclaration("1.0", "utf-8", null);
                //append 声明
                xNode.AppendChild(xDecl);
                //创建一个根节点
                XmlElement root = xNode.CreateElement("List");
                // All read and write methods find this root through SelectSingleNode("List"); a
                // file without it is reported as a root-node error.
                xNode.AppendChild(root);
                //保存
                xNode.Save(filePath);
            }
            catch (Exception ex)
            {
                if (xmlToolKitError != null)
                    xmlToolKitError(ex.ToString());
            }

        }
        /// <summary>
        /// 创建XML文件path:保存路径，saveName：保存文件名字
        /// </summary>
        public void CreateXML(string path,string saveName)
        {        
            // An existing file is left as it is, and in that case filePath is not changed.
            if (!File.Exists(path+"/"+saveName))
            {
                createXMlFile(path,saveName);
            }

        }
        #endregion


        #region 保存数据

        public void SetValue(string _key, string _value,bool isCover = true)
        {
            // Uses the shared filePath and stores the value in the key attribute itself.
            SetValue(filePath,_key,_value,isCover);
        }

        public void SetInnerTextValue(string _key, string _value, bool isCover = true)
        {
            // Inner-text mode: for example key "name", value "Tom" produces <item
            // name="">Tom</item>.
            SetValue(filePath, _key, _value, false, isCover);
        }
        public void SetValue(string path, string _key, string _value,bool isSetAttriVuale = true,bool isCover = true)
        {
            // The path is stored before the existence check, so a missing file still changes
            // filePath; a missing file then does nothing and raises no event.
            filePath = path;
            if (!File.Exists(filePath))
            {
                //file does not exist
            }
            else
            {
                try
                {
                    XmlDocument xDoc = new XmlDocument();
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched during Load.
                    xDoc.XmlResolver = null;
                    xDoc.Load(filePath); //此方法将存储的XML字符串读到xDoc容器中  
                    XmlNode xn = xDoc.SelectSingleNode("List"); //匹配节点      
                    if (xn == null)
                    {
                        if (xmlToolKitError != null)
                            xmlToolKitError("读取XML文件的根节点出错");
                        return;
                    }
                    XmlNodeList xnl = xn.SelectNodes("item");

                    XmlElement xe1=null;
                    // An existing item is reused only when isCover is true; with isCover false a
                    // new item with the same key is appended on every call.
                    if (existXmlElement(_key,xnl, out xe1) && isCover)
                    {

                    }
                    else
                    {
                        xe1 = xDoc.CreateElement("item");
                        xn.AppendChild(xe1);
                    }
                     if (isSetAttriVuale)
                    {
                        xe1.SetAttribute(_key, _value);
                    }
                    else
                    {
                        // The key attribute is still written, with an empty value, so the item can
                        // be found again by attribute name while the value lives in InnerText.
                        xe1.SetAttribute(_key, "");
                        xe1.InnerText = _value;
                    }
                                                              
                    // The whole document is rewritten on every call.
                    xDoc.Save(filePath);
                }
                catch (Exception ex)
                {
                    if (xmlToolKitError != null)
                        xmlToolKitError(ex.ToString());
                }
            }
        }
        #endregion
        /// <summary>
        /// 判断exml文档中是否存在xeName的元素
        /// </summary>
        private bool existXmlElement(string xeName,XmlNodeList xnl,out XmlElement xmlElement)
        {
            // Returns true if any element carries the attribute; an empty list gives false and a
            // null element.
            bool res = false;
            xmlElement = null;
            foreach (XmlElement xe in xnl)//查找是否存在该_key
            {
                // No break, so when several elements carry the attribute, the last one in document
                // order is returned.
                if (xe.Attributes[xeName] != null)
                {
                    {
                        res = true;
                        xmlElement = xe;
                    }
                }
            }
            return res;
        }
        #region 取数据
        /// <summary>
        /// Returns null when the file or root is missing, string.Empty when no item has the key or
        /// an exception occurred, and otherwise the value.
        /// </summary>
        public  string GetValue(string path,string _key, bool isGetAttriValue = true)
        {
            string _value = string.Empty;
            filePath = path;
            if (!File.Exists(filePath))
            {
                return null;
            }

            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(filePath); //此方法将存储的XML字符串读到xDoc容器中  
                XmlNode xn = xDoc.SelectSingleNode("List"); //匹配节点      
                if (xn == null)
                {
                    if (xmlToolKitError != null)
                        xmlToolKitError("读取XML文件的根节点出错");
                    return null;
                }
                XmlNodeList xnl = xn.SelectNodes("item");
                foreach (XmlElement xe in xnl)//查找是否存在该_key
                {
                    if (xe.Attributes[_key] != null)
                    {
                        if (isGetAttriValue)
                            _value = xe.GetAttribute(_key);
                        else _value = xe.InnerText;
                        // Stops at the first item carrying the key, so with duplicate items the
                        // earliest one's value is returned.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (xmlToolKitError != null)
                    xmlToolKitError(ex.ToString());
            }

            return _value;
        }
        public string GetValue(string _key)
        {
            // Uses the shared filePath in attribute mode.
            return GetValue(filePath,_key);
        }

        public string GetInnerTextValue(string _key)
        {
            return GetValue(filePath, _key,false);
        }
     
        /// <summary>
        /// Writes into the first item that carries parentValueName, adding a subItem keyed by
        /// subKey or updating the matching one, then saves.
        /// </summary>
        public bool CreateSubElementValueAndInnerText(string parentValueName, string subKey, string subValue,string innerText = "")
        {
            // Relies on filePath already set by an earlier call; an empty path or missing file
            // gives false.
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return false;
            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(filePath); //此方法将存储的XML字符串读到xDoc容器中  
                XmlNode xn = xDoc.SelectSingleNode("List"); //匹配节点      
                if (xn == null)
                {
                    if (xmlToolKitError != null)
                        xmlToolKitError("读取XML文件的根节点出错");
                    return false;
                }
                XmlNodeList xnl = xn.SelectNodes("item");
                
                for (int i = 0; i < xnl.Count; i++)
                {
                  
                    XmlElement xeSub = null;
                    if (xnl[i].Attributes[parentValueName] != null)
                    {
                        // Among existing subItems with subKey, the last one is reused; none found
                        // means a new subItem is appended.
                        if (!existXmlElement(subKey,xnl[i].SelectNodes("subItem"),out xeSub))
                        {     
                            xeSub = xDoc.CreateElement("subItem");
                            xnl[i].AppendChild(xeSub);
                        }                                        
                        xeSub.SetAttribute(subKey, subValue);
                        // The innerText default of "" overwrites any earlier text with an empty
                        // string.
                        xeSub.InnerText = innerText;
                        xDoc.Save(filePath);
                        return true;
                    }                 
                }
            }
            catch (Exception ex)
            {
                if (xmlToolKitError != null)
                    xmlToolKitError(ex.ToString());
                Console.WriteLine(ex);
            }
            // Reached when no item has parentValueName, when the root is missing, or after an
            // exception.
            return false;
        }

        public string GetSubElementValue(string parentValueName,string subKey)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return null;
            // Returns the subKey attribute value of the subItem found by getSubElement, or null
            // when none is found.
            XmlElement xeSub = getSubElement(parentValueName,subKey);
            if(xeSub!=null){               
                    return xeSub.GetAttribute(subKey);
            }
            return null;
        }

       
        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="parentValueName">父级相关联的值</param>
        /// <param name="subKey">父级相关联的值下的子级中的特性名</param>
        private XmlElement getSubElement(string parentValueName, string subKey)
        {
            // Same guard as the callers, so this method also returns null on its own for an empty
            // path or missing file.
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return null;
            XmlElement xeSub = null;
            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(filePath); //此方法将存储的XML字符串读到xDoc容器中  
                XmlNode xn = xDoc.SelectSingleNode("List"); //匹配节点      
                if (xn == null)
                {
                    if (xmlToolKitError != null)
                        xmlToolKitError("读取XML文件的根节点出错");
                    return xeSub;
                }
                XmlNodeList xnl = xn.SelectNodes("item");
                // The outer loop keeps scanning after a match, so the result is the first matching
                // subItem inside the last parent item that has one; for example two items with the
                // parent key, each holding a subItem with subKey, give the second item's subItem.
                foreach (XmlElement xe in xnl)//查找是否存在该_key
                {
                    if (xe.Attributes[parentValueName] != null)
                    {
                        foreach (XmlElement xeInner in xe.SelectNodes("subItem"))
                        {
                            if (xeInner.Attributes[subKey] != null)
                            {
                                xeSub = xeInner;
                                // Leaves only the inner loop; the outer loop continues with the
                                // next item.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (xmlToolKitError != null)
                    xmlToolKitError(ex.ToString());
            }
            // Null when nothing matched, the root was missing, or an exception occurred.
            return xeSub;
        }

        public string GetSubElementInnerText(string parentValueName, string subKey)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return null;
            XmlElement xeSub = getSubElement(parentValueName, subKey);
            if (xeSub != null)
            {
             
                // Returns the found subItem's inner text, or null when no subItem matched.
                return xeSub.InnerText;
            }

            return null;
        }
        #endregion
    }
}
