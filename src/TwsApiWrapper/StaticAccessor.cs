using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Timers;
using App.Controls;
using IBApi;
using Localization;
using Logging;
using TwsApiWrapper.Models;
using TwsApiWrapper.Models.Messages;
using TwsApiWrapper.Models.WrapperResponses;

namespace TwsApiWrapper
{
	/// <summary>
	/// Static class, which represents all functions exposed by the wrapper DLL
	/// </summary>
	public class StaticAccessor : LogManager
	{
		private const int START_REQ_ID = 1;

		private const int IN_PROGRESS_ID = 2;

		private const int DATA_EXISTS_ID = 3;

		private const int NOT_RETURNED_ID = 4;

		/// <summary>
		/// How long class should keep the error messages during the time and with what amount of error messages
		/// </summary>
		private const int MAX_ERRORS_COUNT = 100;
		private const int MAX_PAST_DAYS = 1000;

		private const string TWS_CONNECTION_EX_TEXT = "Exception occurred while trying to connect to TWS";

		/// <summary>
		/// Bounded queue, that stores errors that could be useful for the platform
		/// </summary>
		private static readonly BoundedQueue<ErrorMessage> Errors = new BoundedQueue<ErrorMessage>(MAX_ERRORS_COUNT);
		/// <summary>
		/// Data buffer which will be used to access OrdeStatus detailed information, when invalid orderId returned and to run reqExecutions
		/// </summary>
		private static readonly ConcurrentDictionary<int, int> OrderStatusDataBrokerToTwsRequests = new ConcurrentDictionary<int, int>();

		/// <summary>
		/// Singnal for IB TWS messages processing
		/// </summary>
		private static readonly EReaderMonitorSignal IBSignal = new EReaderMonitorSignal();

		/// <summary>
		/// Timer to check if we are still connected to the IB TWS
		/// </summary>
		private static readonly Timer IBConnectionCheckTimer = new Timer()
		{
			Interval = 1000
		};

		private static EReader IBReader;
		private static System.Threading.CancellationTokenSource IBReaderCancellationTokenSource;
		/// <summary>
		/// Wrapper for IB events
		/// </summary>
		private static TwsEventAdapter WrapperEvents;
		/// <summary>
		/// Connection state
		/// </summary>
		private static bool IsConnectionActive;
		private static readonly object SessionLock = new object();
		private static int? CurrentSessionClientId;
		/// <summary>
		/// Ticker class for requesting and storing market data TickByTick data
		/// </summary>
		private static TickerClass Ticker;
		/// <summary>
		/// Contracts class for requesting and storing contract details
		/// </summary>
		private static ContractsClass Contracts;
		/// <summary>
		/// General Orders class for Orders placement and status information
		/// </summary>
		private static GeneralOrdersClass GeneralOrders;
		/// <summary>
		/// Executions class for requesting and storing execution details
		/// </summary>
		private static ExecutionsClass Executions;
		/// <summary>
		/// Positions class for requesting and storing positions data
		/// </summary>
		private static PositionsClass Positions;
		/// <summary>
		/// Account summary class for requesting and storing account summary
		/// </summary>
		private static AccountSummaryManager AccountSummary;

		static StaticAccessor()
		{
			IBConnectionCheckTimer.Elapsed += IbConnectionCheckTimerOnElapsed;
		}

