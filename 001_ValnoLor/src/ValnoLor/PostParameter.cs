using System.Collections.Generic;
using System.Net;

namespace ValnoLor
{
    /// <summary>
    /// 生成Web Post请求参数
    /// </summary>
    public class PostParameter
    {
        Queue<MyDictionary> pmsQueue;
        public void AddField(string key, string value)
        {
            // The queue is created on the first add, so an instance with no fields prints as an
            // empty string.
            if (pmsQueue == null) pmsQueue = new Queue<MyDictionary>();
            MyDictionary pms = new MyDictionary();
            pms.Key = key;
            pms.Value = value;
            pmsQueue.Enqueue(pms);
        }
        public override string ToString()
        {
            string result = string.Empty;
            if (pmsQueue == null) return result;
         

            // Pairs are joined in the order they were added. Keys and values are URL-encoded (UTF-8),
            // so '&' or '=' inside them does not change how the string splits.
            foreach (MyDictionary p 
                in pmsQueue)
            {
                // A first pair whose key and value are both empty leaves result empty, so the next
                // pair gets no leading '&'.
                if (result == string.Empty) result = WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value);
                else
                    result += "&" + WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value);
            }
            return result;
        }
        public string Serialze()
        {
            return ToString();
        }
    }
}
