/*
 * Computes MD5 digests of either a string, taken as bytes in a chosen encoding with UTF-8 as the
 * default, or a file's raw contents. Each digest byte is formatted with stringFormat and the
 * results are concatenated.
 */
using System.Security.Cryptography;
using System.Text;
using System.IO;


namespace ValnoLor
{
    public class MD5ToolKit
    {
        /// <summary>
        /// 获取一个字符串的MD5值
        /// </summary>
        /// <param name="msg">要加密的字符串</param>
        /// <returns>MD5值</returns>
        /// <param name="unencoder">编码</param>
        /// <param name="stringFormat">加密后的数字格式化方式</param>
        public static string GetMD5FromString(string msg,Encoding unencoder = null,string stringFormat = "x2")
        {
            StringBuilder sb = new StringBuilder();
            if(unencoder == null)
                unencoder = Encoding.UTF8;

            using(MD5 md5 = MD5.Create())
            {
                // The encoding decides which bytes are hashed, so a non-ASCII string yields
                // different digests under UTF-8 and other encodings.
                byte[] output = md5.ComputeHash(unencoder.GetBytes(msg));
                md5.Clear();
                for(int i = 0;i < output.Length;i++)
                {
                    // "x2" writes two lowercase hex digits for each byte, giving 32 characters for
                    // the 16-byte digest; "x" would drop leading zeros and vary the length.
                    sb.Append(output[i].ToString(stringFormat));
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// 获取文件的MD5值
        /// </summary>
        /// <param name="filepath">文件所在位置</param>
        /// <param name="unencoder">文件编码</param>
        /// <param name="stringFormat">加密后的数字格式化方式</param>
        /// <returns></returns>
        public static string GetMD5FromFile(string filepath,Encoding unencoder = null,string stringFormat = "x2")
        {
            StringBuilder sb = new StringBuilder();
            if(unencoder == null)
                unencoder = Encoding.UTF8;
            // A missing file gives null, while an existing empty file gives the digest of empty
            // input.
            if(!File.Exists(filepath))
                return null;
            using(MD5 md = MD5.Create())
            {
                using(FileStream fs = File.OpenRead(filepath))
                {
                    // The file stream is hashed as raw bytes, with no text decoding.
                    byte[] output = md.ComputeHash(fs);
                    md.Clear();
                    for(int i = 0;i < output.Length;i++)
                    {
                        sb.Append(output[i].ToString(stringFormat));
                    }
                }

            }
            return sb.ToString();
        }
    }
}
