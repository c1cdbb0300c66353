// Stand-in for the cloud: the HTTP routes that the app calls (token, PharaoCloudApi/api/..., the
// maintenance file, the download center and the stations' maps), answering as the app reads them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using PelveNix.Mobile.Cloud.Api.Models;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;
using PelveNix.PharaoCloud.CoreX.BL.Models.Common;
using PelveNix.PharaoCloud.CoreX.BL.Models.Notifications;

namespace CloudServer
{
    public class UserInfoChange
    {
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }

    public static class ApiRoutes
    {
        // An OData string literal: '...' with '' standing for one quote.
        private const string LITERAL = "'((?:[^']|'')*)'";

        public static void Map(WebApplication app, CloudState state)
        {
            app.MapPost("/PharaoCloudApi/Token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                return Token(state, form["grant_type"], form["username"], form["password"], form["gesture"] == "1");
            });

            app.MapGet("/maintenance/{app}.json", (string app) =>
            {
                lock (state)
                    return state.AppDeprecation.TryGetValue(app, out var info) ? Results.Json(info) : Error(404, "No maintenance file for this app.");
            });

            // A station's map, as its GeoImageUrl names it (a blank placeholder picture): the app loads it without a token.
            app.MapGet("/Maps/{stationId}.png", (string stationId) =>
            {
                lock (state)
                    return state.Stations.Any(s => s.StationId == stationId && s.GeoPoints?.Any() == true)
                        ? Results.File(Path.Combine(AppContext.BaseDirectory, "map.png"), "image/png")
                        : Error(404, "No map for this station.");
            });

            var api = app.MapGroup("/PharaoCloudApi/api");
            api.AddEndpointFilter(async (context, next) =>
            {
                var header = context.HttpContext.Request.Headers.Authorization.ToString();
                CloudUser user = null;
                lock (state)
                    if (header.StartsWith("Bearer ") && state.AccessTokens.TryGetValue(header.Substring("Bearer ".Length), out var username))
                        user = state.FindUser(username);

                if (user == null)
                    return Error(401, "Authorization has been denied for this request.");

                context.HttpContext.Items[nameof(CloudUser)] = user;
                return await next(context);
            });

            MapAccount(api, state);
            MapNotifications(api, state);
            MapStations(api, state);
        }

        private static IResult Token(CloudState state, string grantType, string username, string password, bool gesture)
        {
            if (grantType != "password")
                return Results.Json(new { error = "unsupported_grant_type", error_description = "Only the password grant is supported." }, statusCode: 400);

            lock (state)
            {
                var user = state.FindUser(username);
                if (user?.RedirectTo != null)
                    return Results.Json(new { error = "redirect", error_description = user.RedirectTo }, statusCode: 400);

                var secret = gesture ? user?.Gesture : user?.Password;
                if (string.IsNullOrEmpty(secret) || secret != password)
                    return Results.Json(new
                    {
                        error = "invalid_grant",
                        error_description = gesture ? "The user name or gesture is incorrect." : "The user name or password is incorrect."
                    }, statusCode: 400);

                var accessToken = Guid.NewGuid().ToString("N");
                state.AccessTokens[accessToken] = user.Username;

                return Results.Json(new
                {
                    access_token = accessToken,
                    token_type = "bearer",
                    userName = user.Username,
                    user.ExternalId,
                    user.Features
                });
            }
        }

        private static void MapAccount(RouteGroupBuilder api, CloudState state)
        {
            api.MapGet("Account/UserInfo", (HttpContext context) =>
            {
                var user = UserOf(context);
                lock (state)
                    return Results.Json(new UserInfoServiceModel
                    {
                        Username = user.Username,
                        HasGestureLogin = !string.IsNullOrEmpty(user.Gesture),
                        Title = user.Title,
                        FirstName = user.FirstName,
                        Lastname = user.Lastname,
                        ExternalId = user.ExternalId
                    });
            });

            api.MapPost("Account/ChangeUserInfo", (HttpContext context, UserInfoChange change) =>
            {
                var user = UserOf(context);
                lock (state)
                {
                    user.Title = change.Title;
                    user.FirstName = change.FirstName;
                    user.Lastname = change.LastName;
                    user.ExternalId = change.Email;
                }
                return Results.Ok();
            });

            api.MapPost("Account/ChangePassword", (HttpContext context, ChangePasswordModel model) =>
            {
                var user = UserOf(context);
                lock (state)
                {
                    if (model.OldPassword != user.Password)
                        return Error(400, "The old password is incorrect.");
                    if (string.IsNullOrEmpty(model.NewPassword) || model.NewPassword != model.ConfirmPassword)
                        return Error(400, "The new password is empty or does not match its confirmation.");

                    user.Password = model.NewPassword;
                }
                return Results.Ok();
            });

            api.MapPost("Account/ChangeGesture", (HttpContext context, ChangeGestureModel model) =>
            {
                var user = UserOf(context);
                lock (state)
                {
                    if (model.Password != user.Password)
                        return Error(400, "The password is incorrect.");
                    if (string.IsNullOrEmpty(model.Gesture) || model.Gesture != model.ConfirmGesture)
                        return Error(400, "The gesture is empty or does not match its confirmation.");

                    user.Gesture = model.Gesture;
                }
                return Results.Ok();
            });
        }

