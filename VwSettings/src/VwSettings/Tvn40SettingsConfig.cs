namespace VwSettings
{
    using System;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Gets and sets the XML configuration of a Tvn40 over its tunnel port. A request is a
    /// command line ("GET" or "SET" followed by the XML) sent until the end of the stream; the
    /// answer is the XML, or "OK" for a stored SET.
    /// </summary>
    public class Tvn40SettingsConfig
    {
        string _ip;

        int _port;

        string _baseXml;

        /// <summary>
        /// Initializes a new instance of the Tvn40SettingsConfig class.
        /// </summary>
        /// <param name="ip">Tvn40 IP address</param>
        /// <param name="port">Tvn40 tunnel port</param>
        public Tvn40SettingsConfig(string ip, int port)
        {
            this._ip = ip;
            this._port = port;
        }

        /// <summary>
        /// Configuration XML as got from or to be set on the Tvn40; setting it parses VosConfig.
        /// </summary>
        public string BaseXml
        {
            get { return this._baseXml; }
            set
            {
                this._baseXml = value;
                this.VosConfig = XmlToVosConfigObject(value);
            }
        }

        /// <summary>
        /// Configuration object of BaseXml
        /// </summary>
        public CaldaRoConfiguration VosConfig { get; private set; }

        /// <summary>
        /// Get the configuration from the Tvn40
        /// </summary>
        /// <param name="trim">Trim the white space around the XML received</param>
        /// <param name="trimmedBaseXml">XML received, trimmed if asked</param>
        /// <returns>Configuration object</returns>
        public CaldaRoConfiguration GetConfiguration(bool trim, out string trimmedBaseXml)
        {
            string xml = this.Exchange("GET\n");
            trimmedBaseXml = trim ? xml.Trim() : xml;
            this.BaseXml = trimmedBaseXml;
            return this.VosConfig;
        }

        /// <summary>
        /// Set BaseXml as the configuration of the Tvn40
        /// </summary>
        /// <param name="trim">Trim the white space around the XML sent</param>
        /// <returns>true if the Tvn40 stored it</returns>
        public bool SetConfiguration(bool trim)
        {
            try
            {
                return this.Exchange("SET\n" + (trim ? this.BaseXml.Trim() : this.BaseXml)) == "OK";
            }
            catch (Exception e) when (e is SocketException || e is IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Configuration object to XML
        /// </summary>
        /// <param name="config">Configuration object</param>
        /// <returns>XML string</returns>
        public string VosConfigurationToXml(CaldaRoConfiguration config)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CaldaRoConfiguration));
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
                {
                    serializer.Serialize(writer, config);
                }

                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// XML to configuration object
        /// </summary>
        /// <param name="xml">XML string</param>
        /// <returns>Configuration object</returns>
        public static CaldaRoConfiguration XmlToVosConfigObject(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(CaldaRoConfiguration));
            using (StringReader reader = new StringReader(xml))
            {
                return (CaldaRoConfiguration)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Send a request to the Tvn40 and read its whole answer
        /// </summary>
        /// <param name="request">Request text</param>
        /// <returns>Answer text</returns>
        string Exchange(string request)
        {
            using (TcpClient client = new TcpClient(this._ip, this._port))
            {
                NetworkStream stream = client.GetStream();
                byte[] data = Encoding.UTF8.GetBytes(request);
                stream.Write(data, 0, data.Length);
                client.Client.Shutdown(SocketShutdown.Send);
                return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
            }
        }
    }
}
