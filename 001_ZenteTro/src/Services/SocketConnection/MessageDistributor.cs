/*
 * Routes each received WsMessage by its MessageType string. For four types it deserializes the
 * JSON Payload into the matching class and sends the result through the messenger; a payload that
 * yields null is dropped. KeepAliveMessage and the type named "String" send a new object without
 * reading the payload. SessionEstablishedMessage, MessISPVM_Layout and any unlisted type send
 * nothing. Subscribers receive messages by the concrete type sent. A malformed payload makes
 * JsonConvert throw, and that exception is not caught here.
 */
using ZenteTro.Models;
using CloudCore.WebSocket;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using PelveNix.Mobile.Cloud.WebSocket.Message.Common;
using com.pelvenix.lanlalor.WsMessages;
using System;

namespace ZenteTro.Services.SocketConnection
{
    public class MessageDistributor
    {
        private readonly IMessenger _messenger;

        public MessageDistributor(IMessenger messenger)
        {
            _messenger = messenger;
        }

        public void DistributeMessage(WsMessage msg)
        {
            // Type names are compared with ==, which is ordinal and case-sensitive, so a name
            // differing only in case falls through and sends nothing.
            if (msg.MessageType == "MessISPVM_SPI")
            {
                MessISPVM_SPI serviceReply = JsonConvert.DeserializeObject<MessISPVM_SPI>(msg.Payload);
                // A payload of JSON null deserializes to null and is dropped by the check below.
                if (serviceReply != null)
                {
                    _messenger.Send(serviceReply);
                }
            }
            else if (msg.MessageType == "LANLALORStatusMessage")
            {
                LANLALORStatusMessage lanlalorStatusMessage = JsonConvert.DeserializeObject<LANLALORStatusMessage>(msg.Payload);
                if (lanlalorStatusMessage != null)
                {
                    _messenger.Send(lanlalorStatusMessage);
                }
            }
            else if (msg.MessageType == "ConnectionConfirmationMessage")
            {
                ConnectionConfirmationMessage confirmationMessage = JsonConvert.DeserializeObject<ConnectionConfirmationMessage>(msg.Payload);
                if (confirmationMessage != null)
                {
                    _messenger.Send(confirmationMessage);
                }
            }
            else if (msg.MessageType == "LANLALORInterventionTimerMessage")
            {
                LANLALORInterventionTimerMessage interventionTimerMessage = JsonConvert.DeserializeObject<LANLALORInterventionTimerMessage>(msg.Payload);
                if(interventionTimerMessage != null)
                {
                    _messenger.Send(interventionTimerMessage);
                }
            }
            else if (msg.MessageType == "KeepAliveMessage")
            {
                // The payload is ignored; a new empty object is sent on each keep-alive.
                KeepAliveMessage keepAliveMessage = new KeepAliveMessage();
                _messenger.Send(keepAliveMessage);
            }
            else if (msg.MessageType == "SessionEstablishedMessage")
            {
            }
            else if (msg.MessageType == "MessISPVM_Layout")
            {
            }
            else if (msg.MessageType == "String")
            {
                // A message typed "String" is turned into a connection denial without its payload
                // being read.
                _messenger.Send(new ConnectionDeniedMessage());
            }
        }
    }
}