		/// <summary>
		/// Perform all steps to connect an API client to the TWS or IB Gateway
		/// </summary>
		/// <param name="host">Host name or IP-address of TWS or Ib Gateway connection, If it is null then localhost 127.0.0.1 is used</param>
		/// <param name="port">Port the TWS or IB Gateway is connected with</param>
		/// <param name="clientId">Unique number of this connection, TWS or ibGateway</param>
		/// <param name="logDirectory">Log directory path</param>
		/// <param name="writeLogToStdOut">If set to true, all class log records will be written to Console.Out instead off log file</param>
		/// <param name="errorCode">Error code if the connection couldn't be established</param>
		/// <param name="errorDescription">Erro message if the connection couldn't be established</param>
		/// <returns>True if we were able to successfully connect to the specified destination, otherwise false</returns>
		public static bool Connect(string host, int port, int clientId, string logDirectory, bool writeLogToStdOut, out int errorCode, out string errorDescription)
		{
			// Error codes: 0 success, 1 logging could not start, 2 eConnect threw, 3 socket not
			// connected after eConnect, 4 connection never became active after the reader started.
			errorCode = 0;
			errorDescription = null;

			try
			{
				// Each client id gets its own log subfolder, so sessions with different client ids
				// log separately. An empty or null directory passes null to LogManager.
				var specifiedLogDirectoryPath = string.IsNullOrEmpty(logDirectory) ? null : Path.Combine(logDirectory, clientId.ToString());

				// Logging is set up again on every call, even when already connected. Any failure
				// here returns before the socket is touched.
				LogManager.Initialize(typeof(StaticAccessor), specifiedLogDirectoryPath, writeLogToStdOut);
			}
			catch (Exception ex)
			{
				errorCode = 1;
				errorDescription = "Error while initializing logging" + Environment.NewLine + ex.Format(StringTable.ResourceString12(), 30);

				LogManager.Shutdown();

				return false;
			}

			// When already connected, nothing is rebuilt and the existing session and managers
			// stay as they are.
			if (!IsConnected())
			{
				LogManager.rootLogger?.Debug("Starting connection process.");

				// A fresh adapter is made for each new connection. The error handler is attached
				// to it before eConnect, so errors raised while connecting still reach the Errors
				// queue.
				WrapperEvents = new TwsEventAdapter(IBSignal);
				WrapperEvents.Error += EventsWrapperOnErrorReceived;

				// GeneralOrders is built before eConnect, unlike the other managers, because
				// WaitTillConnectionActive below is called on it. The other managers are only
				// built once that wait succeeds.
				GeneralOrders = new GeneralOrdersClass(WrapperEvents, LogManager.GetLogger(typeof(GeneralOrdersClass)));

				var errorOccurred = false;
				try
				{
					WrapperEvents.ClientSocket.eConnect(host, port, clientId);
				}
				catch (Exception ex)
				{
					errorCode = 2;
					errorDescription = TWS_CONNECTION_EX_TEXT + Environment.NewLine + ex.Format(StringTable.ResourceString12(), 30);

					LogManager.rootLogger?.Error("Exception while trying to establish a connection", ex);

					errorOccurred = true;
				}

				// eConnect can return without throwing and still leave the socket disconnected, so
				// the state is checked separately.
				if (!errorOccurred && !IsConnected())
				{
					errorCode = 3;

					errorDescription = "IbClient is not connected after connection process";
					LogManager.rootLogger?.Error(errorDescription);

					errorOccurred = true;
				}

				if (errorOccurred)
				{
					// Nothing has started yet on this path, so only the log is flushed and no
					// session teardown is needed.
					LogManager.FlushFileAppender();

					return false;
				}

				// IsConnectionActive must be set before the wait below. Otherwise CloseSession on
				// the failure branch would skip the teardown of the reader, timer and socket.
				CurrentSessionClientId = clientId;
				IsConnectionActive = true;

				// The reader is started only after the socket is confirmed connected. Its messages
				// are handled by IbConnectionAction on a worker task.
				IBReader = new EReader(WrapperEvents.ClientSocket, IBSignal);
				IBReader.Start();
				// Any token source left from an earlier session is cancelled before being
				// replaced. The token only stops the task if it is cancelled before the task
				// starts; the loop itself ends when the socket disconnects.
				IBReaderCancellationTokenSource?.Cancel();
				IBReaderCancellationTokenSource = new System.Threading.CancellationTokenSource();
				System.Threading.Tasks.Task.Run(IbConnectionAction, IBReaderCancellationTokenSource.Token);

				// The connection check starts only after the reader is running, so the
				// reqCurrentTime pings it sends are processed.
				IBConnectionCheckTimer.Start();

				if (GeneralOrders.WaitTillConnectionActive())
				{
					Ticker = new TickerClass(WrapperEvents, LogManager.GetLogger(typeof(TickerClass)));
					Contracts = new ContractsClass(WrapperEvents, LogManager.GetLogger(typeof(ContractsClass)));
					Executions = new ExecutionsClass(WrapperEvents, LogManager.GetLogger(typeof(ExecutionsClass)));
					Positions = new PositionsClass(WrapperEvents, LogManager.GetLogger(typeof(PositionsClass)));
					AccountSummary = new AccountSummaryManager(WrapperEvents, LogManager.GetLogger(typeof(AccountSummaryManager)));

					LogManager.rootLogger?.Debug("Connection is active.");
				}
				else
				{
					errorCode = 4;

					errorDescription = "Connection is not active. Closing session.";
					LogManager.rootLogger?.Error(errorDescription);

					// This closes the session but keeps the order statuses already received.
					CloseSession(false);

					return false;
				}
			}
			else
			{
				// We already connected to IB, connection is active, so we should not do anything
				LogManager.rootLogger?.Debug("IbClient is already connected.");
			}

			return true;
		}

