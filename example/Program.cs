// Example of the trading platform's part, which this repository doesn't hold: it shows an exchange's
// settings dialog, prints what was saved and, for IB, connects through StaticAccessor with the saved
// settings and prints the positions, the account summary and the error messages.
using System;
using System.IO;
using System.Threading;
using App.Controls;
using StringTables;
using TwsApiWrapper;
using VellaVel.Models.Settings;

namespace Example
{
    /// <summary>
    /// Exit code 2 marks bad arguments and unknown exchanges, 1 a failed IB connection, and 0 every
    /// other run.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // Exactly two arguments are required: the exchange name and the directory the form is
            // given and the saved file is looked up in.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Example.exe binance|bybit|gateio|kraken|kucoin|okx|ib DIR");
                return 2;
            }

            // Each arm passes a factory lambda, so no form is built here. The first arm's cast to
            // IDialogHost gives the switch a common tuple type. An unknown name gives (null,
            // null).
            var dir = args[1];
            (IDialogHost host, string fileName) = args[0] switch
            {
                "binance" => ((IDialogHost)new DialogHost<BinanceSettingsForm>(() => new BinanceSettingsForm(dir)), EncodedStrings.ResourceString104()),
                "bybit" => (new DialogHost<BybitSettingsForm>(() => new BybitSettingsForm(dir)), EncodedStrings.ResourceString75()),
                "gateio" => (new DialogHost<GateIoSettingsForm>(() => new GateIoSettingsForm(dir)), EncodedStrings.ResourceString65()),
                "kraken" => (new DialogHost<KrakenSettingsForm>(() => new KrakenSettingsForm(dir)), EncodedStrings.ResourceString79()),
                "kucoin" => (new DialogHost<KuCoinSettingsForm>(() => new KuCoinSettingsForm(dir)), EncodedStrings.ResourceString100()),
                "okx" => (new DialogHost<OkxSettingsForm>(() => new OkxSettingsForm(dir)), EncodedStrings.ResourceString87()),
                "ib" => (new DialogHost<IbSettingsForm>(() => new IbSettingsForm(dir)), EncodedStrings.ResourceString108()),
                _ => (null, null)
            };
            if (host == null)
            {
                Console.Error.WriteLine("unknown exchange " + args[0]);
                return 2;
            }

            // The host is disposed as soon as the dialog has closed, before the saved file is
            // read.
            using (host)
            {
                Console.WriteLine("dialog closed: " + host.ShowDialog());
            }

            // The file name comes from the string table entry chosen for the exchange above. If no
            // file exists at that path, there is nothing to print and the run ends with 0.
            var file = Path.Combine(dir, fileName);
            if (!File.Exists(file))
            {
                Console.WriteLine("no settings saved");
                return 0;
            }

            Console.WriteLine("settings saved in " + file + ":");
            Console.WriteLine(File.ReadAllText(file));
            // The file is read again here to deserialize it, and only for "ib". Every other
            // exchange ends with 0 after its settings are printed.
            return args[0] == "ib" ? RunIb(JsonHelper.FromJson<IbSettings>(File.ReadAllText(file)), dir) : 0;
        }

        private static int RunIb(IbSettings settings, string logDirectory)
        {
            if (!StaticAccessor.Connect(settings.Host, settings.Port, settings.ClientId, logDirectory, settings.WriteLogToStdOut, out var errorCode, out var errorDescription))
            {
                Console.WriteLine($"connection failed, error code {errorCode}: {errorDescription}");
                Console.WriteLine("errors: " + StaticAccessor.GetErrorMessagesJson(100));
                return 1;
            }

            // Both subscriptions start before the polling loop, so their data can arrive while it
            // waits.
            StaticAccessor.SubscribeToPositions();
            var summaryId = StaticAccessor.SubscribeToAccountSummary("All", "NetLiquidation,TotalCashValue,GrossPositionValue");
            string summary = null;
            // The loop polls at most 100 times with a 100 ms sleep, about ten seconds in all.
            // Because of short-circuiting, the summary is only requested once all initial
            // positions have arrived. It stops early when the call returns true with a non-null
            // summary. On timeout, whatever summary holds, possibly null, is printed.
            for (var i = 0; i < 100 && !(StaticAccessor.AllInitialPositionsReceived() && StaticAccessor.GetAccountSummaryDataJson(summaryId, ref summary) && summary != null); i++)
            {
                Thread.Sleep(100);
            }

            string positions = null;
            // Positions are read once, after the loop, and the call's return value is not checked.
            StaticAccessor.GetPositionsUpdatesJson(ref positions);
            Console.WriteLine("positions: " + positions);
            Console.WriteLine("account summary: " + summary);
            Console.WriteLine("errors: " + StaticAccessor.GetErrorMessagesJson(100));
            StaticAccessor.Disconnect(true);
            return 0;
        }
    }
}
