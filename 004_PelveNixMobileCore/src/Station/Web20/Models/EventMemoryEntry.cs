/*
 * Holds one event memory record whose fields all arrive as strings. It is matched to dynamic view
 * requests through its numeric EntityID.
 */
using System;
using Newtonsoft.Json;

namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class EventMemoryEntry : IDynamicEntity
	{
		public long EntityID { get; set; }
		public string Nummer { get; set; }
		public string Datum { get; set; }
		public string InfoNummer { get; set; }
		public string TxtArt { get; set; }
		public string TxtKennung { get; set; }
		public string TxtNummer { get; set; }
		public string TxtSB { get; set; }
		public string Zeit { get; set; }

		#region "Dynamic Commands"
		public ViewId ViewId => ViewId.SystemEreignisspeicher;

		/// <summary>
		/// Returns false for null, empty or non-numeric ids. For example, "42" matches only an
		/// entry whose EntityID is 42, and "4x" never matches.
		/// </summary>
		public bool EqualsEntityId(string entityId)
		{
			if (String.IsNullOrEmpty(entityId))
				return false;
			
			Int64 parsedEntity;
			if (Int64.TryParse(entityId, out parsedEntity) == false)
				return false;

			return parsedEntity == EntityID;
		}
		#endregion
	}
}
