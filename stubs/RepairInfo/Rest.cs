// Stands in for the REST endpoints of the repair-information server.
using System.Net;

namespace RepairInfo
{
    static class Rest
    {
        public static void Handle(HttpListenerContext ctx)
        {
            ctx.Response.StatusCode = 404;
        }
    }
}
