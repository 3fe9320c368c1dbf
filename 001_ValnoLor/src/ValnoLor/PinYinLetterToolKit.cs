/*
 * Maps the first character of a string to an upper-case index letter and filters PinYinModel lists
 * by that letter. ASCII characters are classed directly. Any other character is encoded as GB2312,
 * and its two-byte code is looked up in the ascending areacode table, where position k gives the
 * letter 'A'+k. Non-letters come back as "@" and unknown or empty input as "#"; GetAllWordLetter
 * drops both markers.
 */
using System.Collections.Generic;
using System.Linq;

namespace ValnoLor
{
    /// <summary>
    /// 拼音索引等简易操作类
    /// </summary>
    public static class PinYinLetterToolKit
    {
        private static readonly int[] areacode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481 };
        static PinYinLetterToolKit()
        {
            // Registers the code-page encodings before first use, so that
            // Encoding.GetEncoding("GB2312") can resolve on runtimes that ship only the built-in
            // encodings.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }
        private static readonly string[] letterArray = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

        /// <summary>
        /// 得到字符串首字母大写
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetFirstLetter(string str)
        {
            if (str == null) return "#";
            if (str.Length < 1) return "#";
            // Only the first UTF-16 unit is examined. Units 0 to 127 are treated as ASCII and all
            // others go to the GB2312 lookup.
            string tempStr = str.Substring(0, 1);
            if (tempStr[0] <= 127)
                return getFirstEnglishLetter(tempStr);
            else
                return getPinYinFirstLetter(tempStr);
        }

        /// <summary>
        /// 得到该字符串所有单词的首字母串连接　
        /// </summary>
        /// <param name="strs"></param>
        /// <returns></returns>
        public static string GetAllWordLetter(string strs)
        {
            if (string.IsNullOrEmpty(strs))return "###";
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < strs.Length; i++)
            {
                var c = GetFirstLetter(strs[i].ToString());
                // Characters that give "#" or "@" are skipped, so "ab1" yields "AB".
                if (!c.Equals("#") && !c.Equals("@")) sb.Append(c);
            }
            // When no character maps to a letter, a fresh Guid string is returned instead, so two
            // calls with the same input give different results.
            if (sb.Length <= 0) sb.Append(System.Guid.NewGuid().ToString());
            return sb.ToString();
        }

        private static string getFirstEnglishLetter(string str)
        {
            char c = System.Convert.ToChar(str);
            string letter = "@";
            // Upper-case letters are kept and lower-case ones are upper-cased. Characters above
            // 'z' ({ | } ~ and DEL) give "#", and digits, spaces and the other punctuation give
            // "@".
            if (c >= 'A' && c <= 'Z')
            {
                letter = System.Convert.ToString(c);//先转大写 
            }
            else if (c >= 'a' && c <= 'z')
            {
                letter = System.Convert.ToString(c).ToUpper();//先转大写 
            }
            else if (c > 'z')
            {
                letter = "#";
            }
            return letter;
        }
        private static string getPinYinFirstLetter(string str)
        {
            // The area codes are GB2312 codes, so the character is encoded as GB2312 whatever the
            // system default encoding is; a character GB2312 lacks gives one byte and falls
            // through to "@".
            byte[] array = System.Text.Encoding.GetEncoding("GB2312").GetBytes(str);
            // A single byte means GB2312 gave no two-byte code, so the character becomes "@".
            if (array.Length > 1)
            {
                int i = array[0];
                int j = array[1];
                // The two bytes form one code, the first byte times 256 plus the second byte, for
                // comparison with the table.
                int areacode = i * 256 + j;
                for (int k = 0; k < 26; k++)
                {
                    // The last entry has no successor, so 55290 serves as its upper bound.
                    int areacodeNext = 55290;
                    if (k != 25) areacodeNext = PinYinLetterToolKit.areacode[k + 1];
                    // Each letter owns the half-open range from its entry up to the next entry.
                    // For example, a code of 45300 lies in [45253, 45761), so k is 1 and byte 66
                    // decodes to "B". Equal neighbouring entries leave empty ranges, so k 8, 20
                    // and 21 (I, U, V) are never returned.
                    if (PinYinLetterToolKit.areacode[k] <= areacode && areacode < areacodeNext)
                    {
                        byte[] bytes = { (byte)(65 + k) };
                        return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                    }
                }
                // Codes below 45217, or at 55290 and above, fall outside every range and give "#".
                return "#";
            }
            else return "@";
        }

        /// <summary>
        /// 得到一个列表字母组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<PinYinModel<T>> GetListByFirstLetter<T>(List<PinYinModel<T>> list, char letter)
        {
            List<PinYinModel<T>> newList = new List<PinYinModel<T>>();
            if (list == null) return newList;
            // Lower-case letters are shifted down by 32 to upper case, because FirstLetter holds
            // only upper-case letters or the markers.
            if (letter >= 'a' && letter <= 'z') letter = System.Convert.ToChar(letter - 32);
            for (int i = 0; i < list.Count; i++)
            {
                PinYinModel<T> v = list[i];
                if (v.FirstLetter.CompareTo(System.Convert.ToString(letter)) == 0)
                {
                    newList.Add(v);
                }
            }
            return newList;
        }
        /// <summary>
        /// 不要使用，请用(Generic.List)PinYinModel方式
        /// </summary>
        /// <param name="list"></param>
        /// <param name="letter"></param>
        /// <returns></returns>
        public static List<PinYinModel<object>> GetListByFirstLetter(List<string> list, char letter)
        {
            return GetListByFirstLetter<object>(ConvertToModelList(list), letter);
        }

        /// <summary>
        /// 把List string 转换为PinYinModel模式
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<PinYinModel<object>> ConvertToModelList(List<string> list)
        {
            List<PinYinModel<object>> newList = new List<PinYinModel<object>>();
            for (int i = 0; i < list.Count; i++)
            {
                PinYinModel<object> m = new PinYinModel<object>();
                // The FirstLetter setter derives the letter from the whole string, while TValue
                // keeps the original string.
                m.FirstLetter = list[i];
                m.TValue = list[i];
                newList.Add(m);
            }
            return newList;
        }
    }
}
