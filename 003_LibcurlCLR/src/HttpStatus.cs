/*
 * Names HTTP status codes by their numeric values, plus two values below the HTTP range for a user
 * stop and a general error, so an integer status can be cast straight to a member.
 */
namespace LibcurlCLR
{
    public enum HttpStatus
    {
        /// <summary>
        /// Negative and zero values lie below every HTTP code, so they never collide with a real
        /// server status.
        /// </summary>
        kStopedByUser = -1,
        kError = 0,
        kContinue = 100,
        kSwitchingProtocols = 101,

        /// <summary>
        /// Each group keeps its HTTP class digit, and casting a code not listed, such as 418, still
        /// compiles and yields an unnamed enum value.
        /// </summary>
        kOK = 200,
        kCreated = 201,
        kAccepted = 202,
        kNonAuthoritativeInformation = 203,
        kNoContent = 204,
        kResetContent = 205,
        kPartialContent = 206,

        kMultipleChoices = 300,
        kMovedPermanently = 301,
        kFound = 302,
        kSeeOther = 303,
        kNotModified = 304,
        kUseProxy = 305,
        kUnused = 306,
        kTemporaryRedirect = 307,

        kBadRequest = 400,
        kUnauthorized = 401,
        kPaymentRequired = 402,
        kForbidden = 403,
        kNotFound = 404,
        kMethodNotAllowed = 405,
        kNotAcceptable = 406,
        kProxyAuthenticationRequired = 407,
        kRequestTimeout = 408,
        kConflict = 409,
        kGone = 410,
        kLengthRequired = 411,
        kPreconditionFailed = 412,
        kRequestEntityTooLarge = 413,
        kRequestUriTooLarge = 414,
        kUnsupportedMediaType = 415,
        kRequestedRangeNotSatisfiable = 416,
        kExpectationFailed = 417,

        kInternalServerError = 500,
        kNotImplemented = 501,
        kBadGateway = 502,
        kServiceUnavailable = 503,
        kGatewayTimeout = 504,
        kHTTPVersionNotSupported = 505
    };
}
