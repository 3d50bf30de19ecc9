using System;
using System.IO;
using System.Net;
using System.Text;

namespace Zenranix.Modeler.Utility
{
    /// <summary>
    /// Helpers for HttpWebRequest: the text of a response, and a request run without blocking.
    /// </summary>
    public static class HttpUtil
    {
        /// <summary>
        /// Reads the whole body in the response's character set (UTF-8 when it names none) and
        /// closes the response.
        /// </summary>
        public static string GetResponseText(HttpWebResponse response)
        {
            var encoding = string.IsNullOrEmpty(response.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(response.CharacterSet);
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream(), encoding))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Sends the request on a pool thread: writeRequest writes the body, then onResponse gets
        /// the response. Any failure on the way, also one thrown by onResponse, goes to onError.
        /// </summary>
        public static void DoRequestAsync(HttpWebRequest request, Action<Stream> writeRequest, Action<HttpWebResponse> onResponse, Action<Exception> onError)
        {
            request.BeginGetRequestStream(requestResult =>
            {
                try
                {
                    using (var stream = request.EndGetRequestStream(requestResult))
                        writeRequest(stream);

                    request.BeginGetResponse(responseResult =>
                    {
                        try
                        {
                            onResponse((HttpWebResponse)request.EndGetResponse(responseResult));
                        }
                        catch (Exception e)
                        {
                            onError(e);
                        }
                    }, null);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }, null);
        }
    }
}