		/// <summary>
		/// Closes the session and cancelling any data subscriptions/requests belonging to the session
		/// </summary>
		/// <param name="clearAllData">Should we clear all data data received durng connection</param>
		public static void Disconnect(bool clearAllData)
		{
			CloseSession(clearAllData);
		}

		/// <summary>
		/// Check if we are connected to the IB
		/// </summary>
		/// <returns>True is connected, otherwise false</returns>
		public static bool IsConnected()
		{
			// Returns false before the first Connect, while no adapter exists.
			return WrapperEvents?.ClientSocket?.IsConnected() ?? false;
		}

		/// <summary>
		/// Subscribe to the Last TickByTick data
		/// If there is no subscription yet for such symnol, starts market data subsciption.for service internal purpouses only
		/// </summary>
		/// <param name="symbol">Symbol the data should be requested for</param>
		/// <param name="currency">Currency id the data should be requested in</param>
		/// <param name="secType">SecurityType (CASH, STK, etc...)</param>
		/// <param name="exchange">Exchange name</param>
		/// <param name="ignoreSizeChange">Should we ignore large changes in data values (omit if so)</param>
		/// <returns>Negative number if not successful, positive = total number of requests with such params in the dictionary</returns>
		public static int SubscribeToTickByTickData(string symbol, string currency, string secType, string exchange, bool ignoreSizeChange)
		{
			// This null check, and those in the wrappers below, only matters before the first
			// successful Connect. CloseSession clears or disposes the managers but never resets
			// these fields.
			if (Ticker != null)
			{
				return Ticker.SubscribeToLastTickByTickData(symbol, currency, secType, exchange, ignoreSizeChange);
			}

			LogManager.rootLogger?.Error("StaticAccessor.Ticker == null");
			// Returns 0 when no session has built the ticker.
			return 0;
		}

		/// <summary>
		/// Unsubscribes from the data by the requestId
		/// </summary>
		/// <param name="requestId">Valid request id</param>
		/// <returns>true is successful</returns>
		public static bool UnsubscribeFromTickByTickData(int requestId)
		{
			if (Ticker != null)
			{
				return Ticker.UnsubscribeFromLastTickByTickData(requestId);
			}

			LogManager.rootLogger?.Error("StaticAccessor.Ticker == null");
			return false;
		}

		/// <summary>
		/// Returns market data for the specific requestId, only one item, which is the last one.
		/// </summary>
		/// <param name="requestId">Request Id should be in dictionary</param>
		/// <param name="jsonData">Method will return this string with json serialized data</param>
		/// <returns>True if we got these data and false otherwise</returns>
		public static bool GetLastTickByTickDataJson(int requestId, ref string jsonData)
		{
			if (Ticker != null)
			{
				return Ticker.GetLastTickByTickDataJson(requestId, out jsonData);
			}

			jsonData = null;
			LogManager.rootLogger?.Error("StaticAccessor.Ticker == null");
			return false;
		}

		/// <summary>
		/// Requests contract data
		/// </summary>
		/// <param name="symbol">Symbol the data should be requested for</param>
		/// <param name="currency">Currency id the data should be requested in</param>
		/// <param name="secType">SecurityType (CASH, STK, etc...)</param>
		/// <param name="exchange">Exchange name</param>
		/// <param name="marketRulesDataRequired">Should market rules data be requested too</param>
		/// <returns>Request id of the contract data request</returns>
		public static int RequestContractData(string symbol, string currency, string secType, string exchange, bool marketRulesDataRequired)
		{
			if (Contracts != null)
			{
				return Contracts.RequestContractData(symbol, currency, secType, exchange, marketRulesDataRequired);
			}

			LogManager.rootLogger?.Error("StaticAccessor.Contracts == null");
			return 0;
		}

		/// <summary>
		/// Returns contract data for the requestId
		/// </summary>
		/// <param name="requestId">Valid request id</param>
		/// <param name="jsonData">Json data with MarketRuleId and PriceIncrementDetails list</param>
		/// <returns>true is successful</returns>
		public static bool GetContractDataJson(int requestId, ref string jsonData)
		{
			if (Contracts != null)
			{
				return Contracts.GetContractDataJson(requestId, out jsonData);
			}

			jsonData = null;
			LogManager.rootLogger?.Error("StaticAccessor.Contracts == null");
			return false;
		}

		/// <summary>
		/// Method is used to delete contract data, after we don't need it
		/// </summary>
		/// <param name="requestId">requestId to remove data for</param>
		/// <returns>True is successful, otherwise - false</returns>
		public static bool RemoveContractData(int requestId)
		{
			if (Contracts != null)
			{
				return Contracts.RemoveContractData(requestId);
			}

			LogManager.rootLogger?.Error("StaticAccessor.Contracts == null");
			return false;
		}

