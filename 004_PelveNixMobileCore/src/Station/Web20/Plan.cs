/*
 * Holds a floor plan record with deep zoom status, progress, size, zoom levels and sort order.
 * Each new instance gets a fresh Guid and a deep zoom status of 0.
 */
using System;
using PelveNix.Mobile.Core.Station.Web20.Models;

namespace PelveNix.Mobile.Core.Station.Web20
{
	public class Plan : IEntity
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public Guid FileId { get; set; }
		public int DeepZoomStatus { get; set; }
		public int DeepZoomPercentage { get; set; }
		public string DeepZoomMessage { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int DeepZoomLevels { get; set; }
		public int SortOrder { get; set; }

		public Plan()
		{
			Id = Guid.NewGuid();
			DeepZoomStatus = 0;
		}

		/// <summary>
		/// Unlike the System* models, this key is not cached: each read of EntityKeyData or
		/// EntityKey builds a new object from the current Id and Name.
		/// </summary>
		private EntityKeyData CreateKey()
		{
			return new EntityKeyData(Id.ToString(), Name);
		}

		public EntityKeyData EntityKeyData
		{
			get { return CreateKey(); }
		}

		public string EntityKey
		{
			get { return CreateKey().Key; }
		}
	}
}
