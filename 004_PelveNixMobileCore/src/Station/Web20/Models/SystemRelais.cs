/*
 * Holds a relay entry with a status byte and its associated SB numbers, keyed lazily as
 * "StationNumber.Nummer".
 */
using System.Collections.Generic;

namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class SystemRelais : DaemonModelBase, IEntity, IPlanEntity
	{
		private EntityKeyData _entityKeyData;

		public byte Nummer { get; set; }
		public string Text { get; set; }
		public byte Status { get; set; }
		public IEnumerable<int> SB { get; set; }

		/// <summary>
		/// Nummer is a byte, so keys per station run from "n.0" to "n.255". The getters below cache
		/// the result after the first call.
		/// </summary>
		private EntityKeyData CreateKey()
		{
			return new EntityKeyData(string.Format("{0}.{1}", StationNumber, Nummer), Text);
		}

		public EntityKeyData EntityKeyData
		{
			get
			{
				if (_entityKeyData == null)
					_entityKeyData = CreateKey();
				return _entityKeyData;
			}
		}

		public string EntityKey
		{
			get
			{
				if (_entityKeyData == null)
					_entityKeyData = CreateKey();
				return _entityKeyData.Key;
			}
		}

		public string PlanTitle => Text;

		public string Layout => string.Empty;
	}
}