		/// <summary>
		/// Cleans all saved contracts data
		/// </summary>
		public static bool ClearAllContractsData()
		{
			if (Contracts != null)
			{
				return Contracts.ClearAllData();
			}

			LogManager.rootLogger?.Error("StaticAccessor.Contracts == null");
			return false;
		}

		/// <summary>
		/// Places order and generates new BrokerOrderRequestId
		/// </summary>
		/// <param name="orderRequestJson">orderRequest jsonData</param>
		/// <returns>Order creation request result</returns>
		public static int RequestOrderPlacement(string orderRequestJson)
		{
			if (GeneralOrders != null)
			{
				return GeneralOrders.RequestOrderPlacement(orderRequestJson);
			}

			LogManager.rootLogger?.Error("StaticAccessor.GeneralOrders == null");
			return 0;
		}

		/// <summary>
		/// Modifies order with provided orderId
		/// </summary>
		/// <param name="orderId">Order Id to modify</param>
		/// <param name="orderRequestJson">Ecnapsulated parameters amodification request</param>
		/// <returns>Order modification id, 0 if no valid order exists to modify with such Id</returns>
		public static int RequestOrderModification(int orderId, string orderRequestJson)
		{
			if (GeneralOrders != null)
			{
				return GeneralOrders.RequestOrderModification(orderId, orderRequestJson);
			}

			LogManager.rootLogger?.Error("StaticAccessor.GeneralOrders == null");
			return 0;
		}

		/// <summary>
		/// Cancel order ustilizing provided orderId
		/// </summary>
		/// <param name="orderId">Order Id to be cancelled</param>
		/// <returns>True if cancellation process started, False - if not or order was not found</returns>
		public static bool RequestOrderCancellation(int orderId)
		{
			if (GeneralOrders != null)
			{
				return GeneralOrders.RequestOrderCancellation(orderId);
			}

			LogManager.rootLogger?.Error("StaticAccessor.GeneralOrders == null");
			return false;
		}

		/// <summary>
		/// Method will request all open orders (actually existing orders)
		/// </summary>
		/// <returns>True, if no errors occured</returns>
		public static bool RequestOpenOrders()
		{
			if (GeneralOrders != null)
			{
				return GeneralOrders.RequestAllOpenOrders();
			}

			LogManager.rootLogger?.Error("StaticAccessor.GeneralOrders == null");
			return false;
		}

		/// <summary>
		/// Returns true if open orders request is complete, false otherwise
		/// </summary>
		public static bool AllOpenOrdersReceived()
		{
			if (GeneralOrders != null)
			{
				return GeneralOrders.AllOpenOrdersReceived();
			}

			LogManager.rootLogger?.Error("StaticAccessor.GeneralOrders == null");
			return false;
		}

		/// <summary>
		/// Returns list of open orders data in json format
		/// </summary>
		/// <param name="jsonData">Requested data in json format</param>
		public static bool GetOpenOrdersJson(ref string jsonData)
		{
			if (GeneralOrders != null)
			{
				return GeneralOrders.GetOpenOrdersJson(out jsonData);
			}

			jsonData = null;
			LogManager.rootLogger?.Error("StaticAccessor.GeneralOrders == null");
			return false;
		}

		/// <summary>
		/// Clears open orders data
		/// </summary>
		public static bool ClearAllOpenOrdersData()
		{
			if (GeneralOrders != null)
			{
				return GeneralOrders.ClearAllOpenOrdersData();
			}

			LogManager.rootLogger?.Error("StaticAccessor.GeneralOrders == null");
			return false;
		}

		/// <summary>
		/// Returns dictionary of OrderStatus data in json format
		/// </summary>
		/// <param name="jsonData">Data in json format</param>
		public static bool GetOrdersStatusesJson(ref string jsonData)
		{
			if (GeneralOrders != null)
			{
				return GeneralOrders.GetOrdersStatusesJson(out jsonData);
			}

			jsonData = null;
			LogManager.rootLogger?.Error("StaticAccessor.GeneralOrders == null");
			return false;
		}

