/*
 * Holds a camera entry with address, ports and URL, keyed by its Guid and captioned by Name. As a
 * plan entity its title is Name and its layout is always empty.
 */
using System;
using Newtonsoft.Json;

namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class SystemKamera : DaemonModelBase, IEntity, IPlanEntity
	{
		private EntityKeyData _entityKeyData;

		public Guid Id { get; set; }
		public string Name { get; set; }
		public string IpAddress { get; set; }
		public int? Port { get; set; }
		public int? AndroidPort { get; set; }
		public string CameraUrl { get; set; }

		public int Type { get; set; }

		public EntityKeyData EntityKeyData
		{
			get
			{
				// Built from Id and Name on first access and then cached, so changing either
				// afterwards leaves the old key in place.
				if (_entityKeyData == null)
					_entityKeyData = new EntityKeyData(Id.ToString(), Name);
				return _entityKeyData;
			}
		}

		public string EntityKey
		{
			get
			{
				if (_entityKeyData == null)
					_entityKeyData = new EntityKeyData(Id.ToString(), Name);
				return _entityKeyData.Key;
			}
		}

		public string PlanTitle => Name;

		public string Layout => string.Empty;
	}
}
