/*
 * Tests the two XML helper classes, XMLToolKit and XMLToolKit2, against files in the emptied data
 * folder. It stores values, inner texts and sub-elements, then reads them back from the instance
 * and from the file. It also checks that a file whose root is not the expected list element is
 * reported through the error event and left unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValnoLor;
using Xunit;

public class XmlToolKitTests : SceneTest
{
    /// <summary>
    /// No scene is built, but the base constructor still empties the data folder.
    /// </summary>
    public XmlToolKitTests() : base(false) { }

    [Fact]
    public void XMLToolKit_CreatesAFileAndKeepsValuesTextsAndSubElements()
    {
        XMLToolKit xml = XMLToolKit.getInstance(Path.Combine(DataPath, "cfg.xml"));
        xml.CreateXML(DataPath, "cfg.xml");
        xml.SetValue("name", "one");
        // Setting the same key again replaces the value instead of adding another item.
        xml.SetValue("name", "two");
        xml.SetInnerTextValue("text", "some text");

        Assert.Equal("two", xml.GetValue("name"));
        Assert.Equal("some text", xml.GetInnerTextValue("text"));
        // The file holds one item for "name" and one for "text", so "<item" appears twice.
        Assert.Equal(2, File.ReadAllText(Path.Combine(DataPath, "cfg.xml")).Split("<item").Length - 1);
        Assert.True(xml.CreateSubElementValueAndInnerText("name", "size", "3", "big"));
        Assert.Equal("3", xml.GetSubElementValue("name", "size"));
        Assert.Equal("big", xml.GetSubElementInnerText("name", "size"));
        // A sub-element can be added only under an existing item.
        Assert.False(xml.CreateSubElementValueAndInnerText("nobody", "size", "3"));
        Assert.Null(xml.GetSubElementValue("name", "weight"));
        // A missing key in a file that exists gives "", while a missing file gives null.
        Assert.Equal("", xml.GetValue("nobody"));
        Assert.Null(xml.GetValue(Path.Combine(DataPath, "missing.xml"), "name"));
    }

    [Fact]
    public void XMLToolKit_ReportsAFileWithoutItsListRoot()
    {
        string bad = Path.Combine(DataPath, "bad.xml");
        File.WriteAllText(bad, "<Other/>");
        var errors = new List<string>();
        XMLToolKit xml = XMLToolKit.getInstance(bad);
        // The handler is kept in a variable so the same delegate can be removed again.
        XMLToolKit.XMLErrorHandler onError = errors.Add;
        xml.xmlToolKitError += onError;
        xml.SetValue("name", "one");
        Assert.Null(xml.GetValue("name"));
        xml.xmlToolKitError -= onError;
        // Both the write and the read report the same root error.
        Assert.Equal(new[] { "读取XML文件的根节点出错", "读取XML文件的根节点出错" }, errors);
        Assert.Equal("<Other/>", File.ReadAllText(bad));
    }

    [Fact]
    public void XMLToolKit2_PutsGetsDeletesItemsAndKeyPairs()
    {
        string path = Path.Combine(DataPath, "list.xml");
        XMLToolKit2 xml = XMLToolKit2.CreateXMLToolKit2(path);
        Assert.Equal("list.xml", xml.XMLFileName());
        xml.PutAttributeValueAndInnerText("id", "1", "one");
        xml.PutAttributeValueAndInnerText("id", "2", "two");
        xml.PutInnerText("note", "hello");
        // An item stored without inner text reads back as "".
        xml.PutAttributeValueAndInnerText("id", "3");

        // Items with the same attribute name are all kept, in the order they were put.
        Assert.Equal(new[] { "1", "2", "3" }, xml.GetAttributeValue("id"));
        Assert.Equal(new[] { "one", "two", "" }, xml.GetInnerText("id"));
        Assert.Equal(new[] { "hello" }, xml.GetInnerText("note"));
        Assert.Equal(new[] { "1", "2", "3" }.Select(v => KeyValuePair.Create("id", v)), xml.GetKeyPairListByAttribute("id").Select(d => d.Single()));
        XMLToolKitKeyPair pair = xml.GetValueAndInnerTextListByAttribute("id")[1];
        Assert.Equal(("id", "2", "two"), (pair.AttributeName, pair.AttributeValue, pair.InnerText));

        xml.DeleteAllNodesByAttributeName("id");
        Assert.Empty(xml.GetAttributeValue("id"));
        // A fresh instance reads the file, so this shows the deletion was saved and the "note"
        // item survived it.
        Assert.Equal(new[] { "hello" }, new XMLToolKit2(path).GetInnerText("note"));
    }

    [Fact]
    public void XMLToolKit2_ReportsAWrongRootAndABadAttributeName()
    {
        string bad = Path.Combine(DataPath, "bad.xml");
        File.WriteAllText(bad, "<Other/>");
        var errors = new List<string>();
        XMLToolKit2 xml = XMLToolKit2.CreateXMLToolKit2(bad);
        xml.xmlToolKitErrorEvent += (ex, msg) => errors.Add(msg);
        xml.PutInnerText("note", "x");
        Assert.Empty(xml.GetInnerText("note"));
        Assert.Equal(new[] { "读取XML文件的根节点出错", "读取XML文件的根节点出错" }, errors);

        XMLToolKit2 good = XMLToolKit2.CreateXMLToolKit2(Path.Combine(DataPath, "good.xml"));
        good.xmlToolKitErrorEvent += (ex, msg) => errors.Add(msg);
        good.PutAttributeValueAndInnerText("bad name", "1");
        // A name containing a space is not a valid XML name, so the XmlException is reported
        // through the event, and nothing is stored.
        Assert.StartsWith("System.Xml.XmlException", errors.Last());
        Assert.Empty(good.GetAttributeValue("bad name"));
    }
}