		/// <summary>
		/// Returns OrderStatus information on existing orders by a specified brokerOrderId
		/// </summary>
		/// <param name="orderId">BrokerOrderId for an existing order</param>
		/// <param name="minExecutionTime">Minimal execution time used when the status is requested through executions</param>
		/// <param name="jsonData">OrderStatus or Error</param>
		/// <returns>True if the request was processed, false otherwise</returns>
		public static bool GetOrderStatusJson(int orderId, string minExecutionTime, ref string jsonData)
		{
			if (GeneralOrders != null)
			{
				// Status data is already stored. Any executions request still open for this order
				// is cancelled and its mapping dropped.
				if (GeneralOrders.GetOrderStatus(orderId, out var data))
				{
					// ContainsKey and TryRemove are separate steps, so another caller can remove
					// the entry in between. That case is only logged.
					if (OrderStatusDataBrokerToTwsRequests.ContainsKey(orderId))
					{
						if (!OrderStatusDataBrokerToTwsRequests.TryRemove(orderId, out var twsRequestId))
						{
							LogManager.rootLogger?.Error($"OrderId = {orderId}, couldn't remove entry, although expected." + StringTable.ResourceString25());
						}
						else
						{
							Executions?.CancelExecutionDetailsRequest(twsRequestId);
						}
					}

					var responseData = new OrderStatusDataResponse()
					{
						Errors = data.Errors
					};

					var orderStatusData = data.Data;

					// A stored entry without Data still returns true, with only the Errors filled.
					if (orderStatusData != null)
					{
						responseData.Status = orderStatusData.Status;
						responseData.Filled = (decimal)orderStatusData.Filled;
						responseData.Remaining = (decimal)orderStatusData.Remaining;
						responseData.AvgFillPrice = (decimal)orderStatusData.AvgFillPrice;
						responseData.ReceivedUnixTimeUtc = orderStatusData.ReceivedUnixTimeUtc;
					}
					else
					{
						LogManager.rootLogger?.Error($"{Constants.UNEXPECTED}, StaticAccessor::GetOpenOrdersJson, OrderId = {orderId}");
					}

					jsonData = JsonSerializer.Serialize(responseData);
					return true;
				}
				else
				{
					// No stored status, so the order's state is built from the execution reports
					// instead.
					LogManager.rootLogger?.Debug($"GetOrderStatus: data for OrderId = {orderId} not found, requesting data through executions.");

					if (Executions != null)
					{
						// One executions request per order id is kept in the map. Repeated polls
						// reuse it instead of sending a new request each time.
						if (!OrderStatusDataBrokerToTwsRequests.TryGetValue(orderId, out var duplicatedTwsRequestId))
						{
							// Only executions from the current session's client id are requested;
							// 0 is used when no session is active.
							var executionFilter = new ExecutionFilter()
							{
								ClientId = CurrentSessionClientId ?? 0
							};

							// minExecutionTime is applied only if it parses exactly in
							// Constants.ExecutionFilterDateTimeFormat. Otherwise it is ignored and
							// no time filter is set.
							if (!string.IsNullOrEmpty(minExecutionTime) && DateTime.TryParseExact(minExecutionTime, Constants.ExecutionFilterDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var minDateTimeForFilterCondition))
							{
								executionFilter.Time = minDateTimeForFilterCondition.ToString(Constants.ExecutionFilterDateTimeFormat);
							}

							var twsRequestId = Executions.RequestOrderExecutions(executionFilter);

							// If a concurrent caller already added an entry for this order, the
							// newest request id replaces it.
							duplicatedTwsRequestId = OrderStatusDataBrokerToTwsRequests.AddOrUpdate(orderId, twsRequestId, (keyToUpdate, currentValue) => twsRequestId);
						}

						// False means the reply is not complete yet. The mapping is kept so the
						// next poll checks the same request.
						if (Executions.GetExecutionDetails(duplicatedTwsRequestId, out ExecutionsDataResponse executionsData))
						{
							if (executionsData != null)
							{
								// Once data arrives, the mapping and the request are both
								// released, so a later poll for the same order sends a new
								// request.
								if (OrderStatusDataBrokerToTwsRequests.ContainsKey(orderId) && !OrderStatusDataBrokerToTwsRequests.TryRemove(orderId, out var twsRequestId))
								{
									LogManager.rootLogger?.Error($"OrderId = {orderId}, couldn't remove entry, although expected." + StringTable.ResourceString25());
								}

								Executions.CancelExecutionDetailsRequest(duplicatedTwsRequestId);

								// Picks the newest execution of this order. Times that do not
								// parse sort as DateTime.MinValue and so come last.
								var lastExecution = executionsData.Executions.Select(d => d.Execution).Where(d => d != null && d.OrderId == orderId).OrderByDescending(d =>
									{
										if (DateTime.TryParseExact(d.Time, Constants.ExecutionFilterDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var executionTime))
										{
											return executionTime;
										}

										LogManager.rootLogger?.Error($"Order Execution time value = {d.Time} - is not in valid DateTime format");
										return DateTime.MinValue;
									}).
									FirstOrDefault();

								if (lastExecution != null)
								{
									// Filled is the share count of that single latest execution,
									// not a total over all fills, and Remaining is always reported
									// as zero.
									var responseData = new OrderStatusDataResponse()
									{
										Status = "Order isn't completed yet, returning data from reqExecutions",
										Filled = (decimal)lastExecution.Shares,
										Remaining = decimal.Zero,
										AvgFillPrice = (decimal)lastExecution.Price,
										Errors = executionsData.Errors,
										ReceivedUnixTimeUtc = lastExecution.ReceivedUnixTimeUtc
									};

									jsonData = JsonSerializer.Serialize(responseData);
								}
								else
								{
									jsonData = null;

									LogManager.rootLogger?.Debug($"OrderId = {orderId}, No entries found");
								}

								// True with null jsonData means the reply arrived but held no
								// execution for this order.
								return true;
							}
							else
							{
								jsonData = null;
								return true;
							}
						}
						else
						{
							jsonData = null;
							return false;
						}
					}
					else
					{
						jsonData = null;
						LogManager.rootLogger?.Error("StaticAccessor.Executions == null");
						return false;
					}
				}
			}

			jsonData = null;
			LogManager.rootLogger?.Error("StaticAccessor.GeneralOrders == null");
			return false;
		}

