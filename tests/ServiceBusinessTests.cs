/*
 * Checks the ServiceBusiness base class through TestService, a subclass whose methods call its
 * inherited members. The client-address test hosts the service over WCF on localhost:8734, and the
 * logging test redirects Console.Out to capture what Admit writes. The other two tests call the
 * serialization and Redis helpers directly on a new instance.
 */
using System;
using System.IO;
using System.ServiceModel;
using MedicalManage.Business.Common;
using Xunit;

namespace MedicalManage.Tests
{
    [ServiceContract]
    public interface IAddressService
    {
        [OperationContract]
        string GetClientIp();
    }

    public class Patient
    {
        public string Name;
    }

    public class TestService : ServiceBusiness, IAddressService
    {
        public string GetClientIp()
        {
            return ClientIp;
        }

        public void Admit()
        {
            WriteMethodStartLog();
            // The message starts with a space, so the expected text is the "Service$null" prefix
            // followed by " failed".
            WriteError(" failed", new InvalidOperationException("bed taken"));
            WriteMethodEndLog();
        }

        public string[] XmlAndJson(Patient patient)
        {
            return new[] { Serialize(patient), ToJson(patient) };
        }

        public void Redis(int index)
        {
            GetRedisClient(index).Dispose();
        }
    }

    public class ServiceBusinessTests
    {
        [Fact]
        public void ClientIpIsTheCallersAddress()
        {
            var address = "http://localhost:8734/AddressService";
            var host = new ServiceHost(typeof(TestService), new Uri(address));
            host.AddServiceEndpoint(typeof(IAddressService), new BasicHttpBinding(), "");
            host.Open();
            Assert.Equal("127.0.0.1", new ChannelFactory<IAddressService>(new BasicHttpBinding(), address).CreateChannel().GetClientIp());
            host.Close();
            // When the service is created directly, with no WCF call in progress, the address is
            // expected to read as the text "null".
            Assert.Equal("null", new TestService().GetClientIp());
        }

        [Fact]
        public void LogsTheOperationAndTheError()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            new TestService().Admit();
            // Console.Out is restored right after Admit, so later output stays out of the capture.
            Console.SetOut(console);
            var log = output.ToString();
            Assert.Contains("Service$nullAdmit start", log);
            Assert.Contains("Service$null failed", log);
            Assert.Contains("bed taken", log);
            Assert.Contains("Service$nullAdmit end", log);
        }

        [Fact]
        public void SerializesToXmlAndJson()
        {
            var texts = new TestService().XmlAndJson(new Patient { Name = "Zhang San" });
            Assert.Contains("<Name>Zhang San</Name>", texts[0]);
            // The JSON is compared exactly, but the XML is only searched, because XmlSerializer
            // also writes a declaration and namespace attributes.
            Assert.Equal("{\"Name\":\"Zhang San\"}", texts[1]);
        }

        [Fact]
        public void RedisClientSelectsTheDatabase()
        {
            // Redis rejects SELECT 99 under its default of 16 databases, and that error reply is
            // expected to surface as InvalidOperationException. Database 1 must open without
            // throwing.
            Assert.Throws<InvalidOperationException>(() => new TestService().Redis(99));
            new TestService().Redis(1);
        }
    }
}
