namespace ContractManager.Utilities.Common
{
    /// <summary>
    /// Names the shape of an answer for the API docs (ResponseType): the same body as ApiResult.
    /// </summary>
    public class SwaggerApiResult<T> : ApiResult<T>
    {
    }
}
