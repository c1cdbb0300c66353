/*
 * Checks PdfData.FromString on the two inputs it takes. A push payload arrives in the serialized
 * form an intent extra carries (flag false); an activity log string has ";stationid=" appended
 * (flag true). Each test checks the station id and the query string that ToUrl builds.
 */
using Xunit;
using ZenteTro.Models;

namespace ZenteTro.Tests.App
{
    /// <summary>
    /// The plan of a push (through the intent extra) and of an activity log entry, as the viewer
    /// downloads it.
    /// </summary>
    public class PdfDataTests
    {
        [Fact]
        public void PushPayloadGivesThePlanOfItsStation()
        {
            // Serialized gives the form the push payload takes in the intent extra.
            var extra = new PushNotificationPayload("{\"StationId\":\"S-1\",\"Plan\":\"planid=3;elementid=a b\"}").Serialized();

            var data = PdfData.FromString(extra, false);

            Assert.Equal("S-1", data.StationId);
            // Pairs split by ";" are joined with "&", and the space is escaped:
            // "planid=3;elementid=a b" becomes "?planid=3&elementid=a%20b".
            Assert.Equal("?planid=3&elementid=a%20b", data.ToUrl());
        }

        [Fact]
        public void ActivityLogPayloadTakesTheAppendedStation()
        {
            var data = PdfData.FromString("planid=7" + ";stationid=" + "S-2", true);

            Assert.Equal("S-2", data.StationId);
            // The appended stationid is taken out of the URL.
            Assert.Equal("?planid=7", data.ToUrl());
        }

        /// <summary>
        /// Null comes back for no plan, an empty plan, or a plan part without "=".
        /// </summary>
        [Theory]
        [InlineData("{\"StationId\":\"S-1\"}", false)]
        [InlineData(";stationid=S-2", true)]
        [InlineData("planid;stationid=S-2", true)]
        public void NoPlanGivesNull(string value, bool isActivityLogPayload)
        {
            Assert.Null(PdfData.FromString(value, isActivityLogPayload));
        }
    }
}
