// A stand-in for the Sider Redis client, which is not served here.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Sider
{
    public class RedisClient : IDisposable
    {
        private readonly TcpClient tcpClient;
        private readonly StreamReader reader;

        public RedisClient(string host, int port)
        {
            tcpClient = new TcpClient(host, port);
            reader = new StreamReader(tcpClient.GetStream());
        }

        public void Auth(string password)
        {
            Send("AUTH", password);
        }

        public void Select(int index)
        {
            Send("SELECT", index.ToString());
        }

        public void Dispose()
        {
            tcpClient.Close();
        }

        private void Send(params string[] args)
        {
            var request = "*" + args.Length + "\r\n";
            foreach (var arg in args)
            {
                request += "$" + Encoding.UTF8.GetByteCount(arg) + "\r\n" + arg + "\r\n";
            }
            var bytes = Encoding.UTF8.GetBytes(request);
            tcpClient.GetStream().Write(bytes, 0, bytes.Length);
            var reply = reader.ReadLine();
            if (reply == null || reply.StartsWith("-"))
            {
                throw new InvalidOperationException(reply);
            }
        }
    }
}
