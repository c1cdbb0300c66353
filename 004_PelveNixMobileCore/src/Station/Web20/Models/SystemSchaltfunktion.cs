/*
 * Holds a control function record, matched to dynamic view requests by its numeric Nummer, with
 * flags for form pages and grid editing.
 */
namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class SystemSchaltfunktion : IDynamicEntity
	{
		public long Nummer { get; set; }
		public string Bezeichnung { get; set; }
		public long SB { get; set; }
		public long SF { get; set; }
		public bool konfig { get; set; }
		public bool changed { get; set; }
		public string Info { get; set; }
		public bool dauAktiv { get; set; }
		public string SB_bez { get; set; }

		public string DynamicViewId { get; set; }
		public bool HasFormPage { get; set; }
		public bool AllowGridEdit { get; set; }

		public ViewId ViewId => ViewId.SystemControlFunctions;

		/// <summary>
		/// Returns false for null, empty or non-numeric ids. For example, "15" matches only when
		/// Nummer is 15.
		/// </summary>
		public bool EqualsEntityId(string entityId)
		{
			if (string.IsNullOrEmpty(entityId))
				return false;

			long parsedEntity;
			if (long.TryParse(entityId, out parsedEntity) == false)
				return false;

			return parsedEntity == Nummer;
		}

	}
}
