/// <summary>
/// Names three kinds of HTTP failure: request timeout, no server response, or any other error.
/// </summary>
public enum MELMEVIKHttpExceptionEnum
{
    REQUEST_TIMEOUT,
    SERVER_NO_RESPONSE,
    OTHER_ERROR
}
