/*
 * Sends files and form data over HTTP and saves downloads to disk, reporting every result,
 * progress step and error through the events on one shared instance from getInstance. UploadFile,
 * DownloadFile, PostRequest and GetRequest each do their blocking network work on a new background
 * thread. The Async variants chain Begin/End callbacks instead: UploadFileAsync goes to
 * getResquestStream and then getResponseStream, and DownloadFileAsync goes straight to
 * getResponseStream. An HttpAsyncState object carries the data between those callbacks. Handlers
 * therefore run on worker or callback threads, not on the thread that started the call.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;
using System.Threading;
using System.Net.Cache;
using System.Text;


namespace ValnoLor
{
    /// <summary>
    /// HTTP工具包
    /// </summary>
    public class HttpToolKit
    {
        /// <summary>
        /// 上传响应消息事件代理
        /// </summary>
        public delegate void HttpUploadResponseMessage(string responseMsg);
        /// <summary>
        /// 上传响应消息事件
        /// </summary>
        public event HttpUploadResponseMessage uploadResponseMessage;
        /// <summary>
        /// 上传错误事件代理
        /// </summary>
        public delegate void HttpUploadError(Exception ex,string errorMsg);
        /// <summary>
        /// 上传错误事件
        /// </summary>
        public event HttpUploadError httpUploadError;
        /// <summary>
        /// 上传进度事件代理
        /// </summary>
        public delegate void HttpUploadProgress(float progress,int hashCode);
        /// <summary>
        /// 上传进度事件
        /// </summary>
        public event HttpUploadProgress httpUploadProgress;
        /// <summary>
        /// 下载错误事件代理
        /// </summary>
        public delegate void HttpDownloadError(Exception ex,string errorMsg);
        /// <summary>
        /// 下载错误事件
        /// </summary>
        public event HttpDownloadError httpDownloadError;
        /// <summary>
        /// 下载进度事件代理
        /// </summary>
        public delegate void HttpDownloadProgress(float progress,int hashCode,bool downCompleted);
        /// <summary>
        /// 下载进度事件
        /// </summary>
        public event HttpDownloadProgress httpDownloadProgress;
        /// <summary>
        /// HTTP POST连接错误事件代理
        /// </summary>
        public delegate void HttpPostError(Exception ex,string errorMsg);
        /// <summary>
        /// HTTP POST连接错误事件
        /// </summary>
        public event HttpPostError httpPostError;
        /// <summary>
        /// HTTP GET连接错误事件代理
        /// </summary>
        public delegate void HttpGetError(Exception ex,string errorMsg);
        /// <summary>
        /// HTTP GET连接错误事件
        /// </summary>
        public event HttpGetError httpGetError;
        /// <summary>
        /// HTTP POST回复事件代理
        /// </summary>
        public delegate void HttpPostResponse(string responseMsg,byte[] bytes);
        /// <summary>
        /// HTTP POST回复事件
        /// </summary>
        public event HttpPostResponse httpPostResponse;
        /// <summary>
        /// HTTP GET回复事件代理
        /// </summary>
        public delegate void HttpGetResponse(string responseMsg,byte[] bytes);
        /// <summary>
        /// HTTP GET回复事件
        /// </summary>
        public event HttpGetResponse httpGetResponse;
        #region 公共方法

        /// <summary>
        /// 上传文件到指定URL
        /// </summary>
        /// <param name="url">请求URL</param>
        /// <param name="filePath">上传文件的完整路径</param>
        /// <param name="saveName">上传文件保存的名字</param>
        /// <param name="cookies">Cookies集合，没有则可不填</param>
        public void UploadFile(string url, string filePath, string saveName, CookieCollection cookies = null, int timeOut = 600000)
        {
            // checkUploadArguments raises httpUploadError itself for an empty path or a missing
            // file, so this method only has to stop.
            if(!checkUploadArguments(filePath))
                return ;

            // The file is opened on the calling thread before the worker starts, so an open
            // failure throws to the caller and raises no event; after that the worker's finally
            // closes it.
            FileStream fs = new FileStream(filePath,FileMode.Open,FileAccess.Read);
            BinaryReader r=  new BinaryReader(fs);
            string strBoundary;
            byte[] boundaryBytes;
            // The part header and closing boundary are built here because their byte lengths must
            // be known to set ContentLength before the body is sent.
            byte[] postHeaderBytes = buildMultipartHeader(saveName, out strBoundary, out boundaryBytes);

            Thread postwebrequest = new Thread(new ThreadStart(()=>
                                                               {
                // Uri and request creation run inside the worker but outside its try, so a
                // malformed url is reported here and the file closed.
                HttpWebRequest request;
                try { request = (HttpWebRequest)WebRequest.Create(new Uri(url)); }
                catch(Exception ex) { if(httpUploadError != null) httpUploadError(ex,ex.ToString()); r.Close(); return ; }
                if(request == null)
                {
                    if(httpUploadError != null)
                    {
                        httpUploadError(new ArgumentException("创建HTTP上传时出错!"),"创建HTTP上传时出错!");
                        return ;
                    }
                }
                request.Method = "POST";
                // With write buffering off, HttpWebRequest needs ContentLength set before the
                // request stream is taken, and the bytes written must match that length exactly.
                request.AllowWriteStreamBuffering = false;
                request.Timeout = timeOut;
                if(cookies != null)
                {
                    request.CookieContainer = new CookieContainer();
                    request.CookieContainer.Add(cookies);
                }
                request.ContentType = "multipart/form-data; boundary="+strBoundary;
                // With a 15-digit tick string the boundary is 25 characters and the closing bytes
                // are 33, so a 10,000-byte file with a 150-byte header gives 10,183.
                long length = fs.Length+postHeaderBytes.Length+boundaryBytes.Length;
                request.ContentLength = length;
                try
                {
                    using(Stream requestStream = request.GetRequestStream())
                    {
                        // r.BaseStream is fs itself, so the file is read raw; writeMultipartBody
                        // sends the header, then the file in chunks, then the closing boundary.
                        writeMultipartBody(requestStream, r.BaseStream, postHeaderBytes, boundaryBytes, length, filePath);

                        // The reply is requested only after the whole body has been written; its
                        // first line is passed on through uploadResponseMessage.
                        WebResponse response = request.GetResponse();
                        if(response == null)
                        {
                            if(httpUploadError != null)
                            {
                                httpUploadError(new ArgumentException("获取服务器响应失败!"),"获取服务器响应失败!");
                                return ;
                            }
                        }
                        readUploadReply(response);
                    }
                }
                catch(Exception ex)
                {
                    if(httpUploadError != null)
                        httpUploadError(ex,ex.ToString());
                }
                finally
                {
                    // Runs after success, after a caught error and after the early return on a
                    // null response, so the file is closed in each of those cases.
                    fs.Dispose();
                    fs.Close();
                    r.Close();
                }
            }));
            // A background thread does not keep the process alive, so an upload still running when
            // the application exits is simply cut off.
            postwebrequest.IsBackground = true;
            postwebrequest.Start();
        }

        /// <summary>
        /// 从指定连接下载文件
        /// </summary>
        /// <param name="url">要下载的连接</param>
        /// <param name="saveFilePath">保存的文件夹路径</param>
        /// <param name="saveName">保存的文件名</param>
        public void DownloadFile(string url,string saveFilePath,string saveName)
        {
            if(!checkDownloadArguments(url, saveFilePath, saveName))
                return ;
            // The request is created on the caller's thread, so a malformed url throws here into
            // the catch below. Errors raised later inside the worker thread are caught there.
            try
            {
            var request = (HttpWebRequest)WebRequest.Create(new Uri(url));
            if(request == null)
            {
                if(httpDownloadError != null)
                    httpDownloadError(new ArgumentException("创建文件下载连接出错，下载URL不存在或不可用!"),"创建文件下载连接出错，下载URL不存在或不可用!");
                return ;
            }
                Thread t = new Thread(new ThreadStart(()=>
                {
                  try
                  {
                    // GetResponse blocks only this worker; the save path is joined with "/", so
                    // "C:/dl" and "a.zip" become "C:/dl/a.zip".
                    saveResponse(request.GetResponse(), saveFilePath + "/" + saveName, url);
                  }
                  catch(Exception ex)
                  {
                    if(httpDownloadError != null)
                        httpDownloadError(ex,ex.ToString());
                  }
                }));
                // Errors thrown inside the worker are reported by its own catch, not by the catch
                // around this block.
                t.IsBackground = true;
                t.Start();
            }
            catch(Exception ex)
            {
                if(httpDownloadError != null)
                    httpDownloadError(ex,ex.ToString());
            }
        }

        /// <summary>
        /// 异步从指定连接下载文件
        /// </summary>
        /// <param name="url">要下载的连接</param>
        /// <param name="saveFilePath">保存的文件夹路径</param>
        /// <param name="saveName">保存的文件名</param>
        public void DownloadFileAsync(string url,string saveFilePath,string saveName)
        {
            if(!checkDownloadArguments(url, saveFilePath, saveName))
                return ;
            try
            {
                // BeginGetResponse returns at once; getResponseStream later ends the request and,
                // because SaveFile is set, writes the body to the file.
                var request = (HttpWebRequest)WebRequest.Create(new Uri(url));
                request.BeginGetResponse(new AsyncCallback(getResponseStream), new HttpAsyncState { Request = request, Url = url, SaveFile = saveFilePath + "/" + saveName });
            }
            catch(Exception ex)
            {
                if(httpDownloadError != null)
                    httpDownloadError(ex,ex.ToString());
            }
        }

        /// <summary>
        /// 异步上传文件到指定URL
        /// </summary>
        /// <param name="url">请求URL</param>
        /// <param name="filePath">上传文件的完整路径</param>
        /// <param name="saveName">上传文件保存的名字</param>
        public void UploadFileAsync(string url,string filePath,string saveName)
        {
            if(!checkUploadArguments(filePath))
                return ;
            try
            {
                // SaveFile stays null, which is how getResponseStream tells an upload from a
                // download.
                HttpAsyncState state = new HttpAsyncState { FilePath = filePath };
                string strBoundary;
                // An out argument can target BoundaryBytes because it is a field of the state
                // object.
                state.PostHeaderBytes = buildMultipartHeader(saveName, out strBoundary, out state.BoundaryBytes);
                state.Request = (HttpWebRequest)WebRequest.Create(new Uri(url));
                state.Request.Method = "POST";
                state.Request.AllowWriteStreamBuffering = false;
                state.Request.ContentType = "multipart/form-data; boundary="+strBoundary;
                // The file's size is read now but its bytes are read later in getResquestStream,
                // so the file must keep this size until then for the written count to match
                // ContentLength.
                state.Request.ContentLength = new FileInfo(filePath).Length+state.PostHeaderBytes.Length+state.BoundaryBytes.Length;
                // getResquestStream writes the body and then starts BeginGetResponse with the same
                // state object.
                state.Request.BeginGetRequestStream(new AsyncCallback(getResquestStream), state);
            }
            catch(Exception ex)
            {
                if(httpUploadError != null)
                    httpUploadError(ex,ex.ToString());
            }
        }
        /// <summary>
        /// 请求POST方式
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="requestHeaderString">请求头信息</param>
        /// <param name="cookies">Cookies集合，没有则可以不填</param>
        public void PostRequest(string url,string requestHeaderString,CookieCollection cookies = null,int timeOut = 10000)
        {
            // Only empty strings stop here; a null url or body throws inside the try and is
            // reported through httpPostError.
            if(requestHeaderString == string.Empty||url==string.Empty)
                return ;
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(new Uri(url));
                if(request == null)
                {
                    if(httpPostError != null)
                        httpPostError(new ArgumentException("创建HTTP连接对象时出错"),"创建连接出错！");
                    return ;
                }
                request.Method = "POST";
                // NoCacheNoStore makes every post go to the server instead of being answered from
                // a cache.
                request.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
                // Without Expect100Continue the body follows the headers directly instead of
                // waiting for a 100 Continue reply.
                request.ServicePoint.Expect100Continue = false;
                request.Timeout = timeOut;
                // A null proxy makes the request connect directly, with no proxy lookup.
                request.Proxy = null;
                if(cookies != null)
                {
                    request.CookieContainer = new CookieContainer();
                    request.CookieContainer.Add(cookies);
                }
                request.AllowWriteStreamBuffering = false;//关闭缓冲区写
                request.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must be the UTF-8 byte count rather than the character count:
                // "a=中" is 3 characters but 5 bytes.
                byte[] headerBytes = System.Text.Encoding.UTF8.GetBytes(requestHeaderString);//获取String UTF8编码后
                request.ContentLength = headerBytes.Length;
                // The request is configured on the caller's thread; only the write and the wait
                // for the reply run in the worker.
                Thread t = new Thread(new ThreadStart(()=>
                                                      {
                    try
                    {
                        using(Stream stream = request.GetRequestStream())//获取请求流
                        {
                            stream.Write(headerBytes,0,headerBytes.Length);
                            // Not every runtime's request stream takes timeouts (it throws there).
                            if(stream.CanTimeout)
                            {
                            stream.ReadTimeout = timeOut;
                            stream.WriteTimeout = timeOut;
                            }
                            // request.Timeout bounds both GetRequestStream and this GetResponse.
                            var response = request.GetResponse();
                            if(response == null)
                            {
                                if(httpPostError != null)
                                {
                                    httpPostError(new ArgumentException("获取服务器响应失败!"),"获取服务器响应失败!");
                                    return ;
                                }
                            }
                            // The reply is decoded as UTF-8 whatever charset the server names, and
                            // the byte array passed on is that text encoded again, not the bytes
                            // as received.
                            string result = readReplyText(response);
                            if(httpPostResponse != null)
                                httpPostResponse(result,System.Text.Encoding.UTF8.GetBytes(result));
                        }
                    }
                    catch(System.Net.WebException webex)
                    {
                        // HttpWebRequest reports its own timeouts as a WebException with a Timeout
                        // status, so those arrive in this branch.
                        if(httpPostError != null)
                            httpPostError(webex,"服务器无响应，或请求地址出错！");
                    }
                    catch(System.TimeoutException tex)
                    {
                        if(httpPostError != null)
                            httpPostError(tex,"连接超时！");
                    }
                    catch(Exception ex)
                    {
                        if(httpPostError != null)
                            httpPostError(ex,"连接出错...");
                    }
                                                      }));
                t.IsBackground = true;
                t.Start();
            }
            catch(WebException webex)
            {
                // These catches cover failures before the worker starts, such as a malformed url
                // or an unsupported scheme.
                if(httpPostError != null)
                    httpPostError(webex,"服务器无响应，或请求地址出错！");
            }
            catch(TimeoutException tex)
            {
                if(httpPostError != null)
                    httpPostError(tex,"连接超时！");
            }
            catch(Exception ex)
            {
                if(httpPostError != null)
                    httpPostError(ex,"连接出错...");
            }
        }

        /// <summary>
        /// 请求GET方式
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="requestHeaderString">请求参数字符串（将被添加到URL的？之后，如：网址？(参数字符串)）</param>
        /// <param name="cookies">Cookies集合，没有则可以不填</param>
        public void GetRequest(string url,string requestHeaderString,CookieCollection cookies = null,int timeOut = 600000)
        {
            if(url == string.Empty || requestHeaderString == string.Empty)
                return ;
            try
            {
                Thread t = new Thread(new ThreadStart(()=>
                {
                    try
                    {
                        // The request is built inside the worker, so even a malformed url is
                        // reported through httpGetError from the worker thread.
                        var request = (HttpWebRequest)WebRequest.Create(new Uri(url + "?" + requestHeaderString));
                        if(request == null)
                        {
                            if(httpGetError != null)
                                httpGetError(new ArgumentException("创建HTTP连接对象时出错"),"创建连接出错！");
                            return ;
                        }
                        request.Method = "GET";
                        request.Timeout = timeOut;
                        request.AllowWriteStreamBuffering = false;//关闭缓冲区写
                        if(cookies != null)
                        {
                            request.CookieContainer = new CookieContainer();
                            request.CookieContainer.Add(cookies);
                        }
                        var response = request.GetResponse();
                        if(response == null)
                        {
                            if(httpGetError != null)
                                httpGetError(new ArgumentException("获取服务器响应失败!"),"获取服务器响应失败!");
                            return ;
                        }
                        string result = readReplyText(response);
                        if(httpGetResponse != null)
                            httpGetResponse(result,System.Text.Encoding.UTF8.GetBytes(result));
                    }
                    catch(System.Net.WebException)
                    {
                        // These branches report a new ArgumentException in place of the caught
                        // one, so handlers receive only a fixed message, not the original
                        // exception.
                        if(httpGetError != null)
                            httpGetError(new ArgumentException("获取服务器响应失败!"),"获取服务器响应失败!");
                        return ;
                    }
                    catch(System.TimeoutException)
                    {
                        if(httpGetError != null)
                            httpGetError(new ArgumentException("连接超时!"),"连接超时!");
                        return ;
                    }
                    catch(Exception)
                    {
                        if(httpGetError != null)
                            httpGetError(new ArgumentException("获取服务器响应失败!"),"获取服务器响应失败!");
                        return ;
                    }
                }));
                t.IsBackground = true;
                t.Start();

            }
            catch(Exception ex)
            {
                // Only failures in creating or starting the thread reach this catch.
                if(httpGetError != null)
                    httpGetError(ex,ex.ToString());
            }
        }

        #endregion 公共方法

        #region 私有方法

        /// <summary>
        /// 检查上传参数，出错时触发上传错误事件并返回false
        /// </summary>
        private bool checkUploadArguments(string filePath)
        {
            if(filePath == string.Empty)
            {
                if(httpUploadError != null)
                    httpUploadError(new ArgumentException("文件路径名称不能为空"),"文件路径名称不能为空！");
                return false;
            }

            // File.Exists returns false for null, so a null path is reported as a missing file.
            if(!File.Exists(filePath))
            {
                if(httpUploadError != null)
                    httpUploadError(new ArgumentException("未找到指定文件"),"没有找到要上传的文件！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查下载参数，出错时触发下载错误事件；只有URL为空时返回false
        /// </summary>
        private bool checkDownloadArguments(string url,string saveFilePath,string saveName)
        {
            if(url == string.Empty)
            {
                if(httpDownloadError != null)
                    httpDownloadError(new ArgumentException("要下载的文件URL不能为空!"),"要下载的文件URL不能为空!");
                return false;
            }
            if(saveFilePath == string.Empty || saveName == string.Empty)
            {
                if(httpDownloadError != null)
                    httpDownloadError(new ArgumentException("要保存的路径或文件名不能为空!"),"要保存的路径或文件名不能为空!");
            }
            return true;
        }

        /// <summary>
        /// 生成上传文件的multipart头和分隔符
        /// </summary>
        private byte[] buildMultipartHeader(string saveName, out string strBoundary, out byte[] boundaryBytes)
        {
            // The boundary is ten dashes followed by the current tick count in lowercase hex; the
            // file bytes are not searched for it.
            strBoundary = "----------"+DateTime.Now.Ticks.ToString("x");
            // The leading CRLF ends the file's data and the trailing "--" marks the end of the
            // whole multipart body; ASCII suffices because the boundary holds only dashes and hex
            // digits.
            boundaryBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--"+strBoundary+"--\r\n");
            StringBuilder sb = new StringBuilder();

            // The body has a single part, named "file", with saveName as its file name.
            sb.Append("--");
            sb.Append(strBoundary);
            sb.Append("\r\n");
            sb.Append("Content-Disposition: form-data; name=\"");
            sb.Append("file");
            sb.Append("\"; filename=\"");
            sb.Append(saveName);
            sb.Append("\"");
            sb.Append("\r\n");
            sb.Append("Content-Type: ");
            sb.Append("application/octet-stream");
            sb.Append("\r\n");
            // The empty line formed by two CRLFs separates the part headers from the file bytes
            // that follow.
            sb.Append("\r\n");
            string strPostHeader = sb.ToString();
            // Encoded as UTF-8, so a non-ASCII saveName can make the header longer in bytes than
            // in characters, and the byte count is what enters ContentLength.
            return System.Text.Encoding.UTF8.GetBytes(strPostHeader);
        }

        /// <summary>
        /// 写出上传的multipart正文：头、文件内容、结束分隔符，并报告上传进度
        /// </summary>
        private void writeMultipartBody(Stream requestStream, Stream file, byte[] postHeaderBytes, byte[] boundaryBytes, long length, string filePath)
        {
            int bufferLength= 4096;
            byte[] buffer = new byte[bufferLength];
            long temp = 0;
            // The header goes first; it is counted in length but not in the progress numerator.
            requestStream.Write(postHeaderBytes,0,postHeaderBytes.Length);
            int size =0;//实际读取字节大小
            // Read returns 0 only at the end of the file, which ends the loop.
            while((size = file.Read(buffer,0,bufferLength))>0)
            {
                requestStream.Write(buffer,0,size);
                buffer.Initialize();
                temp += size;
                if(httpUploadProgress != null)
                    httpUploadProgress(temp*1f/length,filePath.GetHashCode());
            }

            requestStream.Write(boundaryBytes,0,boundaryBytes.Length);
        }

        /// <summary>
        /// 读取上传后服务器的回复
        /// </summary>
        private void readUploadReply(WebResponse response)
        {
            using(Stream s = response.GetResponseStream())
            {
                using(StreamReader reader = new StreamReader(s))
                {
                    // Only the first line of the reply is read; ReadLine returns null if the body
                    // is empty.
                    string line = reader.ReadLine();
                    if(uploadResponseMessage != null)
                        uploadResponseMessage(line);
                }
            }
        }

        /// <summary>
        /// 读取POST或GET的回复全文（UTF-8）
        /// </summary>
        private static string readReplyText(WebResponse response)
        {
            using(Stream s = response.GetResponseStream())
            {
                StringBuilder sbResult = new StringBuilder();//读取返回值
                int bufferLength = 4096;
                int size= 0;//实际读取字节大小
                byte[] buffer = new byte[bufferLength];
                // The decoder keeps the bytes of a multibyte UTF-8 character split across a chunk
                // border until the next chunk completes it.
                Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
                // Sized with GetMaxCharCount so that the characters decoded from one full chunk
                // always fit.
                char[] chars = new char[System.Text.Encoding.UTF8.GetMaxCharCount(bufferLength)];
                while((size = s.Read(buffer,0,bufferLength))>0)
                {
                    // GetChars returns how many characters it wrote, and only that many are
                    // appended.
                    sbResult.Append(chars,0,decoder.GetChars(buffer,0,size,chars,0));//将返回的文本转为UTF8格式
                    buffer.Initialize();
                }
                return sbResult.ToString();
            }
        }

        /// <summary>
        /// 把下载的回复保存到文件，并报告下载进度和完成
        /// </summary>
        private void saveResponse(WebResponse response, string saveFile, string url)
        {
            // Progress below is total over this length, so 8,192 bytes of a 16,384-byte body
            // reports 0.5.
            long contentLength = response.ContentLength;
            using(Stream srm = response.GetResponseStream())
            {
                long total = 0;
                int read_Bytes = 0;
                int bufferLength = 4096;
                byte[] buffer = new byte[bufferLength];
                // FileMode.Create replaces an existing file, and the target folder must already
                // exist.
                using (FileStream fs = new FileStream(saveFile, FileMode.Create, FileAccess.ReadWrite))
                {
                    while ((read_Bytes=srm.Read(buffer, 0, bufferLength))>0)
                    {
                        fs.Write(buffer, 0, read_Bytes);
                        total += read_Bytes;
                        buffer.Initialize();

                        if (httpDownloadProgress != null)
                            httpDownloadProgress(total * 1.0f / contentLength, url.GetHashCode(), false);
                    }
                }
                // The completion event comes after the file stream has been closed, so a handler
                // can open the file straight away.
                if (httpDownloadProgress != null)
                    httpDownloadProgress(1, url.GetHashCode(), true);
            }
        }

        /// <summary>
        /// 异步获取请求流的回调
        /// </summary>
        /// <param name="ar"></param>
        private void getResquestStream(IAsyncResult ar)
        {
            // Runs when the request stream is ready; Request.ContentLength serves as the total for
            // upload progress.
            HttpAsyncState state = (HttpAsyncState)ar.AsyncState;
            try
            {
                // EndGetRequestStream rethrows any connection failure, which the catch reports as
                // an upload error.
                using(Stream requestStream = state.Request.EndGetRequestStream(ar))
                using(FileStream fs = new FileStream(state.FilePath,FileMode.Open,FileAccess.Read))
                {
                    writeMultipartBody(requestStream, fs, state.PostHeaderBytes, state.BoundaryBytes, state.Request.ContentLength, state.FilePath);
                }
                // The response is requested only after the using blocks have closed the request
                // stream and the file, so the body is complete by then.
                state.Request.BeginGetResponse(new AsyncCallback(getResponseStream), state);
            }
            catch(Exception ex)
            {
                if(httpUploadError != null)
                    httpUploadError(ex,ex.ToString());
            }
        }
        /// <summary>
        /// 异步获取回复流的回调：下载时写入文件，上传时读取服务器回复
        /// </summary>
        /// <param name="ar"></param>
        private void getResponseStream(IAsyncResult ar)
        {
            // Both async paths end here; the same state object that started the request is read
            // back from the async result.
            HttpAsyncState state = (HttpAsyncState)ar.AsyncState;
            try
            {
                WebResponse response = state.Request.EndGetResponse(ar);
                // A null SaveFile means an upload, so only its first reply line is read; a
                // download is written to disk instead.
                if(state.SaveFile == null)
                    readUploadReply(response);
                else
                    saveResponse(response, state.SaveFile, state.Url);
            }
            catch(Exception ex)
            {
                // The error goes to the event of the operation that failed.
                if(state.SaveFile == null)
                {
                    if(httpUploadError != null)
                        httpUploadError(ex,ex.ToString());
                }
                else if(httpDownloadError != null)
                    httpDownloadError(ex,ex.ToString());
            }
        }

        /// <summary>
        /// 异步请求在回调之间传递的状态，SaveFile为空时是上传
        /// </summary>
        private class HttpAsyncState
        {
            /// <summary>
            /// Request is used by both directions; Url and SaveFile are set only for downloads, and
            /// FilePath and the two byte arrays only for uploads.
            /// </summary>
            public HttpWebRequest Request;
            public string Url;
            public string SaveFile;
            public string FilePath;
            public byte[] PostHeaderBytes;
            public byte[] BoundaryBytes;
        }

        #endregion 私有方法
        #region 内部成员

        /// <summary>
        /// 单例对象
        /// </summary>
        private static HttpToolKit instance;


        /// <summary>
        /// 私有化构造函数
        /// </summary>
        private HttpToolKit()
        {
        }
        #endregion 内部成员
        #region 单例
        /// <summary>
        /// The instance is created on the first call and returned on every later one, so all
        /// callers share one set of event subscribers.
        /// </summary>
        public static HttpToolKit getInstance()
        {
            if(instance == null)
                instance = new HttpToolKit();

            return instance;
        }

        #endregion 单例
    }
}
