/*
 * Describes a command a station offers: its identifiers, caption, daemon command number, group,
 * free-form properties and the environments it applies to.
 */
using System.Collections.Generic;

namespace PelveNix.Mobile.Core.Station.Web20.Models
{
	public class Command
	{
		public enum EnCommandEnvironment
		{
			Local,
			Cloud,
			Both
		}

		public CommandId Id {get;set;}
		public string CommandId { get; set; }
		public string Caption { get; set; }
		public int DaemonCommandNumber { get; set; }
		/// <summary>
		/// Unless it is set explicitly, a command's environment is Both.
		/// </summary>
		public EnCommandEnvironment CommandEnvironment { get; set; } = EnCommandEnvironment.Both;
		public string CommandGroup { get; set; }
		public Dictionary<string, object> Properties { get; set; }

		#region "Dynamic Commands"
		public string DynamicViewId { get; set; }
		#endregion
	}
}
