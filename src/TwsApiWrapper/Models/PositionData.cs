/*
 * Flat position record with account, symbol, volume, currency and security type; the string
 * members start as null.
 */
namespace TwsApiWrapper.Models
{
    public class PositionData
    {
        public string Account { get; set; } = null;
        public string Symbol { get; set; } = null;
        public decimal Volume { get; set; }
        public string Currency { get; set; } = null;
        public string SecType { get; set; } = null;
    }
}
