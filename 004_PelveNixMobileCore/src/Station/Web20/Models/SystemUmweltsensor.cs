/*
 * Holds an environmental sensor whose value, unit, warn level and range are all strings, plus
 * cover-sabotage and communication-fault flags. It is keyed lazily as "StationNumber.Nummer".
 */
namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class SystemUmweltsensor : DaemonModelBase, IEntity
	{
		private EntityKeyData _entityKeyData;

		public byte Nummer { get; set; }
		public string Text { get; set; }
		public string Value { get; set; }
		public string Unit { get; set; }
		public string WarnLevel { get; set; }
		public string Range { get; set; }
		public bool SaboDeckel { get; set; }
		public bool FaultKomm { get; set; }
		public string SensorTyp { get; set; }
		public bool HasHistoricalData { get; set; }

		/// <summary>
		/// For example, station 2 with Nummer 9 gives "2.9". The getters below cache the result
		/// after first use.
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
	}
}
