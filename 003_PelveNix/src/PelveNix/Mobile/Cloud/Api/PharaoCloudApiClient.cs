/*
 * Wraps the cloud's HTTP API in typed async calls for login, licences, push notifications,
 * stations, activity logs, charts and permissions. Most public methods only build a route or a
 * body and pass it to a few shared helpers. Each helper opens a fresh ApiHttpClient, sends the
 * GET, POST or PUT, writes the request time to the console and turns the response into a result
 * contract that carries the HTTP status. ApiAddress must be set before any request, because every
 * client is built from that address or derived from it. Login stores the access token that each
 * later client receives, and Logoff clears it and raises AuthenticationModeChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json;
using PelveNix.Mobile.Cloud.Api.Communication;
using PelveNix.Mobile.Cloud.Api.Contracts;
using PelveNix.Mobile.Cloud.Api.Contracts.Base;
using PelveNix.Mobile.Cloud.Api.Feature;
using PelveNix.Mobile.Cloud.Api.Models;
using PelveNix.Mobile.Cloud.Api.Models.Graph;
using PelveNix.Mobile.Cloud.Api.Models.License;
using PelveNix.Mobile.I18n;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;
using PelveNix.PharaoCloud.CoreX.BL.Models.Common;
using PelveNix.PharaoCloud.CoreX.BL.Models.Notifications;

namespace PelveNix.Mobile.Cloud.Api
{
    /// <summary>
    /// Between calls it keeps only the API address, the access token and the login name. Each
    /// request creates and disposes its own HTTP client, so calls share no connection state.
    /// </summary>
    public class PharaoCloudApiClient : IGlobalApiClient
    {
        private const bool PROFILE_REQUEST_TIMES = true;

        /// <summary>
        /// Ex.: Licenses/Stations/{0}/Current
        /// </summary>
        protected const string ROUTE_LICENSE_INFO = "Licenses/Stations/{0}/Current";
        /// <summary>
        /// Ex: Licenses/Stations/{0}/Activate
        /// </summary>
        protected const string ROUTE_RENEW = "Licenses/Stations/{0}/Activate";

        /// <summary>
        /// Null until ApiAddress receives a value that parses as an absolute URI. Once set, it ends
        /// in PharaoCloudApi/api, and the token and maintenance addresses are derived from it.
        /// </summary>
        private Uri _httpApiAddress;

        public event AuthenticationModeChanged AuthenticationModeChanged;

        /// <summary>
        /// In this class the event is raised only from Logoff. A successful login changes the token
        /// without raising it.
        /// </summary>
        protected virtual void OnAuthenticationModeChanged()
        {
            AuthenticationModeChanged?.Invoke(this, EventArgs.Empty);
        }

        public string ApiAddress
        {
            // Returns the full API address with the PharaoCloudApi/api suffix, not the value given
            // to the setter. Setting the same base again therefore never matches, and the address
            // is rebuilt.
            get => _httpApiAddress?.ToString();
            set
            {
                // A null value is ignored and the current address stays.
                if (value != null && _httpApiAddress?.ToString() != value)
                    try
                    {
                        // A slash is added only when missing, so x and x/ both give
                        // x/PharaoCloudApi/api. A value that isn't an absolute URI makes the Uri
                        // constructor throw. The empty catch then keeps the previous address, or
                        // null if none was set.
                        _httpApiAddress = new Uri(value + (value.EndsWith("/") ? string.Empty : "/") + "PharaoCloudApi/api");
                    }
                    catch (Exception)
                    {
                    }
            }
        }

        public string WebSocketEndpoint { get; }

        public string AccessToken
        {
            get; private set;
        }

        public PharaoCloudApiClient(string webSocketEndpoint)
        {
            WebSocketEndpoint = webSocketEndpoint;
        }

        public bool IsCloud => true;

        #region Authentication

        public async Task<AuthenticationResultContract> LoginAsync(string username, string password, bool isGestureLogin = false)
        {
            // On success the name returned by the server, not the one typed, is kept in _username.
            var result = await PostAuthenticationAsync(username, password, isGestureLogin);
            if (result.Success)
                _username = result.Username;

            // Flags are replaced only when an IFeatureService is registered and the response
            // carries a Features map. A null map leaves the current flags, while an empty map
            // clears them all. This runs whether or not the login succeeded.
            if (SimpleIoc.Default.IsRegistered<IFeatureService>())
            {
                var featureService = SimpleIoc.Default.GetInstance<IFeatureService>();
                if (result.Features != null)
                {
                    featureService.ClearFeatures();
                    foreach (var feature in result.Features)
                        featureService.AddFeature(feature.Key, feature.Value);
                }
            }

            return result;
        }

        public Task<ResultContract> ChangePasswordAsync(string oldPassword, string newPassword, string confirmNewPassword)
        {
            var model = new ChangePasswordModel
            {
                OldPassword = oldPassword,
                NewPassword = newPassword,
                ConfirmPassword = confirmNewPassword
            };

            return ExecutePostActionAsync<ResultContract>("Account/ChangePassword", model);
        }

        public Task<ResultContract> ChangeGestureAsync(string password, string gesture, string confirmGesture)
        {
            var model = new ChangeGestureModel
            {
                Password = password,
                Gesture = gesture,
                ConfirmGesture = confirmGesture
            };

            return ExecutePostActionAsync<ResultContract>("Account/ChangeGesture", model);
        }

        public void Logoff()
        {
            // Only the token is cleared; _username and the address stay. Clients already open keep
            // the token they were built with.
            AccessToken = null;

            OnAuthenticationModeChanged();
        }
        #endregion

        #region License

        public Task<GetResultContract<LicenseInformationDto>> GetLicenseInformation(string stationId)
        {
            // The station id fills the {0} slot unescaped, e.g. S1 gives
            // Licenses/Stations/S1/Current.
            return ExecuteGetActionAsync<LicenseInformationDto>(string.Format(ROUTE_LICENSE_INFO, stationId));
        }

        public Task<LicenseInformationDto> RenewLicense(string stationId, string licenseKey)
        {
            // The POST helper requires its result type to derive from ResultContract, so
            // LicenseInformationDto must do so. A failed activation therefore returns a DTO
            // carrying StatusCode and messages instead of throwing.
            return ExecutePostActionAsync<LicenseInformationDto>(string.Format(ROUTE_RENEW, stationId), new RenewLicenseDto { LicenseKey = licenseKey });
        }

        #endregion

        #region Push notifications

        public Task<ResultContract> ReadPushNotificationAsync(int logId)
        {
            // No body is posted; the log id in the route picks the notification, and the next
            // method uses All in its place.
            return ExecutePostActionAsync<ResultContract>($"Notification/ReadPushNotification/{logId}", null);
        }

        public Task<ResultContract> ReadAllPushNotificationsAsync()
        {
            return ExecutePostActionAsync<ResultContract>("Notification/ReadPushNotification/All", null);
        }

        public Task<ResultContract> DeletePushDevice(PushDeviceServiceModel model)
        {
            return ExecutePostActionAsync<ResultContract>("Notification/DeletePushDevice", model);
        }

        public Task<GetResultContract<IEnumerable<PushDeviceServiceModel>>> GetPushDevices()
        {
            return ExecuteGetActionAsync<IEnumerable<PushDeviceServiceModel>>("Notification/PushDevices");
        }

        public Task<GetResultContract<IEnumerable<ActivityLogServiceModel>>> GetUnreadPushNotifications()
        {
            return ExecuteGetActionAsync<IEnumerable<ActivityLogServiceModel>>("Notification/UnreadPushNotifications");
        }

        public Task<GetODataResultContract<IEnumerable<ActivityLogServiceModel>>> GetPushNotifications(int skip = 0, int top = 50)
        {
            // Newest entries come first. skip and top page the list, e.g. skip 50 with top 50
            // gives the second page of fifty. The helper turns any remaining spaces into %20.
            var requestUri = $"Notification/PushNotifications?$orderby=Timestamp%20desc&$skip={skip}&$top={top}";
            return ExecuteGetODataActionAsync<IEnumerable<ActivityLogServiceModel>>(requestUri);
        }

        public Task<GetODataResultContract<IEnumerable<ActivityLogServiceModel>>> GetPushNotificationsNextAsync(string next)
        {
            // next is requested unchanged, apart from its spaces becoming %20.
            return ExecuteGetODataActionAsync<IEnumerable<ActivityLogServiceModel>>(next);
        }

        public Task<int> GetUnreadPushNotificationsCount(int max)
        {
            // max goes into the route, and the body is read as a bare integer whatever status
            // comes back.
            return ExecuteGetCountActionAsync($"Notification/CountUnreadPushNotifications/{max}");
        }


        public Task<GetResultContract<PushSettingServiceModel>> GetPushSettingsAsync(string stationId)
        {
            // The station id is appended to the route unescaped.
            return ExecuteGetActionAsync<PushSettingServiceModel>("Notification/PushSettings/" + stationId);
        }

        public Task<GetResultContract<UserInfoServiceModel>> GetUserInfoAsync()
        {
            return ExecuteGetActionAsync<UserInfoServiceModel>("Account/UserInfo");
        }

        public Task<ResultContract> ChangeUserInfoAsync(string title, string firstName, string lastName, string email)
        {
            // An anonymous object is enough here, because the helper serialises whatever it
            // receives as JSON under its property names.
            var model = new
            {
                Title = title,
                FirstName = firstName,
                LastName = lastName,
                Email = email
            };
            return ExecutePostActionAsync<ResultContract>("Account/ChangeUserInfo", model);
        }

        #endregion

        #region Stations and systems

        public Task<GetResultContract<IEnumerable<StationServiceModel>>> GetStations()
        {
            return ExecuteGetActionAsync<IEnumerable<StationServiceModel>>("App/Stations");
        }

        public Task<GetODataResultContract<IEnumerable<StationServiceModel>>> GetStationsOdataWithFilter(string filter)
        {
            // The filter is an OData expression appended as it is. Its spaces, like the one after
            // Name, become %20 in the helper, e.g. Name eq 'A' becomes Name%20eq%20'A'.
            return ExecuteGetODataActionAsync<IEnumerable<StationServiceModel>>(
                "App/StationsOData/Query?$orderBy=Name asc&$filter=" + filter);
        }


        public Task<GetResultContract<IEnumerable<StationServiceModel>>> GetWeb20Stations()
        {
            return ExecuteGetActionAsync<IEnumerable<StationServiceModel>>("App/Stations/WEB20");
        }

        public Task<GetResultContract<IEnumerable<StationServiceModel>>> GetPharaoNetStations()
        {
            return ExecuteGetActionAsync<IEnumerable<StationServiceModel>>("App/Stations/PHARAONET");
        }

        public Task<ConnectToStationModelResponse> ConnectToStation(string stationId)
        {
            return ExecutePostActionAsync<ConnectToStationModelResponse>("System/Connect",
                new ConnectToStationModelRequest
                {
                    StationId = stationId
                });
        }

        public Task<GetResultContract<IEnumerable<MaintenanceMessageServiceModel>>> GetMaintenanceMessagesAsync()
        {
            return ExecuteGetActionAsync<IEnumerable<MaintenanceMessageServiceModel>>("App/MaintenanceMessages");
        }

        public Task<ConnectToStationModelResponse> SavePushSettingsAsync(string stationId, PushSettingServiceModel pushSettings)
        {
            return ExecutePostActionAsync<ConnectToStationModelResponse>("Notification/PushSettings", pushSettings);
        }

        public Task<ResultContract> RegisterPushDevice(Guid sessionToken, string token, string deviceName, int deviceType, DateTime expirationTime, string stationId, string pushToken2)
        {
            var data = new RegisterPushDeviceModel
            {
                SessionToken = sessionToken,
                DeviceName = deviceName,
                DeviceType = deviceType,
                PushToken2 = pushToken2
            };

            // Other device types send the push token as the device token. For type 2 the token is
            // a channel URI with an expiry, and the device token is built as
            // stationId:deviceType:deviceName, e.g. S1:2:PC. expirationTime and stationId
            // therefore matter only for this type.
            if (deviceType != 2) // not desktop (win10)
                data.DeviceToken = token;
            else
            {
                data.ChannelUri = token;
                data.ChannelExpirationTime = expirationTime;
                data.DeviceToken = $"{stationId}:{deviceType}:{deviceName}";
            }

            return ExecutePostActionAsync<ResultContract>("Notification/RegisterPushDevice", data);
        }

        #endregion

        #region Activity log

        public Task<GetODataResultContract<IEnumerable<ActivityLogServiceModel>>> GetActivityLogAsync(string stationId, DateTimeOffset from, DateTimeOffset to, int skip, int top, string messageType = null)
        {
            // Timestamps use the round-trip format. The + of an offset becomes %2B because a raw +
            // in a query string reads as a space, so an offset of +02:00 is sent as %2B02:00.
            var start = from.ToString("O").Replace("+", "%2B");
            var end = to.ToString("O").Replace("+", "%2B");
            // Single quotes are doubled as OData string literals require, e.g. a'b becomes 'a''b'.
            // A null station id interpolates as nothing and yields ''.
            var filter = $"StationId eq '{stationId?.Replace("'", "''")}' and Timestamp ge {start} and Timestamp le {end}";

            // An empty type, or all in any casing, leaves the status clause off.
            if (!string.IsNullOrEmpty(messageType) && messageType.ToLower() != "all")
            {
                filter += $" and Status eq '{messageType.Replace("'", "''")}' ";
            }

            // The helper turns the spaces left in the filter into %20.
            var requestUri = $"App/ActivityLog?$filter={filter}&$orderby=Timestamp%20desc&$skip={skip}&$top={top}";

            return ExecuteGetODataActionAsync<IEnumerable<ActivityLogServiceModel>>(requestUri);
        }

        public Task<GetODataResultContract<IEnumerable<ActivityLogServiceModel>>> GetActivityLogNextAsync(string next)
        {
            return ExecuteGetODataActionAsync<IEnumerable<ActivityLogServiceModel>>(next);
        }

        #endregion

        #region Charts

        public async Task<GetResultContract<IEnumerable<string>>> GetSensorGraphData(string stationId, IEnumerable<GraphDataFilter> filter)
        {
            // This posts directly instead of using ExecutePostActionAsync, because the success
            // body is a plain list of strings, not a ResultContract.
            var route = "Web20/" + stationId + "/Data/1302";
            var client = CreateHttpClient();
            var result = new GetResultContract<IEnumerable<string>>();

            var httpResult = await client.PostAsJsonAsync(route, filter);
            if (httpResult.IsSuccessStatusCode)
            {
                // Each string is passed to the caller unparsed.
                result.Data = await httpResult.Content.ReadAsAsync<IEnumerable<string>>(route);
            }
            else if (httpResult.StatusCode == HttpStatusCode.NotFound || httpResult.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                // 404 and 503 get a local message built from the numeric code and the enum name,
                // e.g. 503 and ServiceUnavailable, as in the shared GET helper.
                result = new GetResultContract<IEnumerable<string>>
                {
                    StatusCode = httpResult.StatusCode,
                    ExceptionMessage = string.Format(AppResources.PharaoCloudApi_Error_Communication, (int)httpResult.StatusCode, httpResult.StatusCode)
                };
            }
            else
            {
                // Other failures are read as a result contract from the body; an empty body gives
                // a blank one.
                result = await httpResult.Content.ReadAsAsync<GetResultContract<IEnumerable<string>>>(route) ?? new GetResultContract<IEnumerable<string>>();
            }

            result.StatusCode = httpResult.StatusCode;

            client.Dispose();

            return result;
        }

        public async Task<GetResultContract<IEnumerable<int>>> GetHistoricalDataSensors(string stationId)
        {
            var route = "Web20/" + stationId + "/Data/1302";
            var client = CreateHttpClient();
            // The same data route answers a SENSOR_LIST statement with one JSON string per sensor.
            var filter = GraphDataFilter.StatementFromString("SENSOR_LIST");
            var result = new GetResultContract<IEnumerable<int>>();

            var httpResult = await client.PostAsJsonAsync(route, new List<GraphDataFilter> { filter });
            if (httpResult.IsSuccessStatusCode)
            {
                // Select is lazy, so each string is parsed into SensorData only when the caller
                // enumerates Data. Malformed JSON surfaces at that point, not here, and
                // enumerating twice parses twice.
                result.Data = (await httpResult.Content.ReadAsAsync<IEnumerable<string>>(route)).Select(s => JsonConvert.DeserializeObject<SensorData>(s).SensorId);
            }
            else if (httpResult.StatusCode == HttpStatusCode.NotFound || httpResult.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                result = new GetResultContract<IEnumerable<int>>
                {
                    StatusCode = httpResult.StatusCode,
                    ExceptionMessage = string.Format(AppResources.PharaoCloudApi_Error_Communication, (int)httpResult.StatusCode, httpResult.StatusCode)
                };
            }
            else
            {
                result = await httpResult.Content.ReadAsAsync<GetResultContract<IEnumerable<int>>>(route) ?? new GetResultContract<IEnumerable<int>>();
            }

            result.StatusCode = httpResult.StatusCode;

            client.Dispose();

            return result;
        }

        #endregion

        #region Permissions

        public Task<GetODataResultContract<IEnumerable<UserStationServiceConnectionSettingsDto>>> GetServiceConnectionUsers(string stationId)
        {
            // Goes through the OData helper, so on success the whole body must be the OData
            // contract.
            return ExecuteGetODataActionAsync<IEnumerable<UserStationServiceConnectionSettingsDto>>($"Admin/Stations/{stationId}/ServiceConnections");
        }

        public Task<UserStationServiceConnectionSettingsDto> SetServiceConnectionPermission(string username, string stationId, bool allowed, DateTime? allowedTime)
        {
            // The user name and station id go into the route unescaped, and a null allowedTime is
            // passed through as a null ServiceConnectionAllowedUntilUtc.
            return ExecutePutActionAsync<UserStationServiceConnectionSettingsDto>($"Admin/Users/{username}/Stations/{stationId}/ServiceConnection",
                new UserStationServiceConnectionSettingsDto { IsServiceConnectionAllowed = allowed, ServiceConnectionAllowedUntilUtc = allowedTime });
        }

        #endregion

        #region Utility

        public async Task<GetResultContract<AppDeprecationInfoModel>> GetAppDeprecationInfo(string app)
        {
            // Only the scheme and host are kept, so any port and the PharaoCloudApi path are
            // dropped and the file is looked up under /maintenance on that host. ApiAddress must
            // already be set, since it is read before the try block.
            var maintenanceApi = _httpApiAddress.Scheme + "://" + _httpApiAddress.Host + "/maintenance";
            var client = CreateHttpClient(new Uri(maintenanceApi));

            // app names a JSON file, e.g. an app value X requests X.json.
            var route = app + ".json";
            var contract = new GetResultContract<AppDeprecationInfoModel>();

            try
            {
                var result = await client.GetAsync(route);

                if (result.IsSuccessStatusCode)
                {
                    contract.Data = await result.Content.ReadAsAsync<AppDeprecationInfoModel>(route);
                }
                else if (result.StatusCode == HttpStatusCode.NotFound || result.StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    contract = new GetResultContract<AppDeprecationInfoModel>
                    {
                        StatusCode = result.StatusCode,
                        ExceptionMessage = string.Format(AppResources.PharaoCloudApi_Error_Communication, (int)result.StatusCode, result.StatusCode)
                    };
                }
                else
                {
                    contract = await result.Content.ReadAsAsync<GetResultContract<AppDeprecationInfoModel>>(route) ?? new GetResultContract<AppDeprecationInfoModel>();
                }

                contract.StatusCode = result.StatusCode;
            }
            catch (Exception e)
            {
                // Unlike the other helpers, this method catches any exception from sending or
                // reading and returns it as ExceptionMessage. StatusCode stays at its default when
                // no response arrived.
                contract.ExceptionMessage = e.Message;
            }
            return contract;

        }

        #endregion

        #region To handle different response models and http types

        protected async Task<int> ExecuteGetCountActionAsync(string requestUrl)
        {
            var client = CreateHttpClient();
            // Spaces become %20 so routes built with spaces still form a valid request.
            requestUrl = requestUrl.Replace(" ", "%20");

            var stopper = Stopwatch.StartNew();
            // There is no status check; the body is read as an int whatever comes back.
            var result = await (await client.GetAsync(requestUrl)).Content.ReadAsAsync<int>(requestUrl);
            stopper.Stop();
            Console.WriteLine($"Request ExecuteGetCountActionAsync {requestUrl} took {stopper.Elapsed.TotalMilliseconds}ms");

            return result;
        }

        /// <summary>
        /// Each non-null parameter is appended as a path segment, e.g. A with x, null, y gives
        /// A/x/y. The call below binds to the single-string overload, which sends the request.
        /// </summary>
        protected Task<GetResultContract<TEntity>> ExecuteGetActionAsync<TEntity>(string method, params string[] getParams) where TEntity : class
        {
            var methodPath = method;

            if (getParams != null && getParams.Any())
                foreach (var param in getParams)
                    if (param != null)
                        methodPath += $"/{param}";

            return ExecuteGetActionAsync<TEntity>(methodPath);
        }

        protected Task<GetResultContract<TEntity>> ExecuteGetActionAsync<TEntity>(string method, object param) where TEntity : class
        {
            var methodPath = method;

            if (param != null)
            {
                var stringBuilder = new StringBuilder();
                // Each public property becomes name=value in invariant culture, e.g. new { Skip =
                // 5, Flag = true } gives ?Skip=5&Flag=True. A null value gives Name=, and the
                // order follows reflection.
                foreach (var propertyInfo in param.GetType().GetRuntimeProperties())
                {
                    if (stringBuilder.Length > 0)
                        stringBuilder.Append("&");

                    stringBuilder.AppendFormat("{0}={1}", propertyInfo.Name,
                        Convert.ToString(propertyInfo.GetValue(param), CultureInfo.InvariantCulture));
                }

                methodPath += $"?{stringBuilder}";
            }

            return ExecuteGetActionAsync<TEntity>(methodPath);
        }

        /// <summary>
        /// Shared GET path. Instead of throwing on an error status it turns the response into a
        /// contract, and every branch ends with StatusCode set to the real response code.
        /// </summary>
        protected async Task<GetResultContract<TEntity>> ExecuteGetActionAsync<TEntity>(string requestUrl) where TEntity : class
        {
            var client = CreateHttpClient();
            requestUrl = requestUrl.Replace(" ", "%20");

            var stopper = Stopwatch.StartNew();
            var response = await client.GetAsync(requestUrl);

            var result = new GetResultContract<TEntity>();
            if (response.IsSuccessStatusCode)
            {
                // On success the body is the bare entity and is wrapped here. In the OData helper
                // the body is the contract itself.
                result.Data = await response.Content.ReadAsAsync<TEntity>(requestUrl);
            }
            else if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                result = new GetResultContract<TEntity>
                {
                    StatusCode = response.StatusCode,
                    ExceptionMessage = string.Format(AppResources.PharaoCloudApi_Error_Communication, (int)response.StatusCode, response.StatusCode)
                };
            }
            else
            {
                // Other failures are expected to carry a result contract in the body; an empty body
                // gives a blank one.
                result = await response.Content.ReadAsAsync<GetResultContract<TEntity>>(requestUrl) ?? new GetResultContract<TEntity>();
            }
            stopper.Stop();
            Console.WriteLine($"Request ExecuteGetActionAsync {requestUrl} took {stopper.Elapsed.TotalMilliseconds}ms");

            // Set after the branches, so a contract read from the body can't report a code other
            // than the real one.
            result.StatusCode = response.StatusCode;

            // Each request uses a fresh client that holds the token current when it was created,
            // and the client is disposed here once the body is read.
            client.Dispose();

            return result;
        }

        protected async Task<GetODataResultContract<TEntity>> ExecuteGetODataActionAsync<TEntity>(string requestUrl) where TEntity : class
        {
            var client = CreateHttpClient();
            requestUrl = requestUrl.Replace(" ", "%20");

            var stopper = Stopwatch.StartNew();
            var response = await client.GetAsync(requestUrl);

            GetODataResultContract<TEntity> result;

            if (response.IsSuccessStatusCode)
            {
                // The success body is parsed directly into the OData contract, so the result keeps
                // whatever fields the server sent.
                result = await response.Content.ReadAsAsync<GetODataResultContract<TEntity>>(requestUrl);
            }
            else if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                result = new GetODataResultContract<TEntity>
                {
                    StatusCode = response.StatusCode,
                    ExceptionMessage = string.Format(AppResources.PharaoCloudApi_Error_Communication, (int)response.StatusCode, response.StatusCode)
                };
            }
            else
            {
                result = await response.Content.ReadAsAsync<GetODataResultContract<TEntity>>(requestUrl) ?? new GetODataResultContract<TEntity>();
            }
            stopper.Stop();
            Console.WriteLine($"Request ExecuteGetODataActionAsync {requestUrl} took {stopper.Elapsed.TotalMilliseconds}ms");

            result.StatusCode = response.StatusCode;

            client.Dispose();

            return result;
        }

        /// <summary>
        /// Authenticate
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="isGestureLogin">true if we are trying to logging with gesture, otherwise user/password classic form</param>
        private async Task<AuthenticationResultContract> PostAuthenticationAsync(string username, string password,
            bool isGestureLogin = false)
        {
            // the token endpoint lives outside the "/api" part of the uri
            var cloudAddress = new Uri(_httpApiAddress.AbsoluteUri.Substring(0,
                _httpApiAddress.AbsoluteUri.Length - "/api".Length));
            // Example: x/PharaoCloudApi/api becomes x/PharaoCloudApi, and Token is requested
            // relative to that address.
            var client = CreateHttpClient(cloudAddress);
            // Sent form-encoded as an OAuth-style password grant. A null password becomes an empty
            // field, and the gesture flag is 1 or 0.
            var tokenRequestData = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "password"),
                new KeyValuePair<string, string>("username", username),
                new KeyValuePair<string, string>("password", password ?? string.Empty),
                new KeyValuePair<string, string>("gesture", isGestureLogin ? "1" : "0")
            };

            var stopper = Stopwatch.StartNew();
            var response = await client.PostAsync("Token", new FormUrlEncodedContent(tokenRequestData));

            AuthenticationResultContract result;
            if (response.IsSuccessStatusCode)
            {
                result = await response.Content.ReadAsAsync<AuthenticationResultContract>("Token");
                // Every later client is built with this token, because CreateHttpClient passes
                // AccessToken on.
                AccessToken = result.AccessToken;
            }
            else
            {
                // A failed login is also read as the contract. An empty body gets a local message
                // built from the numeric code and the status name.
                result = await response.Content.ReadAsAsync<AuthenticationResultContract>("Token");
                if (result == null)
                {
                    result = new AuthenticationResultContract
                    {
                        Message = string.Format(AppResources.PharaoCloudApi_Error_Communication, (int)response.StatusCode, response.StatusCode),
                    };
                }
            }
            stopper.Stop();
            Console.WriteLine($"Request PostAuthenticationAsync took {stopper.Elapsed.TotalMilliseconds}ms");

            result.StatusCode = response.StatusCode;

            client.Dispose();

            // Callers can read ErrorDescription on any failure. When the server gave none, the
            // message is copied in, including the local one.
            if (!result.Success && string.IsNullOrEmpty(result.ErrorDescription))
            {
                result.ErrorDescription = result.Message;
            }

            return result;
        }

        /// <summary>
        /// TResult needs a public parameterless constructor, because Activator builds it when the
        /// body is empty and for 404 or 503.
        /// </summary>
        protected async Task<TResult> ExecutePostActionAsync<TResult>(string method, object data) where TResult : ResultContract
        {
            var client = CreateHttpClient();
            var stopper = Stopwatch.StartNew();
            var response = await client.PostAsJsonAsync(method, data);

            TResult result;
            if (response.IsSuccessStatusCode)
            {
                result = await response.Content.ReadAsAsync<TResult>(method);
                // An empty success body, as with a 201 or 204 reply, still yields a result, and
                // that result carries the Location header if one was sent.
                if (result == null)
                {
                    result = Activator.CreateInstance<TResult>();
                    result.Location = response.Headers.Location;
                }
            }
            else if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                result = Activator.CreateInstance<TResult>();
                result.StatusCode = response.StatusCode;
                result.ExceptionMessage = string.Format(AppResources.PharaoCloudApi_Error_Communication, (int)response.StatusCode, response.StatusCode);
            }
            else
            {
                result = await response.Content.ReadAsAsync<TResult>(method);
                if (result == null)
                {
                    result = Activator.CreateInstance<TResult>();
                }
            }
            stopper.Stop();
            Console.WriteLine($"Request ExecutePostActionAsync {method} took {stopper.Elapsed.TotalMilliseconds}ms");

            result.StatusCode = response.StatusCode;

            client.Dispose();

            return result;
        }

        /// <summary>
        /// Follows the same flow as the POST helper, except that on failure the raw body is read
        /// first so its message can be applied afterwards.
        /// </summary>
        private async Task<TResult> ExecutePutActionAsync<TResult>(string route, object data) where TResult : ResultContract
        {
            var client = CreateHttpClient();
            var stopper = Stopwatch.StartNew();
            var response = await client.PutAsJsonAsync(route, data);

            TResult result;
            if (response.IsSuccessStatusCode)
            {
                result = await response.Content.ReadAsAsync<TResult>(route);

                if (result == null)
                {
                    result = Activator.CreateInstance<TResult>();
                    result.Location = response.Headers.Location;
                }

                // On the success path the status is set here. On the failure path it is set in each
                // branch below.
                result.StatusCode = response.StatusCode;
            }
            else
            {
                var errorData = await response.Content.ReadAsStringAsync();

                if (response.StatusCode == HttpStatusCode.NotFound || response.StatusCode == HttpStatusCode.ServiceUnavailable)
                {
                    result = Activator.CreateInstance<TResult>();
                    result.StatusCode = response.StatusCode;
                    result.ExceptionMessage = string.Format(AppResources.PharaoCloudApi_Error_Communication, (int)response.StatusCode, response.StatusCode);
                }
                else
                {
                    result = await response.Content.ReadAsAsync<TResult>(route);
                    if (result == null)
                    {
                        result = Activator.CreateInstance<TResult>();
                    }
                    result.StatusCode = response.StatusCode;
                }

                // The message parsed from the raw body replaces any message on the result,
                // including the local 404/503 text. A body without a message sets it to null; one
                // that is not JSON, such as an HTML error page, leaves it as it is.
                try
                {
                    result.Message = JsonConvert.DeserializeObject<ResultContract>(errorData)?.Message;
                }
                catch (JsonException)
                {
                }
            }
            stopper.Stop();
            Console.WriteLine($"Request ExecutePutActionAsync {route} took {stopper.Elapsed.TotalMilliseconds}ms");

            client.Dispose();

            return result;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// With no argument the client targets the API address; the token and maintenance calls
        /// pass their own base. AccessToken is read at creation, so it is null before login and
        /// after Logoff.
        /// </summary>
        private ApiHttpClient CreateHttpClient(Uri apiAddress = null)
        {
            if (apiAddress != null)
                return new ApiHttpClient(apiAddress, AccessToken);

            return new ApiHttpClient(_httpApiAddress, AccessToken);
        }

        /// <summary>
        /// Set by a successful LoginAsync to the name the server returned.
        /// </summary>
        private string _username;

        #endregion
    }
}
