/*
 * Round-trips a payload through the frame format and checks what the serializer makes of incoming
 * frames. A frame is an API version, ';', the message type name, '#*' and the payload as JSON. The
 * tests check a full round trip, which type names the serializer may instantiate when reading a
 * payload, and that frames missing a part or with a non-numeric version come back as invalid
 * rather than throwing.
 */
using System;
using at.pelvenix.pharao.cloud.wsclient.Message.Common;
using CloudCore.WebSocket.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ZenteTro.Tests.Libs
{
    public class KnownPayload
    {
        public string SessionId { get; set; }
    }

    public class WsMessageSerializerTests
    {
        [Fact]
        public void PayloadGoesIntoTheFrameAndComesBack()
        {
            // The session id holds both separators, ';' and '#*', so the test shows the parser
            // splits only at the first of each and leaves the JSON body intact.
            var payload = new SessionEstablishedMessage { SessionId = "a;1#*b" };

            var frame = WsMessageSerializer.SerializeWsMessage(WsMessageSerializer.CreateWsMessage(payload));
            var message = WsMessageSerializer.DeserializeWsMessage(frame);

            Assert.Equal("1;SessionEstablishedMessage#*{\"SessionId\":\"a;1#*b\"}", frame);
            Assert.True(message.IsValid);
            Assert.Equal(1, message.ApiVersion);
            Assert.Equal("SessionEstablishedMessage", message.MessageType);
            Assert.Equal("a;1#*b", JsonConvert.DeserializeObject<SessionEstablishedMessage>(message.Payload).SessionId);
        }

        [Theory]
        [InlineData("CloudCore.WebSocket.Messaging.SessionEstablishedMessage", typeof(SessionEstablishedMessage))]
        [InlineData("KnownPayload", typeof(KnownPayload))]
        [InlineData("System.Version", null)]
        public void FramePayloadTakesOnlyAMessageType(string typeName, Type expected)
        {
            // KnownTypes is static and shared by every test, so the registration is undone in
            // finally even when the assertion fails.
            WsMessageSerializer.KnownTypes.Add(typeof(KnownPayload));
            try
            {
                var payload = WsMessageSerializer.GetPayloadFromWsMessage($"1;{typeName}#*{{\"SessionId\":\"s-1\"}}");

                // A full type name of a message class and a short name in KnownTypes are
                // instantiated, while an arbitrary framework type such as System.Version is not
                // and is read as a plain JObject instead.
                Assert.IsType(expected ?? typeof(JObject), payload);
            }
            finally
            {
                WsMessageSerializer.KnownTypes.Remove(typeof(KnownPayload));
            }
        }

        [Theory]
        [InlineData("1;SessionEstablishedMessage{}")]
        [InlineData("SessionEstablishedMessage#*{}")]
        [InlineData("v1;SessionEstablishedMessage#*{}")]
        public void MalformedFrameGivesAnInvalidMessage(string frame)
        {
            Assert.False(WsMessageSerializer.DeserializeWsMessage(frame).IsValid);
        }
    }
}
