// Replacement for the M2Mqtt library used by MQTTNotification: a small MQTT 3.1.1 client over TCP (connect, QoS 0 publish, disconnect).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
    public class MqttClient
    {
        private readonly string _host;
        private readonly int _port;
        private readonly bool _secure;
        private readonly RemoteCertificateValidationCallback _validation;
        private readonly LocalCertificateSelectionCallback _selection;
        private readonly object _sync = new object();
        private TcpClient _tcp;
        private Stream _stream;
        private bool _connected;
        private ushort _messageId;

        /// <summary>
        /// The stub does not store sslProtocol, and its TLS handshake always lets the platform
        /// choose the protocol; the M2Mqtt client does that only for MqttSslProtocols.None and
        /// passes any other choice on.
        /// </summary>
        public MqttClient(string brokerHostName, int brokerPort, bool secure, MqttSslProtocols sslProtocol,
            RemoteCertificateValidationCallback userCertificateValidationCallback, LocalCertificateSelectionCallback userCertificateSelectionCallback)
        {
            _host = brokerHostName;
            _port = brokerPort;
            _secure = secure;
            _validation = userCertificateValidationCallback;
            _selection = userCertificateSelectionCallback;
        }

        // True after an accepted CONNACK until Disconnect or until the broker closes the socket.
        public bool IsConnected
        {
            get
            {
                if (!_connected) return false;
                Socket s = _tcp.Client;
                // readable with nothing to read means the peer has closed
                if (s.Poll(0, SelectMode.SelectRead) && s.Available == 0) _connected = false;
                return _connected;
            }
        }

        // Sends CONNECT (clean session, no keep-alive) and returns the CONNACK return code, 0 = accepted.
        public byte Connect(string clientId, string username, string password)
        {
            _tcp = new TcpClient(_host, _port);
            _stream = _tcp.GetStream();
            if (_secure)
            {
                SslStream ssl = new SslStream(_stream, false, _validation, _selection);
                ssl.AuthenticateAsClient(_host, null, SslProtocols.None, false);
                _stream = ssl;
            }

            byte flags = 0x02;
            List<byte> body = new List<byte>();
            AddString(body, "MQTT");
            body.Add(4);            // protocol level 3.1.1
            body.Add(0);            // connect flags, set below
            body.Add(0); body.Add(0); // keep-alive 0: the broker never times the client out
            AddString(body, clientId);
            if (!string.IsNullOrEmpty(username))
            {
                flags |= 0x80;
                AddString(body, username);
                if (password != null)
                {
                    flags |= 0x40;
                    AddString(body, password);
                }
            }
            body[7] = flags;
            Send(MqttPacketType.Connect, body);

            // This CONNACK is the only packet the stub ever reads. Unlike the M2Mqtt client, no
            // receive thread or keep-alive ping runs after connecting, so the stub never handles
            // anything the broker sends later.
            byte[] ack = new byte[4];
            for (int n = 0; n < ack.Length; )
            {
                int r = _stream.Read(ack, n, ack.Length - n);
                if (r == 0) throw new IOException("MQTT broker closed the connection before CONNACK");
                n += r;
            }
            if (ack[0] != MqttPacketType.ConnAck) throw new IOException("MQTT broker did not answer with CONNACK");
            _connected = ack[3] == 0;
            if (!_connected) Close();
            return ack[3];
        }

        // QoS 0 PUBLISH; the id is only counted here, a QoS 0 packet carries none.
        public ushort Publish(string topic, byte[] message)
        {
            List<byte> body = new List<byte>();
            AddString(body, topic);
            body.AddRange(message);
            lock (_sync)
            {
                Send(MqttPacketType.Publish, body);
                if (++_messageId == 0) _messageId = 1;
                return _messageId;
            }
        }

        public void Disconnect()
        {
            lock (_sync)
            {
                if (IsConnected) Send(MqttPacketType.Disconnect, new List<byte>());
                Close();
            }
        }

        private void Close()
        {
            _connected = false;
            if (_tcp != null) _tcp.Close();
        }

        private void Send(byte type, List<byte> body)
        {
            List<byte> packet = new List<byte> { type };
            // remaining length: 7 bits a byte, high bit set while more follow
            int len = body.Count;
            do
            {
                byte b = (byte)(len % 128);
                len /= 128;
                if (len > 0) b |= 0x80;
                packet.Add(b);
            } while (len > 0);
            packet.AddRange(body);
            byte[] bytes = packet.ToArray();
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Flush();
        }

        private static void AddString(List<byte> body, string value)
        {
            byte[] b = Encoding.UTF8.GetBytes(value);
            body.Add((byte)(b.Length >> 8));
            body.Add((byte)(b.Length & 0xFF));
            body.AddRange(b);
        }
    }
}
