using System.IO;
using System.Windows.Forms;
using JallaRel.Example;
using JallaRel.Oracle.Design;
using Xunit;

namespace JallaRel.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void ReminderShowsOnceAndAgainAfterItIsClosed()
        {
            using (Form owner = new Form())
            {
                StringWriter output = new StringWriter();
                Assert.Equal("YQyW8vlnMrFxjiw1k3A3Bw==", ReminderJob.Show(output, owner, 7, "Jane Roe"));
                Assert.NotNull(ReminderJob.Show(output, owner, 0, null));
            }
        }
    }
}
