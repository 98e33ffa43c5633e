using ObteRex;
using Xunit;

namespace Tests.ObteRex
{
    public class FileConverterTests
    {
        [Fact]
        public void ConvertersAreFoundByIdReportProgressAndStopUntilDisposed()
        {
            // Ids come from the module's counter, in creation order.
            int firstId = Module1.nextConverterId;
            using FileConverter first = new FileConverter();
            FileConverter second = new FileConverter();

            Assert.Same(first, FileConverter.GetConverterFromeID(firstId));
            Assert.Same(second, FileConverter.GetConverterFromeID(firstId + 1));
            Assert.Null(FileConverter.GetConverterFromeID(-1));

            object sender = null;
            int progress = -1;
            second.ConverfterProgressEvent += (s, e) => { sender = s; progress = e.Progress; };
            second.OnConvertering(42);
            Assert.Same(second, sender);
            Assert.Equal(42, progress);

            Assert.True(second.StopConvert());
            second.Dispose();
            second.Dispose();
            Assert.False(second.StopConvert());
        }
    }
}
