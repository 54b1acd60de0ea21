using System.Net;
using Exceptions.Interfaces;

namespace Exceptions.Result
{
    /// <summary>
    /// Succeeds when no Failure is set.
    /// </summary>
    public class Result<T> : IResult<T>
    {
        public T Data { get; set; }
        public HttpStatusCode Code { get; set; }
        public Failure Failure { get; set; }
        public bool Success { get { return Failure == null; } }
    }
}
