/*
 * Describes a mobile device layout as an identified list of views, one of which may be marked as
 * the default. Each view carries a caption and icon paths in 70x70 and 150x150 sizes for pressed
 * and unpressed states, plus separate Windows icons.
 */
using System;
using System.Collections.Generic;

namespace PelveNix.Mobile.Core.Station.Web20
{
	public class MobileDeviceLayoutExt
	{
		public Guid LayoutId { get; set; }
		public List<MobileDeviceView> Views { get; set; }
		public bool IsDefault { get; set; }
	}

	public class MobileDeviceView
	{
		public ViewId Id { get; set; }
		public string Caption { get; set; }
		public string IconUnpressed70x70 { get; set; }
		public string IconPressed70x70 { get; set; }
		public string IconUnpressed150x150 { get; set; }
		public string IconPressed150x150 { get; set; }
		public string IconWindows70x70 { get; set; }
		public string IconWindows150x150 { get; set; }
		public string DynamicLayoutId { get; set; }
	}
}
