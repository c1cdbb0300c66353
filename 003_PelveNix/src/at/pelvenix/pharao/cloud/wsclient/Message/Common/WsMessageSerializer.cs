/*
 * Converts between payload objects, WsMessage and the raw text frame version;TypeName#*json.
 * Sending runs CreateWsMessage and then SerializeWsMessage. Receiving runs DeserializeWsMessage,
 * after which GetTypeFromString resolves the type name and Json.NET rebuilds the payload. Types
 * outside the serializer's own assembly and namespace resolve only once they are added to the
 * shared static KnownTypes list.
 */
using CloudCore.WebSocket;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;

namespace at.pelvenix.pharao.cloud.wsclient.Message.Common {
	public class WsMessageSerializer {
		private const int APIVERSION = 1;
		private const char MSG_HEADER_SEP = ';';
		private const string MSG_PAYLOAD_DEL = "#*";

		public static List<Type> KnownTypes = new List<Type>();

		public static WsMessage CreateWsMessage(object payload) {
			var serializedPayload = JsonConvert.SerializeObject(payload);
			// MessageType is the short type name without its namespace, so the receiver has to
			// resolve it through the prefix or KnownTypes. The payload must be non-null, because
			// its runtime type names the message.
			return new WsMessage(APIVERSION, payload.GetType().Name, serializedPayload);
		}

		public static object GetPayloadFromWsMessage(string rawMessage) {
			var msg = DeserializeWsMessage(rawMessage);
			var type = GetTypeFromString(msg.MessageType);
			return JsonConvert.DeserializeObject(msg.Payload, type);
		}

		public static object DeserializePayloadFromWsMessage(WsMessage wsMessage) {
			var type = GetTypeFromString(wsMessage.MessageType);
			return JsonConvert.DeserializeObject(wsMessage.Payload, type);
		}

		public static Type GetTypeFromString(string typeName) {
			// A type found here is kept only if IsMessageType accepts it; one found elsewhere is
			// discarded unless it is registered in KnownTypes.
			var messageType = Type.GetType(typeName, false);
			if( messageType != null && !IsMessageType(messageType) ) {
				messageType = null;
			}
			if( messageType == null ) {
				// Retries with the serializer's namespace prefixed, e.g. RevisionMessage becomes
				// at.pelvenix.pharao.cloud.wsclient.Message.Common.RevisionMessage.
				messageType = Type.GetType($"{typeof(WsMessageSerializer).Namespace}.{typeName}", false);
				if( messageType != null && IsMessageType(messageType) ) return messageType;
				messageType = null;
				// Last, the first registered type whose Name or FullName matches wins; the result
				// is null if none does.
				foreach( var type in KnownTypes ) {
					if( type.Name == typeName || type.FullName == typeName ) {
						messageType = type;
						break;
					}
				}
			}
			return messageType;
		}

		private static bool IsMessageType(Type type) {
			return type.Assembly == typeof(WsMessageSerializer).Assembly
				|| type.Namespace == typeof(WsMessageSerializer).Namespace
				|| KnownTypes.Contains(type);
		}

		/// <summary>
		/// Serializes wsMessage.
		/// Example raw message for message of type RevisionMessage, APIVERSION=1:
		/// 1;RevisionMessage#*{"Revision":"4.4.37580.02"}
		/// </summary>
		public static string SerializeWsMessage(WsMessage wsMessage) {
			return new StringBuilder()
				.Append(wsMessage.ApiVersion)
				.Append(MSG_HEADER_SEP)
				.Append(wsMessage.MessageType)
				.Append(MSG_PAYLOAD_DEL)
				.Append(wsMessage.Payload)
				.ToString();
		}

		public static WsMessage DeserializeWsMessage(string rawMessage) {
			var result = new WsMessage();
			try {
				// Trace on 1;RevisionMessage#*{...}: the delimiter is at index 17 and the header
				// is 1;RevisionMessage with ';' at index 1. This gives ApiVersion 1 and
				// MessageType RevisionMessage, and the payload starts at index 19. A delimiter at
				// index 0, or none at all, leaves the empty invalid message.
				var delIndex = rawMessage.IndexOf(MSG_PAYLOAD_DEL);
				if( delIndex > 0 ) {
					var messageHeader = rawMessage.Substring(0, delIndex);
					var messagePayload = rawMessage.Substring(delIndex + MSG_PAYLOAD_DEL.Length);
					var headerDelIndex = messageHeader.IndexOf(MSG_HEADER_SEP);
					// Without ';' the index is -1 and Substring throws. That, a non-numeric
					// version or null input is swallowed below, so callers always get a non-null
					// WsMessage and must check IsValid.
					result.ApiVersion = int.Parse(messageHeader.Substring(0, headerDelIndex));
					result.MessageType = messageHeader.Substring(headerDelIndex + 1);
					result.Payload = messagePayload;
					result.IsValid = true;
				}
			} catch( Exception ) {
			}

			return result;
		}
	}
}
