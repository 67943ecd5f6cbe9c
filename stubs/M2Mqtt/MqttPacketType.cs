// Replacement for the M2Mqtt library used by MQTTNotification: first bytes of the MQTT 3.1.1 packets MqttClient sends and reads.
namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public static class MqttPacketType
    {
        public const byte Connect = 0x10;
        public const byte ConnAck = 0x20;
        public const byte Publish = 0x30;   // QoS 0, no DUP, no RETAIN
        public const byte Disconnect = 0xE0;
    }
}
