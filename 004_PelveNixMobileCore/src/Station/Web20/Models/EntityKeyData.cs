/*
 * Pairs an entity key with a caption. The constructor uses the key as caption when the caption is
 * null or empty.
 */
namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class EntityKeyData
	{
		public string Key { get; set; }
		public string Caption { get; set; }

		public EntityKeyData(string key, string caption)
		{
			Key = key;
			Caption = caption;
			if (string.IsNullOrEmpty(Caption))
				Caption = Key;
		}
	}
}
