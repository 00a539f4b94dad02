// Part of the portal stand-in: the old e-filing portal's pages for the signing jobs (DSC
// registration, Form 15G/H, Form 61A, TDS returns, password reset). See OldPortal.cs.
using Microsoft.AspNetCore.Routing;

namespace Portal.Hosts
{
    public partial class OldPortal
    {
        static void MapSigning(RouteGroupBuilder g)
        {
        }
    }
}
