/*
 * Outcome of a request: data, HTTP status and any failure.
 */
using System.Net;

namespace Exceptions.Interfaces
{
    public interface IResult<T>
    {
        T Data { get; }
        HttpStatusCode Code { get; }
        Failure Failure { get; }
        bool Success { get; }
    }
}