		/// <summary>
		/// Clears OrderStatus data by OderId
		/// </summary>
		/// <param name="orderId">Order Id to clear the stored data for</param>
		public static bool ClearOrderData(int orderId)
		{
			if(GeneralOrders != null)
			{
				return GeneralOrders.RemoveOrderStatusData(orderId);
			}

			LogManager.rootLogger?.Error("StaticAccessor.GeneralOrders == null");
			return false;
		}

		/// <summary>
		/// Clear all OrderStatuses data stored
		/// </summary>
		public static bool ClearAllOrdersStatusesData()
		{
			if (GeneralOrders != null)
			{
				return GeneralOrders.ClearAllOrdersStatusesData();
			}

			LogManager.rootLogger?.Error("StaticAccessor.GeneralOrders == null");
			return false;
		}

		/// <summary>
		/// Method used to request executions
		/// </summary>
		/// <param name="executionFilterJson">Execution filter</param>
		public static int RequestExecutions(string executionFilterJson)
		{
			if (Executions != null)
			{
				// Sending new request for data, providing filter
				return Executions.RequestOrderExecutions(executionFilterJson);
			}

			LogManager.rootLogger?.Error("StaticAccessor.Executions == null");
			return 0;
		}

		/// <summary>
		/// Returns executions dat via json serializer string
		/// </summary>
		/// <param name="requestId"></param>
		/// <param name="jsonData"></param>
		/// <returns></returns>
		public static bool GetExecutionsDataJson(int requestId, ref string jsonData)
		{
			if (Executions != null)
			{
				return Executions.GetExecutionsJson(requestId, out jsonData);
			}

			jsonData = null;
			LogManager.rootLogger?.Error("StaticAccessor.Executions == null");
			return false;
		}

		/// <summary>
		/// Clears executions data
		/// </summary>
		public static bool ClearAllExecutionsData()
		{
			if (Executions != null)
			{
				return Executions.ClearAllData();
			}

			LogManager.rootLogger?.Error("StaticAccessor.Executions == null");
			return false;
		}

		/// <summary>
		/// Method will subscribe to the positions data and PnL updates for all positions
		/// </summary>
		/// <returns>True, if no errors occured</returns>
		public static bool SubscribeToPositions()
		{
			if (Positions != null)
			{
				return Positions.SubscribeToPositions();
			}

			LogManager.rootLogger?.Error("StaticAccessor.Positions == null");
			return false;
		}

		/// <summary>
		/// Method will make a request to unsubscribe from all positions data
		/// </summary>
		/// <returns></returns>
		public static bool UnsubscribeFromPositions()
		{
			if (Positions != null)
			{
				return Positions.UnsubscribeFromPositions();
			}

			LogManager.rootLogger?.Error("StaticAccessor.Positions == null");
			return false;
		}

		/// <summary>
		/// Method will return true if all initial positions data received, False otherwise
		/// </summary>
		/// <returns>True, if all initial positions data received since subscriptino, False otherwise</returns>
		public static bool AllInitialPositionsReceived()
		{
			if (Positions != null)
			{
				return Positions.AllInitialPositionsReceived();
			}

			LogManager.rootLogger?.Error("StaticAccessor.Positions == null");
			return false;
		}

