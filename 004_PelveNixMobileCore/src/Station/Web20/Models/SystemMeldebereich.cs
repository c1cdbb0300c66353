/*
 * Holds a zone entry keyed as "StationNumber.SB.MB", with Text as both caption and plan title. For
 * example, station 1, SB 2 and MB 5 give "1.2.5".
 */
namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class SystemMeldebereich : DaemonModelBase, IEntity, IPlanEntity
	{
		private EntityKeyData _entityKeyData;

		public byte SB { get; set; }
		public string SBBezeichnung { get; set; }
		public byte MB { get; set; }
		public string Text { get; set; }
		public byte RuheOffen { get; set; }
		public byte EinAus { get; set; }
		public byte Alarm { get; set; }
		public int Nummer { get; set; }
		
		public EntityKeyData EntityKeyData
		{
			get
			{
				// Built once and cached. Nummer is not part of the key, so two entries that differ
				// only in Nummer share a key.
				if (_entityKeyData == null)
					_entityKeyData = new EntityKeyData(string.Format("{0}.{1}.{2}", StationNumber, SB, MB), Text);
				return _entityKeyData;
			}
		}

		public string EntityKey
		{
			get
			{
				if (_entityKeyData == null)
					_entityKeyData = new EntityKeyData(string.Format("{0}.{1}.{2}", StationNumber, SB, MB), Text);
				return _entityKeyData.Key;
			}
		}
		public string PlanTitle => Text;

		public string Layout => string.Empty;
	}
}
