/*
 * Holds the outcome of one request: success flag, status, body text, error text and headers.
 */
namespace LibcurlCLR
{
    using System.Collections.Generic;

    public class ResponseInfo
    {
        public bool IsSuccess;
        public HttpStatus Status;
        public string Content;
        public string ErrorMsg;
        public Dictionary<string, string> Headers;
    }
}
