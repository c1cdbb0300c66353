using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.App;
using GalaSoft.MvvmLight.Ioc;
using ZenteTro.Droid.notifications;
using ZenteTro.Services;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Plugin.PushNotification;
using PelveNix.Mobile.Core.Ui;
using PelveNix.Mobile.Plt.Android.Service.Common;
using PelveNix.Mobile.Plt.Android.Service.I18n;
using PelveNix.Mobile.Plt.Android.Service.Media;
using PelveNix.Mobile.Plt.Android.Storage;
using PelveNix.Mobile.Services.Common;
using PelveNix.Mobile.Services.I18n;
using PelveNix.Mobile.Services.Media;
using PelveNix.Mobile.Storage;
using XLabs.Platform.Device;
using Device = Xamarin.Forms.Device;

namespace ZenteTro.Droid
{
	[Activity(Label = "Integral Mobile", Theme = "@style/MyTheme", Icon = "@mipmap/ic_launcher", MainLauncher = true, LaunchMode = LaunchMode.SingleTask,
		ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]
	public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
	{
		private string _stationName;
		private string _alarmElement;
		private int _notificationType;
		public static bool IsInCall { get; set; }

		private readonly Dictionary<string, TaskCompletionSource<global::Android.Content.PM.Permission[]>> _requestSources = new Dictionary<string, TaskCompletionSource<global::Android.Content.PM.Permission[]>>();

		/// <summary>
		/// Called by the OS when the Activity is being re-created (usually when returning from
		/// a push notification's deep link)
		/// </summary>
		/// <param name="intent"></param>
		protected override void OnNewIntent(Intent intent)
		{
			// A "Test" extra clears every notification of the app.
			if (intent.HasExtra("Test"))
			{
				NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);
				notificationManager.CancelAll();
			}
            
			if (intent.HasExtra("StationId"))
			{
				var stationId = intent.GetStringExtra("StationId");
				// Answering an alarm call arrives here with the station to open.
				App.AutoStartStationId = stationId;
				App.Messenger.Send(new NotificationNavigationRequestMessage(stationId));
			}

			var action = intent.Action;
			// PdfData is taken only when the action is PdfAction.
			if (action == "PdfAction" && intent.HasExtra("PdfData"))
				App.PdfData = intent.GetStringExtra("PdfData");
			
			base.OnNewIntent(intent);
			PushNotificationManager.ProcessIntent(this, intent, true);
		}

		protected override void OnCreate(Bundle bundle)
		{

			// Static flag, reset whenever the activity is created.
			IsInCall = false;
			
			base.OnCreate(bundle);

			// Services are registered before LoadApplication so App can resolve them. The station
			// id is read before it so App gets it.
			RegisterServices();
			var stationId = HandleIntent();
			
			Xamarin.Forms.Forms.Init(this, bundle);

			PanCardView.Droid.CardsViewRenderer.Preserve();

			LoadApplication(new App(stationId));

			CrossCurrentActivity.Current.Init(this, bundle);
			
			// Whenever the application is opened (cold or warm), check if we're building on a suppoerted Android version as well as locking or unlocking orientation depending on device width
			CheckForRotation();
			// Process the intent that started the app
			PushNotificationManager.ProcessIntent(this,Intent,true);

            AppCenter.Start("APP_CENTER_APP_SECRET",typeof(Analytics),typeof(Crashes));
		}

		/// <summary>
		/// Returns false with default when the intent or key is missing. Only string, bool and int
		/// are read. If TResult is object, the value is read as a string, because object is
		/// assignable from string.
		/// </summary>
		private bool LoadIntentData<TResult>(string key, out TResult container, Intent intent)
		{
			// Check if the intent has the key we are looking for or no intent was passed to this fucntion
			if (intent == null || !intent.HasExtra(key))
			{
				container = default(TResult);
				return false;
			}

			// Does T == string?
			var type = typeof(TResult);
			const bool found = true;
			if (type.IsAssignableFrom(typeof(string)))
			{
				container = (TResult) Convert.ChangeType(intent.GetStringExtra(key), typeof(TResult));
				return found;
			}

			// Does T == boolean?
			if (type.IsAssignableFrom(typeof(bool)))
			{
				container = (TResult) Convert.ChangeType(intent.GetBooleanExtra(key, false), typeof(TResult));
				return found;
			}

			// Does T == int?
			if (type.IsAssignableFrom(typeof(int)))
			{
				container = (TResult) Convert.ChangeType(intent.GetIntExtra(key, -1), typeof(TResult));
				return found;
			}

			container = default(TResult);
			return false;
		}

		private string HandleIntent()
		{
			var id = string.Empty;
			try
			{
				// A null Intent throws and is ignored, leaving an empty string. A missing extra
				// gives null.
				id = Intent.GetStringExtra("StationId");
				App.AutoStartStationId = id;
			}
			catch (Exception)
			{
				// ignored
			}

			try
			{
				var action = Intent.Action;
				if (action == "PdfAction")
					App.PdfData = Intent.GetStringExtra("PdfData");
			}
			catch
			{
				// ignored
			}

			return id;
		}

		private void RegisterServices()
		{
			// Each check skips a service already registered, so a re-created activity does not
			// register it again.
			if (!SimpleIoc.Default.IsRegistered<ILocalizationService>())
			{
				var locService = new LocalizationService();
				// True creates the instance at registration time.
				SimpleIoc.Default.Register<ILocalizationService>(() => locService, true);
			}

			if (!SimpleIoc.Default.IsRegistered<IDevice>())
			{
				SimpleIoc.Default.Register<IDevice>(() => AndroidDevice.CurrentDevice, false);
			}

			if (!SimpleIoc.Default.IsRegistered<IPushNotificationService>())
			{
				SimpleIoc.Default.Register<IPushNotificationService>(() => new PushNotificationService(), true);
			}

			if (!SimpleIoc.Default.IsRegistered<IAudioService> ())
			{
				SimpleIoc.Default.Register<IAudioService> (() => new AudioService());
			}

			if (!SimpleIoc.Default.IsRegistered<IOperatingSystemService>())
			{
				SimpleIoc.Default.Register<IOperatingSystemService>(() => new OperatingSystemService());
			}

			if (!SimpleIoc.Default.IsRegistered<ILocalPushService>())
			{
				SimpleIoc.Default.Register<ILocalPushService>(() => new LocalPushService());
			}

			if (!SimpleIoc.Default.IsRegistered<ISQLite>())
			{
				SimpleIoc.Default.Register<ISQLite, SQLite_Android>();
			}
		}

		private void CheckForRotation(Configuration newConfig = null)
		{
			// Devices that have pre-KitKat 4.4 versions, will ALSO fail to recognize MinWidth/MinHeight compared to HTC and Samsung modified ROMs. These devices are stuck in landscape.
			// Also this is based on experimentation and is undocumented, so may be prone to change in later releases.
			if ((int)Build.VERSION.SdkInt <= 19)
			{
				// lock to portrait
				var device = SimpleIoc.Default.GetInstance<IDevice>();
				if (DisplayHelper.GetDisplayWidth(device) <= 1280)
				{
					LockRotation(Orientation.Portrait);
				}
			}
			
			// Only do this on phones
			if (newConfig?.Orientation == Orientation.Portrait && Device.Idiom == Xamarin.Forms.TargetIdiom.Phone)
			{
                LockRotation(Orientation.Portrait);
			}
			else if (newConfig?.Orientation == Orientation.Landscape && Device.Idiom == Xamarin.Forms.TargetIdiom.Phone)
			{
                LockRotation(Orientation.Portrait);
			}
		}

		private void LockRotation(Orientation orientation)
		{
			switch (orientation)
			{
				case Orientation.Portrait:
					RequestedOrientation = ScreenOrientation.Portrait;
					break;
				case Orientation.Landscape:
					RequestedOrientation = ScreenOrientation.Landscape;
					break;
			}
		}

		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);
			CheckForRotation(newConfig);
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
		{
			// Matched by the comma-joined permission names in order. The key must equal the one
			// built in RequestAppPermission. Results are still forwarded to the plugin.
			var key = string.Join(',', permissions);

			if (_requestSources.TryGetValue(key, out var source))
			{
				source.SetResult(grantResults);
				_requestSources.Remove(key);
			}

			PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		protected override void OnStart()
		{
			base.OnStart();

			// Runs on every start, off the UI thread and not awaited.
			Task.Run(() => RequestAppPermissions());
		}

		private async Task RequestAppPermissions()
		{
			// Location on API 29 and up, notifications on API 33 and up, where posting needs
			// runtime permission. The notification request waits for the location result.
			if ((int)Build.VERSION.SdkInt >= 29)
			{
				await RequestAppPermission(1, Android.Manifest.Permission.AccessCoarseLocation, Android.Manifest.Permission.AccessFineLocation);
			}

			if ((int)Build.VERSION.SdkInt >= 33)
			{
				await RequestAppPermission(2, Android.Manifest.Permission.PostNotifications);
			}
		}
		
		private Task RequestAppPermission(int code, params string[] permissions)
		{
			var missingPermissions = permissions.Where(p => CheckSelfPermission(p) != global::Android.Content.PM.Permission.Granted).ToArray();
			// Nothing is asked when all are granted; Android takes no empty request.
			if (missingPermissions.Length == 0)
				return Task.CompletedTask;
			
			var requestSource = new TaskCompletionSource<global::Android.Content.PM.Permission[]>();
			// The result names the permissions asked, so the key is made of the missing ones. Add
			// throws if the same permission set is still waiting for a result.
			_requestSources.Add(string.Join(',', missingPermissions), requestSource);
			RequestPermissions(missingPermissions, code);
			return requestSource.Task;
		}
	}
}
