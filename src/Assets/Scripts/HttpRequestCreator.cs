using System;
using System.Net;

namespace Assets.Scripts
{
    /// <summary>
    /// Creates the web requests for http addresses, with the default proxy settings.
    /// </summary>
    public class HttpRequestCreator : IWebRequestCreate
    {
        public WebRequest Create(Uri uri)
        {
            return WebRequest.CreateHttp(uri);
        }
    }
}
