/*
 * Hosts PatientService over WCF basic HTTP at localhost:8733 and calls it from the same process
 * through a client channel, once per command-line argument. Register runs on the service side and
 * uses only helpers inherited from ServiceBusiness.
 */
using System;
using System.ServiceModel;
using MedicalManage.Business.Common;

namespace Example
{
    [ServiceContract]
    public interface IPatientService
    {
        [OperationContract]
        string Register(string name);
    }

    public class Patient
    {
        public string Name;
    }

    public class PatientService : ServiceBusiness, IPatientService
    {
        public string Register(string name)
        {
            WriteMethodStartLog();
            var patient = new Patient { Name = name };
            WriteLog(ToJson(patient));
            WriteLog(Serialize(patient));
            // The using block disposes the client for database 1 as soon as the log line is
            // written.
            using (GetRedisClient(1))
            {
                WriteLog("Redis database 1 selected");
            }
            WriteMethodEndLog();
            // This value travels back over the channel, so Main prints each name beside the
            // ClientIp the service saw.
            return ClientIp;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var address = "http://localhost:8733/PatientService";
            var host = new ServiceHost(typeof(PatientService), new Uri(address));
            host.AddServiceEndpoint(typeof(IPatientService), new BasicHttpBinding(), "");
            host.Open();
            var service = new ChannelFactory<IPatientService>(new BasicHttpBinding(), address).CreateChannel();
            // With no arguments, the host opens and closes without any call.
            foreach (var name in args)
            {
                Console.WriteLine(name + ": " + service.Register(name));
            }
            host.Close();
        }
    }
}