		/// <summary>
		/// Method will return all updated positions data json
		/// </summary>
		/// <param name="jsonData">Json data</param>
		public static bool GetPositionsUpdatesJson(ref string jsonData)
		{
			if (Positions != null)
			{
				return Positions.GetUpdatedPositionsDataJson(out jsonData);
			}

			jsonData = null;
			LogManager.rootLogger?.Error("StaticAccessor.Positions == null");
			return false;
		}

		/// <summary>
		/// Method will return positions data json for a specified account and security type
		/// </summary>
		/// <param name="account">Account to search for</param>
		/// <param name="secType">Security type to search for</param>
		/// <param name="jsonData">Json data</param>
		public static bool GetPositionsDataJson(string account, string secType, ref string jsonData)
		{
			if (Positions != null)
			{
				return Positions.GetPositionsDataJson(account, secType, out jsonData);
			}

			jsonData = null;
			LogManager.rootLogger?.Error("StaticAccessor.Positions == null");
			return false;
		}

		/// <summary>
		/// Method will return position data json for a specified account and contract description
		/// </summary>
		/// <param name="account">Account to search for</param>
		/// <param name="symbol">Symbol to search for</param>
		/// <param name="currency">Currency to search for</param>
		/// <param name="secType">Security type to search for</param>
		/// <param name="jsonData">Json data</param>
		public static bool GetPositionDataJson(string account, string symbol, string currency, string secType, out string jsonData)
		{
			if (Positions != null)
			{
				return Positions.GetPositionDataJson(account, symbol, currency, secType, out jsonData);
			}

			jsonData = null;
			LogManager.rootLogger?.Error("StaticAccessor.Positions == null");
			return false;
		}

		/// <summary>
		/// Clears positions data
		/// </summary>
		public static bool ClearAllPositionsData()
		{
			if (Positions != null)
			{
				return Positions.ClearAllData();
			}

			LogManager.rootLogger?.Error("StaticAccessor.Positions == null");
			return false;
		}

		/// <summary>
		/// Method will send account summary request with provided parameters and return requestId of the request
		/// </summary>
		/// <returns>Request Id for the account summary data</returns>
		public static int SubscribeToAccountSummary(string group, string tags)
		{
			if (AccountSummary != null)
			{
				return AccountSummary.RequestAccountSummary(group, tags);
			}

			LogManager.rootLogger?.Error("StaticAccessor.AccountSummary == null");
			return 0;
		}

		/// <summary>
		/// Method will cancel account summary subscription for a specified subscription Id
		/// </summary>
		/// <param name="requestId"></param>
		/// <returns></returns>
		public static bool UnsubscribeFromAccountSummary(int requestId)
		{
			if (AccountSummary != null)
			{
				return AccountSummary.CancelAccountSummaryRequest(requestId);
			}

			LogManager.rootLogger?.Error("StaticAccessor.AccountSummary == null");
			return false;
		}

		/// <summary>
		/// Method will build and return json for the provided requestId
		/// </summary>
		/// <param name="requestId">Account Summary request Id</param>
		/// <param name="jsonData">Account summary data in json format</param>
		/// <returns>True if all good, false otherwise</returns>
		public static bool GetAccountSummaryDataJson(int requestId, ref string jsonData)
		{
			if (AccountSummary != null)
			{
				return AccountSummary.TryGetResponse(requestId, out jsonData);
			}

			jsonData = null;
			LogManager.rootLogger?.Error("StaticAccessor.AccountSummary == null");
			return false;
		}

		/// <summary>
		/// Method returns last errors
		/// </summary>
		/// <param name="count">Last errors count requested</param>
		/// <returns>Json serialized data</returns>
		public static string GetErrorMessagesJson(int count)
		{
			// Zero or a negative count returns null without touching the queue.
			if (count > 0)
			{
				// Errors are dequeued, so each one is returned to callers only once. An empty
				// batch gives null rather than an empty JSON array.
				var errors = Errors.DequeueBatch(count);
				return errors.Any() ? JsonSerializer.Serialize(errors) : null;
			}

			return null;
		}

		/// <summary>
		/// Returns current assembly version info
		/// </summary>
		/// <returns></returns>
		public static string GetVersion()
		{
			return typeof(StaticAccessor).Assembly.GetName().Version.ToString();
		}

