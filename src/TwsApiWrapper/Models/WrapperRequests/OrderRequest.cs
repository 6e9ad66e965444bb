/*
 * A contract and an order submitted together as one request.
 */
using IBApi;

namespace TwsApiWrapper.Models.WrapperRequests
{
    public class OrderRequest
    {
        public Contract Contract { get; set; }
        public Order Order { get; set; }
    }
}
