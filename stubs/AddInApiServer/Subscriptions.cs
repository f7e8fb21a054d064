// Stand-in for the subscription service: a billing service, so it answers every signed-in user with no
// payment method (unpaid); a request without the auth cookies is refused.
using System.Linq;

namespace AddInApiServer
{
    public sealed class Subscriptions
    {
        public ApiReply Handle(ApiRequest request)
        {
            if (request.Cookies.Count == 0)
                return ApiReply.Json(401, "{\"error\":\"not_authorized\"}");
            return request.Method == "GET" && request.Path == "subscription"
                ? ApiReply.Json(200, "{\"paymentMethod\":\"\"}")
                : ApiReply.Json(404, "{}");
        }
    }
}
