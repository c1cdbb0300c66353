/*
 * Describes the initial layout payload: session id, menu item ids, system and settings trees, the
 * user, the device layout, connected stations, and feature and licence flags. TreeObject nodes
 * form recursive trees through Childs. DynamicTreeObject adds two string identifiers and hides
 * Childs with a list of its own subtype. ConnectedStation gives each station's number, name,
 * optional type and LED text lines.
 */
using System.Collections.Generic;
using at.pelvenix.pharao.cloud.common.station.PharaoWeb20;
using at.pelvenix.pharao.web20;
using PelveNix.Mobile.Core.Station.Web20;


namespace PelveNix.Mobile.Cloud.WebSocket.Message
{
    public class InitLayoutMessage
    {
        public string SessionId { get; set; }
        public List<int> MenuItems { get; set; }
        public TreeObject SystemTree { get; set; }
        public TreeObject SettingsTree { get; set; }
        public User User { get; set; }
        public MobileDeviceLayoutExt MobileDeviceLayout { get; set; }
        public string PublicDeepZoomPath { get; set; }
        public List<ConnectedStation> ConnectedStations { get; set; }
        public bool LedSettingsSupport { get; set; }
        public bool FavoritesSupport { get; set; }
        public bool AutoStartFavoritesView { get; set; }
        public string Licensee { get; set; }
        public bool IsLicensed { get; set; }
        public bool HasSystemPermission { get; set; }
        public int? ApiVersion { get; set; }

        public InitLayoutMessage()
        {
            MenuItems = new List<int>();
        }
    }

    public class TreeObject
    {
        public int ViewId { get; set; }
        public string DefaultText { get; set; }
        public bool IsLeaf { get; set; }
        public List<TreeObject> Childs { get; set; }

        public TreeObject()
        {
            // IsLeaf does not follow Childs, so adding children leaves it true unless it is set
            // explicitly.
            IsLeaf = true;
            Childs = new List<TreeObject>();
        }
    }

    public class DynamicTreeObject : TreeObject
    {
        public string DynamicViewId { get; set; } // e.g. WsAddress2DataCenter.AbstractOverview
        public string DynamicDataId { get; set; }// e.g. <objectgroups>...</objectgroups>
        /// <summary>
        /// This list hides the base Childs, so code that sees the node as a TreeObject reads the
        /// base list, which the base constructor made empty, not these children.
        /// </summary>
        public new List<DynamicTreeObject> Childs { get; set; }
        public DynamicTreeObject()
        {
            Childs = new List<DynamicTreeObject>();
        }
    }

    public class ConnectedStation
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public DaemonStationType? StationType { get; set; }
        public IEnumerable<string> LedText { get; set; }
    }
}
