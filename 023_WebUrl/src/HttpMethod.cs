namespace WebUrl
{
    /// <summary>
    /// Http 請求方式
    /// </summary>
    public enum HttpMethod
    {
        Get,
        Post,
        Put,
        Delete
    }
}
