/*
 * Holds an area entry with state bytes and a list of MB numbers. It is keyed lazily as
 * "StationNumber.Nr" and captioned by Bezeichnung, which is also its plan title.
 */
using System.Collections.Generic;

namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class SystemSicherungsbereich : DaemonModelBase, IEntity, IPlanEntity
	{
		private EntityKeyData _entityKeyData;

		public byte Nr { get; set; }
		public string Bezeichnung { get; set; }
		public byte Zustand { get; set; }
		public byte Bereit { get; set; }
		public byte Stoerung { get; set; }
		public byte Sabotage { get; set; }
		public byte Alarm { get; set; }
		public IEnumerable<int> MB { get; set; }

		/// <summary>
		/// The getters call this at most once per instance. For example, station 4 with Nr 1 gives
		/// key "4.1"; if Bezeichnung is empty, the caption falls back to that key.
		/// </summary>
		private EntityKeyData CreateKey()
		{
			return new EntityKeyData(string.Format("{0}.{1}", StationNumber, Nr), Bezeichnung);
		}

		public EntityKeyData EntityKeyData
		{
			get
			{
				if (_entityKeyData == null) _entityKeyData = CreateKey();
				return _entityKeyData;
			}
		}

		public string EntityKey
		{
			get
			{
				if (_entityKeyData == null) _entityKeyData = CreateKey();
				return _entityKeyData.Key;
			}
		}

		public string PlanTitle => Bezeichnung;

		public string Layout => string.Empty;
	}
}
