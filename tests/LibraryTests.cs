/*
 * Tests the helper library, mostly one class per test and without the launch messages: MD5 of text
 * and of files, and pinyin first letters and lists. It also covers POST parameter encoding,
 * watermarking pictures made with SkiaSharp, and GameObject child helpers. Further tests cover the
 * global URLs, paths and screen scale rates, the global data set and bundle lists, parsing bundle
 * models from JSON, and the binary file tool. Tests write their own files under DataPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using LitJson;
using SkiaSharp;
using UnityEngine;
using ValnoLor;
using Xunit;

public class LibraryTests : SceneTest
{
    public LibraryTests() : base(false) { }

    class Marker : MonoBehaviour { }

    [Fact]
    public void MD5_OfTextInItsEncodingAndOfAFile()
    {
        // Lowercase hex by default; the "X2" format gives the same digest in uppercase.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5ToolKit.GetMD5FromString("abc"));
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", MD5ToolKit.GetMD5FromString("abc", null, "X2"));
        // The same character hashes differently in the default encoding and in UTF-16, so the text
        // is encoded before hashing.
        Assert.NotEqual(MD5ToolKit.GetMD5FromString("中"), MD5ToolKit.GetMD5FromString("中", Encoding.Unicode));
        string file = Path.Combine(DataPath, "abc.txt");
        File.WriteAllText(file, "abc");
        // A file's MD5 equals the MD5 of its text, and a missing file gives null.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5ToolKit.GetMD5FromFile(file));
        Assert.Null(MD5ToolKit.GetMD5FromFile(file + ".missing"));
    }

    [Fact]
    public void PinYin_FirstLettersOfChineseAndLatinTextAndListsByLetter()
    {
        // The first letter is uppercase for Chinese and Latin text, a leading digit gives "@", and
        // null, empty or "~" give "#".
        Assert.Equal("Z", PinYinLetterToolKit.GetFirstLetter("中国"));
        Assert.Equal("B", PinYinLetterToolKit.GetFirstLetter("bob"));
        Assert.Equal("@", PinYinLetterToolKit.GetFirstLetter("1a"));
        Assert.Equal(new[] { "#", "#", "#" }, new[] { null, "", "~" }.Select(PinYinLetterToolKit.GetFirstLetter));
        // Each Chinese or Latin character adds one letter, while spaces, the hyphen and digits are
        // dropped; empty text gives "###" and digits alone give a GUID string.
        Assert.Equal("BJSHAB", PinYinLetterToolKit.GetAllWordLetter("北京 上海a-b1"));
        Assert.Equal("###", PinYinLetterToolKit.GetAllWordLetter(""));
        Assert.True(Guid.TryParse(PinYinLetterToolKit.GetAllWordLetter("12"), out _));

        var words = new List<string> { "北京", "bob", "上海", "Apple" };
        List<PinYinModel<object>> models = PinYinLetterToolKit.ConvertToModelList(words);
        Assert.Equal(new[] { "B", "B", "S", "A" }, models.Select(m => m.FirstLetter));
        Assert.Equal(words, models.Select(m => (string)m.TValue));
        // Looking up by a lowercase 'b' matches both the Chinese word and "bob"; a null list gives
        // an empty result.
        Assert.Equal(new object[] { "北京", "bob" }, PinYinLetterToolKit.GetListByFirstLetter(words, 'b').Select(m => m.TValue));
        Assert.Empty(PinYinLetterToolKit.GetListByFirstLetter<int>(null, 'a'));
    }

    [Fact]
    public void PostParameter_JoinsFieldsInOrder()
    {
        var parameters = new PostParameter();
        Assert.Equal("", parameters.ToString());
        parameters.AddField("a", "1");
        parameters.AddField("b", "2");
        Assert.Equal("a=1&b=2", parameters.Serialze());
        parameters.AddField("c&d", "1=2 值");
        // Names and values are form-encoded: "&" becomes %26, "=" %3D, a space "+", and the
        // character its UTF-8 bytes in percent form.
        Assert.Equal("a=1&b=2&c%26d=1%3D2+%E5%80%BC", parameters.ToString());
    }

    static string Picture(string name, int size, SKColor color, SKEncodedImageFormat format)
    {
        string path = Path.Combine(DataPath, name);
        // Draws a square of one colour and encodes it at quality 100 in the given format.
        using (var bitmap = new SKBitmap(size, size))
        {
            bitmap.Erase(color);
            using (var image = SKImage.FromBitmap(bitmap))
            using (var data = image.Encode(format, 100))
                File.WriteAllBytes(path, data.ToArray());
        }
        return path;
    }

    [Theory, InlineData(SKEncodedImageFormat.Png), InlineData(SKEncodedImageFormat.Jpeg)]
    public void WaterSign_DrawnAtTheBottomRightAndSavedInPlaceInItsFormat(SKEncodedImageFormat format)
    {
        string src = Picture("src", 32, SKColors.Red, format);
        // An 8-pixel blue sign on a 32-pixel red picture; the colour thresholds leave room for
        // JPEG loss.
        WaterSignHelper.PutWaterSign(src, Picture("sign.png", 8, SKColors.Blue, SKEncodedImageFormat.Png));

        // The file is rewritten in place and keeps its original format.
        using (var codec = SKCodec.Create(src)) Assert.Equal(format, codec.EncodedFormat);
        using (var result = SKBitmap.Decode(src))
        {
            Assert.Equal(32, result.Width);
            // Pixels 5 in from the bottom-right corner are blue, and those 10 in along either edge
            // are red, so the sign sits in that corner.
            foreach (var (x, y, blue) in new[] { (31, 31, true), (26, 26, true), (21, 31, false), (31, 21, false), (0, 0, false) })
                Assert.True(blue ? result.GetPixel(x, y).Blue > 200 && result.GetPixel(x, y).Red < 60 : result.GetPixel(x, y).Red > 200 && result.GetPixel(x, y).Blue < 60, x + "," + y);
        }
    }

    [Fact]
    public void GameObjectControl_SetsStatesAndListsAndFiltersDirectChildren()
    {
        var parent = new GameObject("parent");
        Marker owner = parent.AddComponent<Marker>();
        var a = new GameObject("a");
        a.transform.SetParent(parent.transform);
        Marker aMarker = a.AddComponent<Marker>();
        var b = new GameObject("b");
        b.transform.SetParent(parent.transform);
        new GameObject("grandchild").transform.SetParent(a.transform);

        // A null entry in the array is passed over.
        UnityGameObjectControl.SetGameObjectState(new[] { a, b, null }, false);
        Assert.False(a.activeSelf || b.activeSelf);
        // Inactive children are listed too (VRManager shows its hidden children so).
        Assert.Equal(new[] { a, b }, parent.GetChildrens());
        // Only direct children are listed; the grandchild is not.
        Assert.Equal(new[] { a, b }, owner.GetAllChildren());
        owner.SetGameObjectState(new[] { b }, true);
        UnityGameObjectControl.SetGameObjectState(a, true);
        Assert.True(a.activeSelf && b.activeSelf);

        // Only a carries a Marker, so only a passes the filter.
        Assert.Equal(new[] { a }, owner.GetChildrenWhere<Marker>(m => m != null));
        Assert.Equal(new[] { aMarker }, owner.GetGameObjectByChildrenWhere<Marker>(g => g.name == "a"));
        // The predicate without arguments is true for each direct child, giving both.
        Assert.Equal(2, owner.GetChildrenWhere(() => true).Count());
        Assert.Empty(owner.GetGameObjectWhere(new[] { a, b }, () => false));
        Assert.Equal(new[] { b }, owner.GetGameObjectWhere(new[] { a, b }, g => g.name == "b"));
    }

    static void ClearScreenCache()
    {
        // Sets the four cached values to -1 so the next read takes them from the screen again;
        // this runs again at the end so no other test sees these values.
        foreach (string f in new[] { "screenWith", "screenHeight", "widthScaleRate", "heightScaleRate" })
            typeof(GlobalVariables).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1f);
    }

    [Fact]
    public void GlobalVariables_UrlsFollowTheServerOverridePathsTheDataFolderScaleRatesTheScreen()
    {
        GlobalVariables.ServerRootURL = "http://127.0.0.1:1";
        Assert.Equal("http://127.0.0.1:1/vuforiaDataSet/getVuforiaDataSetNew?clientIdentify=1&assetForUnityVersionNum=5.6.0f3", GlobalVariables.GetDataSetInfoURL);
        Assert.Equal("http://127.0.0.1:1/assetinfo/getassetinfowithparams?clientIdentify=1&clientVersion=5.6.0f3", GlobalVariables.GetAssetInfoURL);
        Assert.Equal("http://127.0.0.1:1/vuforiaTarget/getTargetsById?dataSetId=", GlobalVariables.GetARTargetInfoURL);
        // An empty override falls back to a default http root.
        GlobalVariables.ServerRootURL = "";
        Assert.StartsWith("http://", GlobalVariables.ServerRootURL);

        Assert.Equal(DataPath + "/datasets", GlobalVariables.DataSetFolderPathRelative);
        Assert.Equal(DataPath + "/assetInfo.info", GlobalVariables.AssetBundlesInfoFilePath);

        ClearScreenCache();
        Screen.width = 1440;
        Screen.height = 2160;
        // The rates are the screen size over 1080: 1440/1080, and 2160/1080 = 2.
        Assert.Equal((1440f, 2160f, 1440f / 1080f, 2f), (GlobalVariables.ScreenWith, GlobalVariables.ScreenHeight, GlobalVariables.WidthScaleRate, GlobalVariables.HeightScaleRate));
        Screen.width = 720;
        // The width rate stays cached after the screen width changes.
        Assert.Equal(1440f / 1080f, GlobalVariables.WidthScaleRate);
        ClearScreenCache();
    }

    [Fact]
    public void DSABLists_AreNeverNullAndFilterByDataSet()
    {
        // Setting the list to null still gives an empty list on the next read.
        DSABGlobalVariables.AB_UpdateList = null;
        Assert.Empty(DSABGlobalVariables.AB_UpdateList);
        DSABGlobalVariables.AB_UpdateList.AddRange(new[] { new AssetBundleModel { dId = 1, aId = 10 }, new AssetBundleModel { dId = 2, aId = 20 }, new AssetBundleModel { dId = 1, aId = 11 } });
        // Filtering by data set id 1 keeps both of its bundles in their order.
        Assert.Equal(new[] { 10, 11 }, DSABGlobalVariables.Get_AB_UpdateListByDataSetID(1).Select(m => m.aId));
        Assert.Empty(DSABGlobalVariables.Get_AB_UpdateListByDataSetID(3));
        Assert.Null(DSABGlobalVariables.GetARTrackableModelByTrackableName(""));
        Assert.Null(DSABGlobalVariables.GetARTrackableModelByTrackableName("cat"));
    }

    [Fact]
    public void CreateAssetBundleModel_FromJsonTextOrDataAndNullWhenEmpty()
    {
        string json = "{\"abAliasName\":\"cat\",\"abMaxPic\":\"max\",\"abMd5\":\"m\",\"abMinPic\":\"min\",\"abName\":\"n\",\"abPath\":\"/ab/cat\",\"abSize\":12,\"abWaterPic\":\"w\",\"aId\":5}";
        // The text overload and the JsonData overload give the same fields; assetId comes from
        // aId, and abType is 1 though the JSON has no such field.
        foreach (AssetBundleModel m in new[] { AssetBundleModel.CreateAssetBundleModel(json), AssetBundleModel.CreateAssetBundleModel(JsonMapper.ToObject(json)) })
            Assert.Equal(("cat", "max", "m", "min", "n", "/ab/cat", 12L, "w", 5, 1), (m.abAliasName, m.abMaxPic, m.abMd5, m.abMinPic, m.abName, m.abPath, m.abSize, m.abWaterPic, m.assetId, m.abType));
        // Null, empty text, an empty array and an empty object all give null.
        foreach (string empty in new[] { null, "", "[]", "{}" })
            Assert.Null(AssetBundleModel.CreateAssetBundleModel(empty));
        Assert.Null(AssetBundleModel.CreateAssetBundleModel(JsonMapper.ToObject("[]")));
        Assert.Null(AssetBundleModel.CreateAssetBundleModel(JsonMapper.ToObject("{}")));
    }

    [Fact]
    public void MyFileBinaryTool_WritesOverAnOldFileAndReadsItsLinesJoined()
    {
        string path = Path.Combine(DataPath, "info.txt");
        File.WriteAllText(path, "an older and longer text");
        // Shorter content overwrites a longer file completely; reading joins its lines with
        // nothing between them, so "a\nb" comes back as "ab".
        Assert.True(MyFileBinaryTool.WriteBytesToLocalFile(path, Encoding.UTF8.GetBytes("a\nb")));
        Assert.Equal("ab", MyFileBinaryTool.ReadInfoFromLocalFile(path));
        // A missing file reads as an empty string.
        Assert.Equal("", MyFileBinaryTool.ReadInfoFromLocalFile(path + ".missing"));
    }
}
