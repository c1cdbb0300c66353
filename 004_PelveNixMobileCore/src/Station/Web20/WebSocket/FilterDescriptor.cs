/*
 * One filter condition: a property path, an operator, a value and a case-sensitivity flag.
 */
namespace PelveNix.Mobile.Core.Station.Web20.WebSocket
{
	public class FilterDescriptor
	{
		public string PropertyPath { get; set; }
		public FilterOperator Operator { get; set; }
		public object Value { get; set; }
		public bool IsCaseSensitive { get; set; }
	}
}
