// Stand-in for the hidden string table StringTables.EncodedStrings of the original build (UI strings of the settings dialogs and controls).
// The texts stay hidden: each key returns its own name, nothing is decoded.
namespace StringTables
{
    internal static class EncodedStrings
    {
        public static string ResourceString1() => nameof(ResourceString1);
        public static string ResourceString17() => nameof(ResourceString17);
        public static string ResourceString18() => nameof(ResourceString18);
        public static string ResourceString19() => nameof(ResourceString19);
        public static string ResourceString20() => nameof(ResourceString20);
        public static string ResourceString21() => nameof(ResourceString21);
        public static string ResourceString22() => nameof(ResourceString22);
        public static string ResourceString23() => nameof(ResourceString23);
        public static string ResourceString24() => nameof(ResourceString24);
        public static string ResourceString25() => nameof(ResourceString25);
        public static string ResourceString26() => nameof(ResourceString26);
        public static string ResourceString43() => nameof(ResourceString43);
        public static string ResourceString44() => nameof(ResourceString44);
        public static string ResourceString45() => nameof(ResourceString45);
        public static string ResourceString46() => nameof(ResourceString46);
        public static string ResourceString47() => nameof(ResourceString47);
        public static string ResourceString48() => nameof(ResourceString48);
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
        public static string ResourceString74() => nameof(ResourceString74);
        public static string ResourceString75() => nameof(ResourceString75);
        public static string ResourceString78() => nameof(ResourceString78);
        public static string ResourceString79() => nameof(ResourceString79);
        public static string ResourceString86() => nameof(ResourceString86);
        public static string ResourceString87() => nameof(ResourceString87);
        public static string ResourceString99() => nameof(ResourceString99);
        public static string ResourceString100() => nameof(ResourceString100);
        public static string ResourceString103() => nameof(ResourceString103);
        public static string ResourceString104() => nameof(ResourceString104);
        public static string ResourceString107() => nameof(ResourceString107);
        public static string ResourceString108() => nameof(ResourceString108);
        public static string ResourceString142() => nameof(ResourceString142);
        public static string ResourceString146() => nameof(ResourceString146);
        public static string ResourceString147() => nameof(ResourceString147);
        public static string ResourceString148() => nameof(ResourceString148);
        public static string ResourceString149() => nameof(ResourceString149);
        public static string ResourceString150() => nameof(ResourceString150);
        public static string ResourceString151() => nameof(ResourceString151);
        public static string ResourceString152() => nameof(ResourceString152);
        public static string ResourceString153() => nameof(ResourceString153);
        public static string ResourceString154() => nameof(ResourceString154);
        public static string ResourceString155() => nameof(ResourceString155);
        public static string ResourceString156() => nameof(ResourceString156);
        public static string ResourceString157() => nameof(ResourceString157);
        public static string ResourceString158() => nameof(ResourceString158);
        public static string ResourceString159() => nameof(ResourceString159);
        public static string ResourceString160() => nameof(ResourceString160);
        public static string ResourceString161() => nameof(ResourceString161);
        public static string ResourceString162() => nameof(ResourceString162);
        public static string ResourceString163() => nameof(ResourceString163);
        public static string ResourceString164() => nameof(ResourceString164);
        public static string ResourceString165() => nameof(ResourceString165);
        public static string ResourceString166() => nameof(ResourceString166);
        public static string ResourceString167() => nameof(ResourceString167);
    }
}
