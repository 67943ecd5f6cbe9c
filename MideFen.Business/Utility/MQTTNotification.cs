/*
 * Publishes UTF-8 text messages to an MQTT broker with the M2Mqtt client. The connection and
 * broker settings are static, so all instances share one client. Constructing an instance reads
 * the settings from `Configurator` and replaces the shared client with a newly connected one, so a
 * construction must precede the first publish. `PublishMessage` goes through the `client`
 * property, which reconnects when the shared client reports it is disconnected.
 */
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.DataAccess.Object;
using log4net;
using System;
using System.Web;
using uPLibrary.Networking.M2Mqtt;
using System.Net.Security;
using uPLibrary.Networking.M2Mqtt.Messages;
using System.Text;

namespace MideFen.Business.Utility
{
    public class MQTTNotification
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(MQTTNotification));
        private static MqttClient _client = null;

        /// <summary>
        /// When disconnected, this drops the old client and connects a new one. Errors are logged
        /// rather than thrown, so the returned client may still be unconnected.
        /// </summary>
        private static MqttClient client
        {
            get
            {
                if (_client == null)
                {
                    _client = new MqttClient(MqttBrokerAddress, MqttPort, false, MqttSslProtocols.None, null, null);
                    _client.Connect(clientId, UserName, Password);
                    return _client;
                }
                else if (_client.IsConnected == false)
                {
                    // re-connect
                    try
                    {
                        try { _client.Disconnect(); }
                        catch (Exception dex) { logger.Warn("disconnect MQTTNotification", dex); }
                        _client = new MqttClient(MqttBrokerAddress, MqttPort, false, MqttSslProtocols.None, null, null);
                        _client.Connect(clientId, UserName, Password);
                    }
                    catch (Exception ex)
                    {
                        logger.Error("re-connect MQTTNotification", ex);
                    }
                    return _client;

                }
                else
                    return _client;
            }
        }

        static string MqttBrokerAddress = "";
        static int MqttPort = 0;
        static string UserName = "";
        static string Password = "";

        /// <summary>
        /// Generated once per static initialization, so every connection and reconnect in the
        /// process uses this same client id.
        /// </summary>
        static string clientId = "MQTTClient:" + Guid.NewGuid().ToString("N");

        public MQTTNotification()
        {
            MqttBrokerAddress = Configurator.MqttBrokerAddress;
            MqttPort = Convert.ToInt32(Configurator.MqttPort);
            UserName = Configurator.MqttUsername;
            Password = Configurator.MqttPassword;

            // Each new instance opens a fresh connection and overwrites the shared client.
            _client = new MqttClient(MqttBrokerAddress, MqttPort, false, MqttSslProtocols.None, null, null);
            _client.Connect(clientId, UserName, Password);
        }

        public void PublishMessage(string topic, string message)
        {
            // The message is sent as UTF-8 bytes, and the topic is passed through unchanged.
            client.Publish(topic, Encoding.UTF8.GetBytes(message));
        }

    }
}
