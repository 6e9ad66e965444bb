/*
 * Keeps the positions that TWS reports after a positions subscription, keyed by account, symbol,
 * currency and security type, with each report replacing the previous one for its key. Every
 * report also goes into a second store of changes, which GetUpdatedPositionsDataJson empties as it
 * reads, so callers can poll only what changed. The end notice of the first batch sets a flag that
 * callers can check.
 */
using System.Collections.Concurrent;
using System.Linq;
using Logging;
using TwsApiWrapper.Models;
using TwsApiWrapper.Models.Messages;

namespace TwsApiWrapper
{
    /// <summary>
    /// Keeps the positions, per account and contract, while subscribed.
    /// </summary>
    internal class PositionsClass
        : ApiClientBase
    {
        /// <summary>
        /// Set by subscribing and cleared by unsubscribing; it is only used to refuse an
        /// unsubscribe without a subscription.
        /// </summary>
        private bool _subscribed;
        /// <summary>
        /// Reset on each subscribe and set by the end notice of the initial batch.
        /// </summary>
        private bool _allInitialPositionsReceived;
        //-------------------------------------------
        private readonly ConcurrentDictionary<string, PositionData> _positions = new ConcurrentDictionary<string, PositionData>();
        /// <summary>
        /// Positions changed since the updates were last read.
        /// </summary>
        private readonly ConcurrentDictionary<string, PositionData> _updatedPositions = new ConcurrentDictionary<string, PositionData>();
        //-------------------------------------------
        public PositionsClass(TwsEventAdapter client, ILogger logger)
            : base(client, logger)
        {
            Client.Position += PositionReceived;
            Client.PositionEnd += PositionEnded;
        }
        //-------------------------------------------
        public bool SubscribeToPositions()
        {
            if (!IsConnected())
            {
                Logger?.LogWarning("Not connected, positions are not requested");
                return false;
            }

            // Reset before the request goes out so the flag can't reflect an earlier batch.
            _allInitialPositionsReceived = false;
            _subscribed = true;
            Client.ClientSocket.reqPositions();
            return true;
        }
        //-------------------------------------------
        public bool UnsubscribeFromPositions()
        {
            if (!_subscribed)
            {
                Logger?.LogWarning("Positions are not subscribed");
                return false;
            }

            _subscribed = false;
            // Stored positions stay after unsubscribing until ClearAllData removes them.
            Client?.ClientSocket?.cancelPositions();
            return true;
        }
        //-------------------------------------------
        public bool AllInitialPositionsReceived() => _allInitialPositionsReceived;
        //-------------------------------------------
        /// <summary>
        /// Gives the positions changed since the last call, and forgets them as changed.
        /// </summary>
        public bool GetUpdatedPositionsDataJson(out string json)
        {
            // Each key in the snapshot is removed as it is read; a key removed in between gives
            // null and is dropped, and a position reported after its removal stays listed for the
            // next call.
            var updated = _updatedPositions.Keys.Select(key => _updatedPositions.TryRemove(key, out var position) ? position : null).Where(position => position != null).ToList();
            json = JsonSerializer.Serialize(updated);
            return true;
        }
        //-------------------------------------------
        public bool GetPositionsDataJson(string account, string secType, out string json)
        {
            // Matches account and security type exactly; no match gives an empty list, still with
            // true.
            json = JsonSerializer.Serialize(_positions.Values.Where(position => position.Account == account && position.SecType == secType).ToList());
            return true;
        }
        //-------------------------------------------
        public bool GetPositionDataJson(string account, string symbol, string currency, string secType, out string json)
        {
            json = null;
            if (!_positions.TryGetValue(Key(account, symbol, currency, secType), out var position))
            {
                Logger?.LogWarning($"No position of {symbol}/{currency}/{secType} in account {account}");
                return false;
            }

            json = JsonSerializer.Serialize(position);
            return true;
        }
        //-------------------------------------------
        public bool ClearAllData()
        {
            _positions.Clear();
            _updatedPositions.Clear();
            return true;
        }
        //-------------------------------------------
        private static string Key(string account, string symbol, string currency, string secType) => $"{account}/{symbol}/{currency}/{secType}";
        //-------------------------------------------
        #region Events

        private void PositionReceived(string account, PositionMessage message)
        {
            // Missing contract fields stay null, and Key renders them as empty text: account ACC
            // with only symbol ABC known gives "ACC/ABC//". The position size is cast to decimal.
            var position = new PositionData
            {
                Account = account,
                Symbol = message.Contract?.Symbol,
                Volume = (decimal)message.Position,
                Currency = message.Contract?.Currency,
                SecType = message.Contract?.SecType
            };
            var key = Key(account, position.Symbol, position.Currency, position.SecType);
            // Listed as an update before it shows, so a position read is already in the updates.
            _updatedPositions[key] = position;
            _positions[key] = position;
        }
        //-------------------------------------------
        private void PositionEnded()
        {
            _allInitialPositionsReceived = true;
        }
        //-------------------------------------------
        #endregion // Events
        //-------------------------------------------
    }
}
