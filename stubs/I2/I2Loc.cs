// Stand-in for the I2 Localization plugin: its namespace only (nothing from it is used).
namespace I2.Loc { internal static class Namespace { } }
