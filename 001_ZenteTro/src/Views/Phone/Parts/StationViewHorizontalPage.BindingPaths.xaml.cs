/*
 * Holds, as private constants of this partial page class, the property-path strings that its other
 * parts can use to bind controls to the station control panel view model. Keeping each path in one
 * constant lets controls that bind the same value share one string.
 */
using ZenteTro.ViewModels;

namespace ZenteTro.Views.Phone.Parts
{
	public partial class StationViewHorizontalPage
	{
		// Indicator lamps of the panel, bound to StationControlPanelViewModel
		private const string StationLed7StatePath = "StationLeds.StationLedModels[7].State";
		/// <summary>
		/// These indexed paths are plain literals, so the compiler does not check them, and
		/// renaming StationLeds, StationLedModels or State does not update them.
		/// </summary>
		private const string StationLed8StatePath = "StationLeds.StationLedModels[8].State";
		private const string StationLed10StatePath = "StationLeds.StationLedModels[10].State";
		private const string StationLed11StatePath = "StationLeds.StationLedModels[11].State";
		private const string StationLed12StatePath = "StationLeds.StationLedModels[12].State";
		private const string StationLed13StatePath = "StationLeds.StationLedModels[13].State";

		// Summary texts
		private const string BetriebSum1Path = nameof(StationControlPanelViewModel.BetriebSum1);
		/// <summary>
		/// nameof yields only the member name, for example "StorungSum1", so each path names a
		/// top-level view model property. Renaming the property through refactoring updates the
		/// path, and removing it is a compile error.
		/// </summary>
		private const string StorungSum1Path = nameof(StationControlPanelViewModel.StorungSum1);
		private const string SystemSum1Path = nameof(StationControlPanelViewModel.SystemSum1);
		private const string EnergieSum1Path = nameof(StationControlPanelViewModel.EnergieSum1);
		private const string AbschaltungSum1Path = nameof(StationControlPanelViewModel.AbschaltungSum1);
		private const string RevisionSum1Path = nameof(StationControlPanelViewModel.RevisionSum1);
		private const string BrandschutzSum1Path = nameof(StationControlPanelViewModel.BrandschutzSum1);
		private const string EinrichtungSum1Path = nameof(StationControlPanelViewModel.EinrichtungSum1);
		private const string ServiceRufenSum1Path = nameof(StationControlPanelViewModel.ServiceRufenSum1);

		// Transmission texts, each bound by two controls
		private const string UeAuslosung1Path = nameof(StationControlPanelViewModel.UeAuslosung1);
		/// <summary>
		/// Each numbered pair, such as UeAuslosung1 and UeAuslosung2, names two separate
		/// properties, not one property at two indexes.
		/// </summary>
		private const string UeAuslosung2Path = nameof(StationControlPanelViewModel.UeAuslosung2);
		private const string UeStorung1Path = nameof(StationControlPanelViewModel.UeStorung1);
		private const string UeStorung2Path = nameof(StationControlPanelViewModel.UeStorung2);
		private const string Feuerwehr1Path = nameof(StationControlPanelViewModel.Feuerwehr1);
		private const string Feuerwehr2Path = nameof(StationControlPanelViewModel.Feuerwehr2);
		private const string UeAbschaltung1Path = nameof(StationControlPanelViewModel.UeAbschaltung1);
		private const string UeAbschaltung2Path = nameof(StationControlPanelViewModel.UeAbschaltung2);

		// Keypad command, bound by two controls
		private const string KeyDownCommandPath = nameof(StationControlPanelViewModel.KeyDownCommand);

		// Group text, bound by two controls
		private const string Gruppe1Path = nameof(StationControlPanelViewModel.Gruppe1);
	}
}
