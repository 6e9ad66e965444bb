// Stand-in for the hidden string table Localization.StringTable of the original build (log strings of the TWS API wrapper).
// The texts stay hidden: each key returns its own name, nothing is decoded.
namespace Localization
{
    internal static class StringTable
    {
        public static string ResourceString12() => nameof(ResourceString12);
        public static string ResourceString25() => nameof(ResourceString25);
        public static string ResourceString40() => nameof(ResourceString40);
        public static string ResourceString49() => nameof(ResourceString49);
        public static string ResourceString50() => nameof(ResourceString50);
        public static string ResourceString51() => nameof(ResourceString51);
        public static string ResourceString52() => nameof(ResourceString52);
        public static string ResourceString53() => nameof(ResourceString53);
        public static string ResourceString54() => nameof(ResourceString54);
        public static string ResourceString55() => nameof(ResourceString55);
        public static string ResourceString56() => nameof(ResourceString56);
        public static string ResourceString57() => nameof(ResourceString57);
        public static string ResourceString58() => nameof(ResourceString58);
        public static string ResourceString59() => nameof(ResourceString59);
        public static string ResourceString60() => nameof(ResourceString60);
        public static string ResourceString61() => nameof(ResourceString61);
        public static string ResourceString62() => nameof(ResourceString62);
        public static string ResourceString63() => nameof(ResourceString63);
        public static string ResourceString64() => nameof(ResourceString64);
        public static string ResourceString65() => nameof(ResourceString65);
        public static string ResourceString66() => nameof(ResourceString66);
        public static string ResourceString67() => nameof(ResourceString67);
        public static string ResourceString68() => nameof(ResourceString68);
        public static string ResourceString69() => nameof(ResourceString69);
        public static string ResourceString70() => nameof(ResourceString70);
        public static string ResourceString71() => nameof(ResourceString71);
        public static string ResourceString72() => nameof(ResourceString72);
        public static string ResourceString73() => nameof(ResourceString73);
        public static string ResourceString74() => nameof(ResourceString74);
        public static string ResourceString75() => nameof(ResourceString75);
        public static string ResourceString76() => nameof(ResourceString76);
        public static string ResourceString77() => nameof(ResourceString77);
        public static string ResourceString78() => nameof(ResourceString78);
        public static string ResourceString79() => nameof(ResourceString79);
        public static string ResourceString80() => nameof(ResourceString80);
    }
}
