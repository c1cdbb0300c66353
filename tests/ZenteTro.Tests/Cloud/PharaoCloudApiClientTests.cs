using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using CloudServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using PelveNix.Mobile.Cloud.Api;
using PelveNix.Mobile.Cloud.Api.Contracts.Base;
using PelveNix.Mobile.Cloud.Api.Models.Graph;
using PelveNix.Mobile.I18n;
using Xunit;
using ZenteTro.Tests.Libs;

namespace ZenteTro.Tests.Cloud
{
    /// <summary>
    /// The cloud stand-in, started in-process on its own ports for the tests of one class.
    /// </summary>
    public class CloudServerFixture : IDisposable
    {
        /// <summary>
        /// xUnit creates the fixture before the class's first test and disposes it after the last,
        /// so all tests in the class share one running host.
        /// </summary>
        public CloudHost Host { get; } = CloudHost.Start();

        public void Dispose()
        {
            Host.Stop();
        }
    }

    public class PharaoCloudApiClientTests : IClassFixture<CloudServerFixture>
    {
        private const string OFFLINE_STATION = "a1000000-0000-4000-8000-000000001003";
        private const string STATION_FILTER = "(TypeCode eq 'BRAND' or TypeCode eq 'DEMO')";

        /// <summary>
        /// xUnit builds a new test class instance for each test, so each test starts with a new
        /// client that is not logged in.
        /// </summary>
        private readonly PharaoCloudApiClient _api = new PharaoCloudApiClient(null) { ApiAddress = "http://localhost" };

        [Fact]
        public async Task LoggedInClientReadsTheUserInfo()
        {
            var login = await _api.LoginAsync("demo", "demo1234");
            var userInfo = await _api.GetUserInfoAsync();

            Assert.True(login.Success);
            Assert.Equal("demo", login.Username);
            Assert.True(userInfo.Success);
            Assert.Equal("dora.demo@example.com", userInfo.Data.ExternalId);
        }

        [Fact]
        public async Task RefusedCallsCarryTheServersErrorText()
        {
            var login = await _api.LoginAsync("demo", "wrong");
            // A correct login comes before the change, so the change is refused for the wrong old
            // password and not for a missing login.
            await _api.LoginAsync("demo", "demo1234");
            var change = await _api.ChangePasswordAsync("wrong", "new1234", "new1234");

            Assert.False(login.Success);
            Assert.Equal("invalid_grant", login.Error);
            Assert.Equal("The user name or password is incorrect.", login.ErrorDescription);
            Assert.False(change.Success);
            Assert.Equal(HttpStatusCode.BadRequest, change.StatusCode);
            Assert.Equal("The old password is incorrect.", change.Message);
        }

        [Fact]
        public async Task OfflineStationAnswers503AsACommunicationError()
        {
            await _api.LoginAsync("demo", "demo1234");

            var result = await _api.ConnectToStation(OFFLINE_STATION);

            Assert.False(result.Success);
            Assert.Equal(HttpStatusCode.ServiceUnavailable, result.StatusCode);
            // The exception message is the localized communication-error format filled with 503
            // and the status name ServiceUnavailable.
            Assert.Equal(string.Format(AppResources.PharaoCloudApi_Error_Communication, 503, HttpStatusCode.ServiceUnavailable), result.ExceptionMessage);
        }

        [Fact]
        public async Task ODataPagesFollowSkipTopAndTheNextLink()
        {
            await _api.LoginAsync("demo", "demo1234");

            // $top and $skip are appended to the filter after "&"; skip 0 gives the first page of
            // 20, and skip 20 gives the next page.
            var firstStations = await _api.GetStationsOdataWithFilter(STATION_FILTER + "&$top=20&$skip=0");
            var lastStations = await _api.GetStationsOdataWithFilter(STATION_FILTER + "&$top=20&$skip=20");
            var firstNotifications = await _api.GetPushNotifications(0, 4);
            var lastNotifications = await _api.GetPushNotificationsNextAsync(firstNotifications.NextPageLink);

            // Count is the total across all pages (22), while Items holds only this page: 20 here,
            // and 22 − 20 = 2 on the second page.
            Assert.Equal(22, firstStations.Count);
            Assert.Equal(20, firstStations.Items.Count());
            Assert.Equal(2, lastStations.Items.Count());
            // No station may appear on both pages, which shows skip moves past the first 20.
            Assert.Empty(firstStations.Items.Select(s => s.StationId).Intersect(lastStations.Items.Select(s => s.StationId)));
            Assert.Equal(4, firstNotifications.Items.Count());
            Assert.Equal(2, lastNotifications.Items.Count());
            // The first notification page returns 4 items and a NextPageLink; following it gives
            // the remaining 2, and the last page has no further link.
            Assert.Null(lastNotifications.NextPageLink);
        }

        /// <summary>
        /// A server on port 80 (the app check leaves the port out) that answers 500 with an empty
        /// body, and a PUT with a 404 HTML page.
        /// </summary>
        [Fact]
        public async Task ErrorAnswersWithoutAContractGiveAFailedResult()
        {
            await using var server = await LoopbackHost.StartAsync(b => b.WebHost.UseUrls("http://127.0.0.2:80"), app => app.Run(context =>
            {
                // PUT gets 404 with an HTML body; every other method gets 500 with an empty body.
                context.Response.StatusCode = context.Request.Method == "PUT" ? 404 : 500;
                return context.Request.Method == "PUT" ? context.Response.WriteAsync("<html><body>Not Found</body></html>") : Task.CompletedTask;
            }));
            var api = new PharaoCloudApiClient(null) { ApiAddress = "http://127.0.0.2" };

            // None of these five calls is answered with 404, so each must report 500 even though
            // the body has no contract to read.
            var results = new ResultContract[]
            {
                await api.GetUserInfoAsync(),
                await api.GetPushNotifications(),
                await api.GetSensorGraphData("s1", new GraphDataFilter[0]),
                await api.GetHistoricalDataSensors("s1"),
                await api.GetAppDeprecationInfo("integralmobile")
            };
            // Only a PUT is answered with 404, so the assert below shows this call is a PUT and
            // that the HTML body still gives a failed result with its status code.
            var permission = await api.SetServiceConnectionPermission("demo", "s1", true, null);

            Assert.All(results, r => Assert.Equal(HttpStatusCode.InternalServerError, r.StatusCode));
            Assert.Equal(HttpStatusCode.NotFound, permission.StatusCode);
        }
    }
}