        private static void MapNotifications(RouteGroupBuilder api, CloudState state)
        {
            api.MapGet("Notification/PushNotifications", (HttpContext context) =>
            {
                var user = UserOf(context);
                lock (state)
                    return Page(context.Request, state.Notifications.Where(n => n.Username == user.Username)
                        .OrderByDescending(n => n.Timestamp).Cast<ActivityLogServiceModel>().ToList());
            });

            api.MapGet("Notification/CountUnreadPushNotifications/{max:int}", (HttpContext context, int max) =>
            {
                var user = UserOf(context);
                lock (state)
                    return Results.Json(Math.Min(max, state.Notifications.Count(n => n.Username == user.Username && !n.IsRead)));
            });

            api.MapPost("Notification/ReadPushNotification/All", (HttpContext context) =>
            {
                var user = UserOf(context);
                lock (state)
                    foreach (var notification in state.Notifications.Where(n => n.Username == user.Username))
                        notification.IsRead = true;
                return Results.Ok();
            });

            api.MapPost("Notification/ReadPushNotification/{logId:int}", (HttpContext context, int logId) =>
            {
                var user = UserOf(context);
                lock (state)
                {
                    var notification = state.Notifications.FirstOrDefault(n => n.Username == user.Username && n.LogId == logId);
                    if (notification == null)
                        return Error(404, "No such notification.");

                    notification.IsRead = true;
                }
                return Results.Ok();
            });

            api.MapGet("Notification/PushSettings/{stationId}", (HttpContext context, string stationId) =>
            {
                var user = UserOf(context);
                lock (state)
                {
                    if (state.FindStation(user, stationId) == null)
                        return Error(404, "No such station.");

                    // A user and station pair without stored settings starts with all switched off.
                    var settings = state.PushSettings.FirstOrDefault(s => s.Username == user.Username && s.StationId == stationId);
                    if (settings == null)
                    {
                        settings = new PushSettingServiceModel { Username = user.Username, StationId = stationId };
                        state.PushSettings.Add(settings);
                    }
                    return Results.Json(settings);
                }
            });

            api.MapPost("Notification/PushSettings", (HttpContext context, PushSettingServiceModel settings) =>
            {
                var user = UserOf(context);
                lock (state)
                {
                    if (state.FindStation(user, settings.StationId) == null)
                        return Error(400, "No such station.");

                    settings.Username = user.Username;
                    state.PushSettings.RemoveAll(s => s.Username == user.Username && s.StationId == settings.StationId);
                    state.PushSettings.Add(settings);
                }
                return Results.Ok();
            });

            api.MapGet("Notification/PushDevices", (HttpContext context) =>
            {
                var user = UserOf(context);
                lock (state)
                    return Results.Json(state.Devices.Where(d => d.Username == user.Username).ToList());
            });

            api.MapPost("Notification/RegisterPushDevice", (HttpContext context, RegisterPushDeviceModel model) =>
            {
                var user = UserOf(context);
                lock (state)
                {
                    if (!state.Sessions.TryGetValue(model.SessionToken, out var session) || session.Username != user.Username)
                        return Error(400, "No such session.");
                    if (string.IsNullOrEmpty(model.DeviceToken))
                        return Error(400, "The device token is required.");

                    state.Devices.RemoveAll(d => d.Username == user.Username && d.DeviceId == model.DeviceToken);
                    state.Devices.Add(new PushDeviceServiceModel
                    {
                        Username = user.Username,
                        DeviceId = model.DeviceToken,
                        DeviceType = model.DeviceType,
                        DeviceName = model.DeviceName,
                        ChannelUri = model.ChannelUri,
                        ChannelExpirationTime = model.ChannelExpirationTime
                    });
                }
                return Results.Ok();
            });

            api.MapPost("Notification/DeletePushDevice", (HttpContext context, PushDeviceServiceModel device) =>
            {
                var user = UserOf(context);
                lock (state)
                    if (state.Devices.RemoveAll(d => d.Username == user.Username && d.DeviceId == device.DeviceId) == 0)
                        return Error(400, "No such device.");
                return Results.Ok();
            });
        }

