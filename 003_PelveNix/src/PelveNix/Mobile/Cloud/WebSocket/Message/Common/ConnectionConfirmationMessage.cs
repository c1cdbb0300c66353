/*
 * Carries the session id, custom station fields, keep-alive and geo-check settings, per-Guid
 * permission flags, gesture-login state, a type code and an operation flag. The constructor starts
 * Permissions as an empty dictionary, while CustomStationFields stays null until it is set.
 */
using System;
using System.Collections.Generic;

namespace PelveNix.Mobile.Cloud.WebSocket.Message.Common
{
    /// <summary>
    /// ConnectionConfirmationMessage is used to respond to a ConnectToStationAPI call
    /// </summary>
    public class ConnectionConfirmationMessage
    {
        public string SessionId { get; set; }
        public List<at.pelvenix.pharao.cloud.common.station.Common.CustomStationField> CustomStationFields { get; set; }
        public bool KeepAliveEnabled { get; set; }
        public int KeepAliveInterval { get; set; }
        public bool GeoCheckEnabled { get; set; }
        public Dictionary<Guid, bool> Permissions { get; set; }
        public bool GestureLoginConfigured { get; set; }
        public string TypeCode { get; set; }
        public bool OperationAllowed { get; set; }

        public ConnectionConfirmationMessage()
        {
            Permissions = new Dictionary<Guid, bool>();
        }
    }
}
