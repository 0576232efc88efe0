namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// Configuration held by agent and server properties: the email server.
    /// </summary>
    public class ConfigurationConstruct
    {
        public EmailServerConstruct EmailServer { get; set; }
    }

    /// <summary>
    /// How mail is sent: protocol, server, port and login.
    /// </summary>
    public class EmailServerConstruct
    {
        public SendEmailProtocol EmailProtocol { get; set; }

        public string Server { get; set; }

        public int Port { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// "None" (no login) or "Auto".
        /// </summary>
        public string AuthenticationType { get; set; }
    }
}
