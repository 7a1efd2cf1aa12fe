// Stand-in for the Lockit localization tool: its namespace only (nothing from it is used).
namespace Lockit { internal static class Namespace { } }