        private static void MapStations(RouteGroupBuilder api, CloudState state)
        {
            // The client always orders the stations by name; the filter is read as far as it writes it.
            api.MapGet("App/StationsOData/Query", (HttpContext context) =>
            {
                var user = UserOf(context);
                var filter = context.Request.Query["$filter"].ToString();
                var typeCodes = Regex.Matches(filter, "TypeCode eq " + LITERAL).Select(m => Unquote(m.Groups[1].Value)).ToList();
                var searches = Regex.Matches(filter, @"contains\((\w+), " + LITERAL + @"\)").ToList();
                var stationId = Regex.Match(filter, "StationId eq " + LITERAL);

                lock (state)
                    return Page(context.Request, state.Stations
                        .Where(s => user.Stations.Contains(s.StationId))
                        .Where(s => typeCodes.Count == 0 || typeCodes.Contains(s.TypeCode))
                        .Where(s => searches.Count == 0 || searches.Any(m =>
                            (m.Groups[1].Value.Equals("name", StringComparison.OrdinalIgnoreCase) ? s.Name : s.StationNumber)?
                                .Contains(Unquote(m.Groups[2].Value), StringComparison.OrdinalIgnoreCase) == true))
                        .Where(s => !stationId.Success || s.StationId == Unquote(stationId.Groups[1].Value))
                        .OrderBy(s => s.Name)
                        .Cast<StationServiceModel>().ToList());
            });

            api.MapPost("System/Connect", (HttpContext context, ConnectToStationModelRequest request) =>
            {
                var user = UserOf(context);
                lock (state)
                {
                    var station = state.FindStation(user, request.StationId);
                    if (station == null)
                        return Error(404, "No such station.");
                    if (!station.IsOnline)
                        return Error(503, "The station is not connected to the cloud.");

                    var sessionToken = Guid.NewGuid();
                    state.Sessions[sessionToken] = (user.Username, station.StationId);

                    return Results.Json(new
                    {
                        SessionToken = sessionToken,
                        BearerToken = context.Request.Headers.Authorization.ToString().Substring("Bearer ".Length)
                    });
                }
            });

            api.MapGet("App/MaintenanceMessages", () =>
            {
                lock (state)
                    return Results.Json(state.MaintenanceMessages.ToList());
            });

            // The client always orders the log newest first; the filter is read as far as it writes it.
            api.MapGet("App/ActivityLog", (HttpContext context) =>
            {
                var user = UserOf(context);
                var filter = context.Request.Query["$filter"].ToString();
                var stationId = Regex.Match(filter, "StationId eq " + LITERAL);
                var from = Regex.Match(filter, @"Timestamp ge (\S+)");
                var to = Regex.Match(filter, @"Timestamp le (\S+)");
                var status = Regex.Match(filter, "Status eq " + LITERAL);

                DateTimeOffset fromTime = DateTimeOffset.MinValue, toTime = DateTimeOffset.MaxValue;
                if ((from.Success && !DateTimeOffset.TryParse(from.Groups[1].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out fromTime))
                    || (to.Success && !DateTimeOffset.TryParse(to.Groups[1].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out toTime)))
                    return Error(400, "The time range cannot be read.");

                lock (state)
                {
                    var station = state.FindStation(user, Unquote(stationId.Groups[1].Value));
                    if (station == null)
                        return Error(404, "No such station.");

                    return Page(context.Request, state.ActivityLog
                        .Where(e => e.StationId == station.StationId)
                        .Where(e => new DateTimeOffset(e.Timestamp) >= fromTime && new DateTimeOffset(e.Timestamp) <= toTime)
                        .Where(e => !status.Success || string.Equals(e.Status, Unquote(status.Groups[1].Value), StringComparison.OrdinalIgnoreCase))
                        .OrderByDescending(e => e.Timestamp)
                        .Cast<ActivityLogServiceModel>().ToList());
                }
            });

            api.MapGet("DownloadCenter/Stations/{stationId}/{**download}", (HttpContext context, string stationId, string download) =>
            {
                var user = UserOf(context);
                lock (state)
                {
                    var station = state.FindStation(user, stationId);
                    if (station == null || !download.StartsWith("S2MapDownload"))
                        return Error(404, "No such plan.");

                    return Results.File(PlanPdf.Create(station.Name, station.Address, download + context.Request.QueryString), "application/pdf");
                }
            });
        }

        /// <summary>
        /// One OData page: the items after $skip, at most $top of them, the total count and the link to the next page.
        /// </summary>
        private static IResult Page<T>(HttpRequest request, List<T> items)
        {
            var skip = int.TryParse(request.Query["$skip"], out var s) ? s : 0;
            var top = int.TryParse(request.Query["$top"], out var t) ? t : items.Count;

            string nextPageLink = null;
            if (skip + top < items.Count)
                nextPageLink = $"{request.Scheme}://{request.Host}{request.PathBase}{request.Path}?" + string.Join("&",
                    request.Query.Where(p => p.Key != "$skip").Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value.ToString()))
                        .Append("$skip=" + (skip + top)));

            return Results.Json(new { Items = items.Skip(skip).Take(top).ToList(), Count = items.Count, NextPageLink = nextPageLink });
        }

        private static CloudUser UserOf(HttpContext context)
        {
            return (CloudUser)context.Items[nameof(CloudUser)];
        }

        private static string Unquote(string literal)
        {
            return literal.Replace("''", "'");
        }

        private static IResult Error(int statusCode, string message)
        {
            return Results.Json(new { Message = message }, statusCode: statusCode);
        }
    }
}
