/*
 * Exposes read-only views of GlobalSettings' SQL trace flag and connection string, with
 * BackgroundDelete fixed to false; assigning any of the three properties has no effect.
 */
namespace MelsaRia.X9SQL
{
    public static class X9Settings
    {
        public static bool TraceSQL
        {
            get { return GlobalSettings.TraceSQL; }
            set { /*NOP*/ }
        }
        public static string ConnectionString
        {
            get { return GlobalSettings.Connection; }
            set { /*NOP*/ }
        }
        public static bool BackgroundDelete
        {
            get { return false; }
            set { /*NOP*/ }
        }
    }
}
