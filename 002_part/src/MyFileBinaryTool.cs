/*
 * Static helpers that write a byte array to a given file path and read a text file back as one
 * string; callers supply the full paths.
 */
using UnityEngine;
using System;
using System.IO;
/// <summary>
///  当前管理器用户对文件读取的操作，
///  具体的文件名称业务内容。以及文件放置的文件夹路径由外界控制
///  
///  本系统只管文件，不管文件目录！
/// </summary>
public abstract class MyFileBinaryTool{

  /// <summary>
  /// Any existing file is deleted and then recreated. Only the write itself sits inside the try, so
  /// a failure in File.Delete or in opening the stream reaches the caller as an exception, while a
  /// failed write logs and returns false.
  /// </summary>
  public static  bool WriteBytesToLocalFile(string path,byte[] bytes) {
        //如果文件存在则先删除文件
      if (File.Exists(path))
        {
            File.Delete(path);
        }

        using (FileStream fs = new FileStream(path, FileMode.Create))
        {
            using (BinaryWriter bw = new BinaryWriter(fs))
            {
                try
                {
                    bw.Write(bytes);
                    Debug.LogWarning("向本地写入资源信息文件成功！");
                    return true;
                }
                catch (Exception e)
                {
                    Debug.LogError("向本地写入资源信息文件时出错：" + e.Message);
                    return false;
                }
            }
        }
    }

  public static string ReadInfoFromLocalFile(string filePath)
  {
      if (!File.Exists(filePath))
      {
          return string.Empty;
      }

      //从本地中读取文件，一次读取一行，并保存到 sb 中；
      using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
      {
          //StreamReader是一个专门用来读取文本文件的类  
          using (StreamReader sr = new StreamReader(fs))
          {
              System.Text.StringBuilder sb = new System.Text.StringBuilder();
              string line = null;
              // ReadLine drops line breaks and the lines are joined with nothing between them, so
              // a file holding "a" and "b" on two lines returns "ab". A missing file returns an
              // empty string.
              while ((line = sr.ReadLine()) != null)
              {
                  sb.Append(line);
              }
              return sb.ToString();
          }
      }
  }

}
