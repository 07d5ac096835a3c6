using System;
using System.Net.Mail;

namespace LORVIVIO.Base.Configuration
{
    /// <summary>Studio settings and services.</summary>
    public interface IConfig
    {
        /// <summary>Sends the message from the studio builder's address.</summary>
        void SendMessageFromStudioBuilder(MailMessage message);
    }

    /// <summary>Creates the configuration; SMTP_HOST and SMTP_PORT name its mail server.</summary>
    public static class ConfigFactory
    {
        /// <summary>Creates the configuration.</summary>
        public static IConfig CreateConfig()
        {
            return new Config();
        }
    }

    internal class Config : IConfig
    {
        public void SendMessageFromStudioBuilder(MailMessage message)
        {
            message.From = new MailAddress("studio.builder@studio.example");
            using (SmtpClient client = new SmtpClient(
                Environment.GetEnvironmentVariable("SMTP_HOST") ?? "localhost",
                int.Parse(Environment.GetEnvironmentVariable("SMTP_PORT") ?? "25")))
            {
                client.Send(message);
            }
        }
    }
} // LORVIVIO.Base.Configuration namespace
