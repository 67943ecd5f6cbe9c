// Replacement for the M2Mqtt library used by MQTTNotification: the TLS choice of MqttClient.
namespace uPLibrary.Networking.M2Mqtt
{
    public enum MqttSslProtocols
    {
        None
    }
}
