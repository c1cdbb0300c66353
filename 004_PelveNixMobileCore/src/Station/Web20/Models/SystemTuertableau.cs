/*
 * Holds a door panel entry with alarm, monitoring, release and presence bytes. It is keyed lazily
 * as "StationNumber.Nummer", with Text as caption and plan title.
 */
using PelveNix.Mobile.Core.Station.Web20;

namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class SystemTuertableau : DaemonModelBase, IEntity, IPlanEntity
	{
		private EntityKeyData _entityKeyData;

		public byte Nummer { get; set; }
		public string Text { get; set; }
		public byte OffenAlarm { get; set; }
		public byte Ueberwachung { get; set; }
		public byte Freigabe { get; set; }
		public byte Anwesenheit { get; set; }

		/// <summary>
		/// Whichever key getter runs first caches this result, so later edits to Nummer or Text are
		/// not reflected in the key.
		/// </summary>
		private EntityKeyData CreateKey()
		{
			return new EntityKeyData(string.Format("{0}.{1}", StationNumber, Nummer), Text);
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

		public string PlanTitle => Text;

		public string Layout => string.Empty;
	}
}
