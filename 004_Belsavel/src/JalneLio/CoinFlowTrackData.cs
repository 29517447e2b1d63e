/*
 * Holds one coin flow tracking record: channel, action, joined item id lists, name, item amount
 * and coins.
 */
namespace Belsavel.JalneLio
{
    public class CoinFlowTrackData : JalneLioTrackData
    {
        public string Channel { get; set; }
        public string Action { get; set; }
        public string ItemId { get; set; }
        public string ItemId2 { get; set; }
        public string Name { get; set; }
        public int Amount { get; set; }
        public int Coins { get; set; }
    }
}
