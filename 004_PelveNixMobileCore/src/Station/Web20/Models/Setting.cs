/*
 * Holds a keyed setting with an untyped value, optional metadata id and role or permission ids,
 * addressed as an entity through EntityKeyData.
 */
using Newtonsoft.Json;

namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class Setting : IEntity
	{
		public string Key { get; set; }
		public string Title { get; set; }
		public string Memo { get; set; }
		public object Value { get; set; }
		
		public int? MetadataId { get; set; }
		public string RoleId { get; set; }
		public string PermissionId { get; set; }

		#region "Entity"
		public string EntityKeyId { get; set; }

		/// <summary>
		/// Copies Value into obj only when it is a string; otherwise obj is left untouched and the
		/// method returns false.
		/// </summary>
		public bool TryGetValueAsString(ref string obj)
		{
			var val = Value as string;
			if (val != null) {
				obj = val;
				return true;
			}
			return false;
		}

		public EntityKeyData EntityKeyData { get; set; }
		/// <summary>
		/// Reads null while EntityKeyData is unset, and is left out of JSON output because it is
		/// derived.
		/// </summary>
		[JsonIgnore]
		public string EntityKey { get { return EntityKeyData?.Key; } }
		#endregion

	}
}
