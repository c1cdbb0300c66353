/*
 * Holds a presence panel entry whose entity key is built lazily as "StationNumber.Nummer" and
 * captioned by Text. For example, station 3 with number 12 gives "3.12".
 */
using System.Collections.Generic;

namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class SystemAnwesenheitstableau : DaemonModelBase, IEntity
	{
		private EntityKeyData _entityKeyData;

		public int Nummer { get; set; }
		public string Text { get; set; }
		public byte Anwesenheit { get; set; }
		public bool InFunktion { get; set; }
		public IEnumerable<int> SB_Anwesenheit { get; set; }
		public IEnumerable<string> SB_Names { get; set; }
		public EntityKeyData EntityKeyData
		{
			get
			{
				// The key is cached on first read by either getter, so later changes to
				// StationNumber, Nummer or Text do not update it.
				if (_entityKeyData == null)
					_entityKeyData = new EntityKeyData(string.Format("{0}.{1}", StationNumber, Nummer), Text);
				return _entityKeyData;
			}
		}

		public string EntityKey
		{
			get
			{
				if (_entityKeyData == null)
					_entityKeyData = new EntityKeyData(string.Format("{0}.{1}", StationNumber, Nummer), Text);
				return _entityKeyData.Key;
			}
		}
	}
}
