/*
 * Names a few HTTP status codes by their standard numeric values.
 */
namespace JalneTo.Service.Utility
{
    public enum HttpStatusCode
    {
        OK = 200,
        BadRequest = 400,
        UnAuthorized = 401,
        NotFound = 404,
        Conflict = 409,
        InternalServer = 500
    }
}
