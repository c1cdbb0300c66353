using System;
using ZenteTro.I18n;
using PelveNix.Mobile.Core.ViewModel;
using PelveNix.PharaoCloud.Api.Common.ViewModels.Cloud;
using Xamarin.Forms;

namespace ZenteTro.ViewModels
{
	/// <summary>
	/// The stations view model.
	/// </summary>
	public class StationViewModel : ViewModelBase<StationServiceModel>
	{
		#region fields

		#region constants

		/// <summary>
		/// The station type code for brand stations.
		/// </summary>
		public const string STATION_TYPECODE_BRAND = "BRAND";

		/// <summary>
		/// The station type code for demo stations.
		/// </summary>
		public const string STATION_TYPECODE_DEMO = "DEMO";

		/// <summary>
		/// The station type code for digi stations.
		/// </summary>
		public const string STATION_TYPECODE_DIGI = "DIGI";

		/// <summary>
		/// The station type code for pharaonet stations.
		/// </summary>
		public const string STATION_TYPECODE_PHARAONET = "PHARAONET";

		/// <summary>
		/// The station type code for web 2.0 stations.
		/// </summary>
		public const string STATION_TYPECODE_WEB20 = "WEB20";

		/// <summary>
		/// The station type code for humidity stations.
		/// </summary>
		public const string STATION_TYPECODE_HUMIDITY = "HUMIDITY";

		/// <summary>
		/// The station type code for hailios stations.
		/// </summary>
		public const string STATION_TYPECODE_HAILIOS = "HAILIOS";
		#endregion

		#endregion

		/// <summary>
		/// Station identifier; like the other writable properties here it writes straight through
		/// to the wrapped model and raises a change only when the value differs.
		/// </summary>
		public string StationId
		{
			get
			{
				return Model.StationId;
			}
			set
			{
				if (Model.StationId != value)
				{
					Model.StationId = value;
					OnPropertyChanged();
				}
			}
		}

		public string Name
		{
			get
			{
				return Model.Name;
			}
			set
			{
				if (Model.Name != value)
				{
					Model.Name = value;
					OnPropertyChanged();
				}
			}
		}

		public string TypeCode
		{
			get
			{
				return Model.TypeCode;
			}
			set
			{
				if (Model.TypeCode != value)
				{
					Model.TypeCode = value;
					OnPropertyChanged();
				}
			}
		}

		public bool IsOnline
		{
			get
			{
				return Model.IsOnline;
			}
		}

        /// <summary>
        /// A null connection state from the model counts as not connected.
        /// </summary>
        public bool IspState
        {
            get
            {
                return Model.ConnectionState ?? false;
            }
        }

		/// <summary>
		/// Falls back to the localized "no report" text when the last message is null or empty, so
		/// the view never shows a blank line.
		/// </summary>
		public string StationMessage
		{
			get
			{
				if (!string.IsNullOrEmpty(Model.LastMessage))
				{
					return Model.LastMessage;
				}

				return AppResources.NoReportSince31Days;
			}
		}

		public string StationNumber
		{
			get
			{
				return Model.StationNumber;
			}
        }

		/// <summary>
		/// Both images are loaded once and cached on App, then shared by every station row; the
		/// choice follows ConnectionState, not IsOnline.
		/// </summary>
		public ImageSource StatusImage
		{
			get
			{

				if (Model.ConnectionState ?? false)
				{
					if (App.OnlineImageSource == null) { App.OnlineImageSource = ImageSource.FromFile("online.png"); }

					return App.OnlineImageSource;
				}
				if (App.OfflineImageSource == null) { App.OfflineImageSource = ImageSource.FromFile("offline.png"); }

				return App.OfflineImageSource;

			}
		}

		/// <summary>
		/// Connected stations use the themed text colour; all others use a fixed grey (172, 172,
		/// 172) so they read as inactive.
		/// </summary>
		public Color PrimaryTextColor
		{
			get
			{
				if (Model.ConnectionState ?? false)
				{
					return (Color)Application.Current.Resources["LanlalorColorTextBlack"];
				}
				return Color.FromRgb(172, 172, 172);
			}
		}

		public Color SecondaryTextColor
		{
			get
			{
				if (Model.ConnectionState ?? false)
				{
					return (Color)Application.Current.Resources["LanlalorColorTextBlack"];
				}

				return Color.FromRgb(172, 172, 172);
			}
		}

		/// <summary>
		/// Null becomes an empty string on read; the setter compares against the raw model value.
		/// </summary>
		public string GeoImageUrl
		{
			get
			{
				return ConvertGeoImageSize(Model.GeoImageUrl);
			}
			set
			{
				if (Model.GeoImageUrl != value)
				{
					Model.GeoImageUrl = value;
					OnPropertyChanged();
				}
			}
        }

        public StationViewModel(StationServiceModel model) : base(model)
		{
		}

		/// <summary>
		/// Any non-empty URL is returned unchanged.
		/// </summary>
		private string ConvertGeoImageSize(string geoImageUrl)
		{
			if (string.IsNullOrEmpty(geoImageUrl)) { return string.Empty; }

			return geoImageUrl;
		}
	}
}
