// Stand-in for the instrument program's shell that loads this plug-in: the collector's configuration.
namespace SolroRel.Configuration
{
    public static class CollectionParam
    {
        private static bool _supportTempControl = true;

        public static bool SupportTempControl
        {
            get { return _supportTempControl; }
            set { _supportTempControl = value; }
        }
    }
}
