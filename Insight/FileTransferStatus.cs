/*
 * Carries a status message together with a completion percentage, as one progress report for a
 * file transfer.
 */
namespace Insight
{
    class FileTransferStatus
    {
        public string statusText;
        public double percentComplete;

        public FileTransferStatus(string statusText, double percentComplete)
        {
            this.statusText = statusText;
            this.percentComplete = percentComplete;
        }
    }
}
