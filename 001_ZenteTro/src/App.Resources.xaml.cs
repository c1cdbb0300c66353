/*
 * Fills the app resource dictionary with colors, sizes and styles.
 */
using Syncfusion.Licensing;
using Xamarin.Forms;
using Button = XLabs.Forms.Controls.ExtendedButton;

namespace ZenteTro
{
	public partial class App : Application
	{
		/// <summary>
		/// Styles read earlier keys by index, so entry order matters.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ResourceDictionary();
			Resources = resources;

			resources.Add("LanlalorColorBluePrimary", Color.FromHex("#005EAC"));
			resources.Add("LanlalorColorBlueButton", Color.FromHex("#00529D"));
			resources.Add("LanlalorColorBlueLinks", Color.FromHex("#0065B0"));
			resources.Add("LanlalorColorWhiteText", Color.FromHex("#FFFFFF"));
			resources.Add("LanlalorColorTextBlack", Color.FromHex("#000000"));
			resources.Add("LanlalorColorWhiteBackground", Color.FromHex("#F9F9F9"));
			resources.Add("LanlalorColorGrayBackground", Color.FromHex("#C7C7CC"));
			resources.Add("LanlalorColorGrayBorder", Color.FromHex("#C7C7CC"));
			resources.Add("LanlalorColorGrayTable", Color.FromHex("#6E6E6E"));
			resources.Add("LanlalorColorBlackListElement", Color.FromHex("#000000"));
			resources.Add("LanlalorColorLightGreyBackground", Color.FromHex("#F0EFF5"));
			resources.Add("LanlalorColorStatusOk", Color.FromHex("#329900"));
			resources.Add("LanlalorColorStatusInfo", Color.FromHex("#005EAC"));
			resources.Add("LanlalorColorStatusWarning", Color.FromHex("#FFA800"));
			resources.Add("LanlalorColorStatusAlarm", Color.FromHex("#FF1700"));
			resources.Add("LanlalorColorStatusOffline", Color.FromHex("#E6E6E6"));
			resources.Add("LanlalorColorMessageTypeMessageAlarm", Color.FromHex("#FF1700"));
			resources.Add("LanlalorColorMessageTypeMessageFault", Color.FromHex("#FFA800"));
			resources.Add("LanlalorColorMessageTypeMessageMisc", Color.FromHex("#329900"));
			resources.Add("LanlalorColorMessageTypeInfo", Color.FromHex("#005EAC"));
			resources.Add("LanlalorColorMessageTypeWarning", Color.FromHex("#6E6E6E"));
			resources.Add("LanlalorColorMessageTypeError", Color.FromHex("#6E6E6E"));
			resources.Add("LanlalorColorHighlight", Color.FromHex("#DDDDDD"));

			resources.Add("LanlalorButtonBoxHeight", new GridLength(44));
			resources.Add("LanlalorButtonBoxLength", new GridLength(44));
			resources.Add("LanlalorLabelFontSize", 16);
			resources.Add("LanlalorVerticalLabelFontSize", 16);
			resources.Add("LanlalorVerticalLabelHeight", 19);
			resources.Add("LanlalorVerticalLabelGridLength", new GridLength(19));
			resources.Add("LanlalorLabelFontSizeSmall", 12);
			resources.Add("LanlalorVerticalLabelFontSizeSmall", 12);
			resources.Add("LanlalorSideDrawerWidth", 250d);
			resources.Add("LanlalorButtonSpacing", 12d);
			resources.Add("LanlalorButtonLabelSpacing", 6d);
			resources.Add("LanlalorButtonRowHeight", 58d);
			resources.Add("LanlalorButtonGridValue", new GridLength(58));
			resources.Add("LanlalorStationDisplayFontSize", 16);
			resources.Add("LanlalorVerticalStationDisplayFontSize", 16);
			resources.Add("IsVisibleXs", true);

