/*
 * Holds a group entry with state bytes, an SB byte and a list of MB numbers. It is keyed lazily as
 * "StationNumber.Nummer" and captioned by Text.
 */
using System.Collections.Generic;

namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class SystemMeldergruppe : DaemonModelBase, IEntity, IPlanEntity
	{
		private EntityKeyData _entityKeyData;

		public int Nummer { get; set; }
		public string Text { get; set; }
		public byte RuheOffen { get; set; }
		public byte EinAus { get; set; }
		public byte Alarm { get; set; }
		public byte SB { get; set; }
		public List<int> MB { get; set; }
		
		/// <summary>
		/// Both key getters call this only while the cached key is null, so it runs at most once
		/// per instance. For example, station 2 with Nummer 7 gives "2.7"; SB and MB play no part
		/// in the key.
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

		public string PlanTitle
		{
			get { return Text; }
		}

		public string Layout
		{
			get { return string.Empty; }
		}
	}
}
