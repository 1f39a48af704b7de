/*
 * Holds the reporter passed to SetInfoReporter. Until that call Reporter is null, and
 * TimedCollector then skips reporting.
 */
namespace MeldaLin.Connect.Collectors.Common
{
    public class InfoReporterProvider : IInfoReporterProvider
    {
        private IInfoReporter _reporter;

        public IInfoReporter Reporter => _reporter;

        public void SetInfoReporter(IInfoReporter reporter)
        {
            _reporter = reporter;
        }
    }
}