			resources.Add(new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = Color.Black }
				}
			});

			resources.Add("LanlalorStationListHeadline", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontSizeProperty, Value = 22d }
				}
			});

			resources.Add("LanlalorLightGreyButton", new Style(typeof(StackLayout))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["LanlalorColorLightGreyBackground"] }
				}
			});

			resources.Add("LanlalorHeaderLabelStyle", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = resources["LanlalorColorBlackListElement"] },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) }
				}
			});

			resources.Add("LanlalorDetailHeaderLabelStyle", new Style(typeof(Label))
			{
				BasedOn = (Style)resources["LanlalorHeaderLabelStyle"],
				Setters =
				{
					new Setter { Property = Label.FontSizeProperty, Value = 22d }
				}
			});

			resources.Add("LanlalorEntryFrameStyle", new Style(typeof(Frame))
			{
				Setters =
				{
					new Setter { Property = Frame.HasShadowProperty, Value = false },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["LanlalorColorWhiteText"] },
					new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0, 0, 0, 0) }
				}
			});

			resources.Add("LanlalorSearchBarStyle", new Style(typeof(SearchBar))
			{
				Setters =
				{
					new Setter { Property = SearchBar.TextColorProperty, Value = resources["LanlalorColorWhiteText"] },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["LanlalorColorBluePrimary"] }
				}
			});

			resources.Add("LanlalorEntryStyle", new Style(typeof(Entry))
			{
				Setters =
				{
					new Setter { Property = Entry.TextColorProperty, Value = resources["LanlalorColorBluePrimary"] },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Entry.PlaceholderColorProperty, Value = Color.FromHex("#C7C7CD") }
				}
			});

			resources.Add(new Style(typeof(Controls.LanlalorEntry))
			{
				Setters =
				{
					new Setter { Property = Entry.TextColorProperty, Value = resources["LanlalorColorBluePrimary"] },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Entry.PlaceholderColorProperty, Value = Color.FromHex("#C7C7CD") }
				}
			});

			resources.Add("LanlalorEntryDefaultStyle", new Style(typeof(Entry))
			{
				Setters =
				{
					new Setter { Property = Entry.TextColorProperty, Value = Color.Black },
					new Setter { Property = Entry.PlaceholderColorProperty, Value = Color.FromHex("#57575D") },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill },
					new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = TextAlignment.Start }
				}
			});

			resources.Add("LanlalorLoginButton", new Style(typeof(Xamarin.Forms.Button))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["LanlalorColorBlueButton"] },
					new Setter { Property = Xamarin.Forms.Button.TextColorProperty, Value = resources["LanlalorColorWhiteText"] },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 60d }
				}
			});

			resources.Add("LanlalorSwitchLoginProviderButton", new Style(typeof(Xamarin.Forms.Button))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["LanlalorColorBluePrimary"] },
					new Setter { Property = Xamarin.Forms.Button.TextColorProperty, Value = resources["LanlalorColorWhiteText"] },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 60d }
				}
			});

			resources.Add("LanlalorSidebarButtons", new Style(typeof(XLabs.Forms.Controls.ExtendedButton))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#ffffff") },
					new Setter { Property = Xamarin.Forms.Button.TextColorProperty, Value = Color.FromHex("#000000") },
					new Setter { Property = Xamarin.Forms.Button.BorderRadiusProperty, Value = 0 },
					new Setter { Property = XLabs.Forms.Controls.ExtendedButton.HorizontalContentAlignmentProperty, Value = TextAlignment.Start },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = View.MarginProperty, Value = new Thickness(5, 0, 5, 0) }
				}
			});

			resources.Add("LanlalorSidebarImageButtons", new Style(typeof(XLabs.Forms.Controls.ImageButton))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#ffffff") },
					new Setter { Property = Xamarin.Forms.Button.TextColorProperty, Value = Color.FromHex("#000000") },
					new Setter { Property = Xamarin.Forms.Button.BorderRadiusProperty, Value = 0 },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = View.MarginProperty, Value = new Thickness(5, 0, 5, 0) }
				}
			});

			resources.Add("LanlalorWhiteButtons", new Style(typeof(Xamarin.Forms.Button))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#ffffff") },
					new Setter { Property = Xamarin.Forms.Button.TextColorProperty, Value = Color.FromHex("#000000") },
					new Setter { Property = Xamarin.Forms.Button.BorderRadiusProperty, Value = 0 },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand }
				}
			});

			resources.Add("LanlalorBlueButtons", new Style(typeof(Xamarin.Forms.Button))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["LanlalorColorBluePrimary"] },
					new Setter { Property = Xamarin.Forms.Button.TextColorProperty, Value = resources["LanlalorColorWhiteText"] },
					new Setter { Property = Xamarin.Forms.Button.BorderRadiusProperty, Value = 0 }
				}
			});

			resources.Add("LanlalorSettingsContentView", new Style(typeof(ContentView))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#ffffff") },
					new Setter { Property = Layout.PaddingProperty, Value = new Thickness(8) }
				}
			});

			resources.Add("LanlalorSettingsItemStackLayout", new Style(typeof(ContentView))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#fff") },
					new Setter { Property = Layout.PaddingProperty, Value = new Thickness(8) }
				}
			});

			resources.Add("LanlalorSettingsItemLabel", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#ffffff") },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 25d },
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black }
				}
			});

			resources.Add("LanlalorSettingsPagesBackground", new Style(typeof(StackLayout))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["LanlalorColorLightGreyBackground"] },
					new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Vertical },
					new Setter { Property = StackLayout.SpacingProperty, Value = 0d }
				}
			});

			resources.Add("LanlalorSettingsHeadline", new Style(typeof(ContentView))
			{
				Setters =
				{
					new Setter
					{
						Property = Layout.PaddingProperty,
						Value = new OnPlatform<Thickness>
						{
							Android = new Thickness(9, 6, 8, 4),
							iOS = new Thickness(8, 18, 8, 4)
						}
					}
				}
			});

			resources.Add("LanlalorSettingsHeadlineLabel", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter
					{
						Property = Label.TextColorProperty,
						Value = new OnPlatform<Color>
						{
							Android = Color.FromHex("#323232"),
							iOS = Color.FromHex("#6A696D")
						}
					},
					new Setter
					{
						Property = View.MarginProperty,
						Value = new OnPlatform<Thickness>
						{
							Android = new Thickness(8),
							iOS = new Thickness(0)
						}
					}
				}
			});

			resources.Add("LanlalorSettingBlock", new Style(typeof(StackLayout))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White },
					new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Vertical },
					new Setter { Property = StackLayout.SpacingProperty, Value = 0d }
				}
			});

			resources.Add("LanlalorSeparator", new Style(typeof(BoxView))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#d5d5d8") },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d },
					new Setter { Property = View.MarginProperty, Value = new Thickness(0) }
				}
			});

			resources.Add("LanlalorSeparatorVertical", new Style(typeof(BoxView))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#d5d5d8") },
					new Setter { Property = VisualElement.WidthRequestProperty, Value = 1d },
					new Setter { Property = View.MarginProperty, Value = new Thickness(0) }
				}
			});

			resources.Add("LanlalorSettingsGrid", new Style(typeof(Grid))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White },
					new Setter { Property = Grid.RowSpacingProperty, Value = 0d }
				}
			});

			resources.Add("LanlalorSettingsListView", new Style(typeof(ListView))
			{
				Setters =
				{
					new Setter { Property = ListView.SeparatorColorProperty, Value = Color.Transparent },
					new Setter { Property = ListView.SeparatorVisibilityProperty, Value = SeparatorVisibility.None }
				}
			});

			resources.Add("LanlalorMenuGrid", new Style(typeof(Grid))
			{
				Setters =
				{
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White },
					new Setter { Property = Layout.PaddingProperty, Value = new Thickness(8) },
					new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center }
				}
			});

			resources.Add("LanlalorMenuLabel", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black }
				}
			});

			resources.Add("LanlalorNextButtonArrow", new Style(typeof(Image))
			{
				Setters =
				{
					new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("arrow_right.png") },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 15d }
				}
			});

			resources.Add("LanlalorPrevButtonArrow", new Style(typeof(Image))
			{
				Setters =
				{
					new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("arrow_left.png") },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand },
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 15d }
				}
			});

			resources.Add("LanlaLorBlueHintTopicBox", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#fff") },
					new Setter { Property = Label.FontSizeProperty, Value = 16d }
				}
			});

			resources.Add("LanlaLorWhiteHintMessageBox", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#000") },
					new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) }
				}
			});

			resources.Add("LanlalorStationViewBackgroundColor", Color.FromHex("#E4E4E4"));
			resources.Add("LanlalorStationViewLabelTextColor", Color.FromHex("#000000"));
			resources.Add("LanlalorStationViewDisplayTextColor", Color.FromHex("#000000"));
			resources.Add("LanlalorStationViewDisplayBackgroundColor", Color.FromHex("#FFFFFF"));
			resources.Add("LanlalorStationViewDisplayInvertTextColor", Color.FromHex("#FFFFFF"));
			resources.Add("LanlalorStationViewDisplayInvertBackgroundColor", Color.FromHex("#000000"));

			resources.Add("LanlalorStationViewLabel", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = resources["LanlalorStationViewLabelTextColor"] },
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.FontSizeProperty, Value = new Xamarin.Forms.Internals.DynamicResource("LanlalorLabelFontSize") }
				}
			});

			resources.Add("LanlalorVerticalStationViewLabel", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = resources["LanlalorStationViewLabelTextColor"] },
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.FontSizeProperty, Value = new Xamarin.Forms.Internals.DynamicResource("LanlalorVerticalLabelFontSize") }
				}
			});

			resources.Add("LanlalorStationDisplayNumberText", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontSizeProperty, Value = new Xamarin.Forms.Internals.DynamicResource("LanlalorLabelFontSize") },
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White }
				}
			});

			resources.Add("LanlalorVerticalStationDisplayNumberText", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontSizeProperty, Value = new Xamarin.Forms.Internals.DynamicResource("LanlalorVerticalStationDisplayFontSize") },
					new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.TextColorProperty, Value = Color.Black },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White }
				}
			});
		}
	}
}