		/// <summary>
		/// Closes the current session
		/// </summary>
		/// <param name="clearOrdersStatusesData">Should clear orders statuses data as well</param>
		private static void CloseSession(bool clearOrdersStatusesData)
		{
			// Full teardown runs only once per session. The flag is read and cleared under a lock,
			// so calls from the timer, the reader loop or Disconnect that arrive meanwhile skip it.
			bool wasActive;
			lock (SessionLock)
			{
				wasActive = IsConnectionActive;
				IsConnectionActive = false;
			}
			if(wasActive)
			{
				CurrentSessionClientId = null;

				LogManager.rootLogger?.Debug("Dispatching logs before closing the session");

				// The timer is stopped first so its handler does not start another close while
				// this one runs.
				IBConnectionCheckTimer.Stop();

				if (GeneralOrders != null)
				{
					// Open orders are always cleared. Order statuses are kept unless the caller
					// asks for them to be cleared, so they can still be read after a disconnect.
					GeneralOrders.ClearAllOpenOrdersData();

					if (clearOrdersStatusesData)
					{
						GeneralOrders.ClearAllOrdersStatusesData();
					}
				}

				Ticker?.Dispose();
				Contracts?.ClearAllData();
				Executions?.ClearAllData();
				// The next session's executions manager knows none of these request ids.
				OrderStatusDataBrokerToTwsRequests.Clear();
				Positions?.UnsubscribeFromPositions();
				AccountSummary?.CancelAllRequests();

				// Subscriptions are cancelled and data cleared before the socket is closed, while
				// requests can still be sent.
				WrapperEvents?.ClientSocket?.eDisconnect(true);
				IBReaderCancellationTokenSource?.Cancel();
				LogManager.rootLogger?.Debug("Closing session");
			}
			else
			{
				// With no active session, only the optional status cleanup applies.
				if (clearOrdersStatusesData)
				{
					GeneralOrders?.ClearAllOrdersStatusesData();
				}
			}

			LogManager.FlushFileAppender();
		}

		/// <summary>
		/// Method used to process messages to TWS (similar to messageQueueProcessing)
		/// </summary>
		private static void IbConnectionAction()
		{
			try
			{
				// The loop ends as soon as the socket reports disconnected. waitForSignal blocks
				// until the reader signals that messages are queued.
				while (IsConnected())
				{
					IBSignal.waitForSignal();
					IBReader.processMsgs();
				}
			}
			catch (OperationCanceledException oex)
			{
				LogManager.rootLogger?.Error("Ctrl+C captured, stopping", oex);
			}
			catch (Exception ex)
			{
				LogManager.rootLogger?.Error("Unhandled exception in 'IbConnectionAction', closing the session", ex);

				// Any other failure in message processing ends the session but keeps the order
				// statuses.
				CloseSession(false);
			}
		}

		/// <summary>
		/// Logs specified error message
		/// </summary>
		/// <param name="message"></param>
		private static void LogErrorMessage(ErrorMessage message)
		{
			if (LogManager.rootLogger == null)
			{
				return;
			}

			// The flag only controls whether "with " is added. The record is logged at Error level
			// in both cases.
			var noDetails = true;
			string linkSymbol = null;

			string errorDescriptionString = null;
			if (!string.IsNullOrEmpty(message.ErrorDescription))
			{
				errorDescriptionString = "Error Description: " + message.ErrorDescription + ". ";
				linkSymbol = "(";
				noDetails = false;
			}

			string errorCodeString = null;
			if (message.ErrorCode.HasValue)
			{
				errorCodeString = $"{linkSymbol}Error Code: {message.ErrorCode.Value}";
				linkSymbol = "(";
				noDetails = false;
			}

			string requestIdString = null;
			if (message.RequestId.HasValue)
			{
				requestIdString = $"{linkSymbol}RequestId: {message.RequestId.Value}";

				noDetails = false;
			}

			// Only the parts that are present are joined. When none are present, the message has
			// no details after "Error Message Received".
			var infoString = (errorDescriptionString + errorCodeString + requestIdString).CapitalizeFirst();

			LogManager.rootLogger.Error("Error Message Received " + (noDetails ? "" : "with ") + infoString, message.Exception);
		}

		/// <summary>
		/// Error Received event handler
		/// </summary>
		/// <param name="message"></param>
		private static void EventsWrapperOnErrorReceived(ErrorMessage message)
		{
			// Errors are logged first and then queued for GetErrorMessagesJson, which holds up to
			// MAX_ERRORS_COUNT entries.
			LogErrorMessage(message);

			Errors.Add(message);
		}

		/// <summary>
		/// Checks if TWS connection is still alive
		/// </summary>
		private static void IbConnectionCheckTimerOnElapsed(object sender, ElapsedEventArgs e)
		{
			// Runs every second. It sends a current-time request, then checks the socket state.
			WrapperEvents?.ClientSocket?.reqCurrentTime();

			if (!IsConnected())
			{
				// The timer stops itself before closing. CloseSession stops it again only when a
				// session is still active.
				IBConnectionCheckTimer.Stop();

				CloseSession(false);
			}
		}
	}
}
