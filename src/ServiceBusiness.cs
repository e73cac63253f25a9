/*
 * Base class for service classes that supplies logging helpers, serialization wrappers and a
 * factory for authenticated Redis connections. Every log helper prefixes its text with the service
 * log type and the caller's remote address, read from ClientIp on each call. ClientIp uses the
 * current WCF operation context, so the address only resolves while a service operation is
 * running. Redis connection settings are re-read from app settings on every GetRedisClient call.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Configuration;
using System.ServiceModel.Channels;
using MedicalManage.Common.Log4Net;
using MedicalManage.Common.Serialize;
using MedicalManage.Constant;
using Sider;

namespace MedicalManage.Business.Common
{
    public abstract class ServiceBusiness
    {
        protected string ClientIp
        {
            get
            {
                try
                {
                    var opCtx = OperationContext.Current;
                    // Outside a WCF operation there is no context, so the literal text "null" is
                    // returned instead of an address.
                    if (opCtx == null) return "null";
                    var msgProp = opCtx.IncomingMessageProperties;
                    var endpointProperty = msgProp[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                    return endpointProperty == null ? "null" : endpointProperty.Address;
                }
                catch (Exception e)
                {
                    // Lookup failures are logged and swallowed so the log helpers that read this
                    // property never throw from here.
                    NeuLogger.Error(LogTypeConstant.LogTypeService + "$" + "Address" + "$" + "Address" + "$" + "Get Exception： ", e);
                    return "";
                }
            }
        }
        protected string Serialize<T>(T entity)
        {
            return SerializeHelper.Serialize(entity);
        }

        protected string ToJson<T>(T entity)
        {
            return MelvoBexJsonHelper.Serialize(entity);
        }
 
        protected void WriteMethodStartLog()
        {
            // Skipping one frame drops this helper itself, so frame 0 is the service method that
            // called it and its name is logged.
            var stackTrace = new StackTrace(1);
            var frame = stackTrace.GetFrame(0);
            var currentMethod = frame.GetMethod();
            NeuLogger.Info(LogTypeConstant.LogTypeService + "$" + ClientIp + currentMethod.Name + " start");
        }

        protected void WriteMethodEndLog()
        {
            // Same frame skip as in WriteMethodStartLog, so the caller's name is logged with "
            // end".
            var stackTrace = new StackTrace(1);
            var frame = stackTrace.GetFrame(0);
            var currentMethod = frame.GetMethod();
            NeuLogger.Info(LogTypeConstant.LogTypeService + "$" + ClientIp + currentMethod.Name + " end");
        }

        protected void WriteLog(string log)
        {
            NeuLogger.Info(LogTypeConstant.LogTypeService + "$" + ClientIp + log);
        }

        protected void WriteError(string message)
        {
            NeuLogger.Error(LogTypeConstant.LogTypeService + "$" + ClientIp + message);
        }

        protected void WriteError(Exception e)
        {
            NeuLogger.Error(LogTypeConstant.LogTypeService + "$" + ClientIp, e);
        }

        protected void WriteError(string message, Exception e)
        {
            NeuLogger.Error(LogTypeConstant.LogTypeService + "$" + ClientIp + message, e);
        }
        #region 获取redis连接
        /// <summary>
        /// index picks the Redis logical database passed to Select. The caller owns the returned
        /// client and must dispose it.
        /// </summary>
        protected RedisClient GetRedisClient(int index = 0)
        {
            var redisIp = ConfigurationManager.AppSettings["RedisIp"];
            // Used when RedisPort is blank, and RedisIp falls back to localhost the same way.
            var redisPort = 6379;
            var redisPortSetting = ConfigurationManager.AppSettings["RedisPort"];
            var redisPassword = ConfigurationManager.AppSettings["RedisPassword"];
            if (String.IsNullOrWhiteSpace(redisIp))
            {
                redisIp = "localhost";
            }
            if (!String.IsNullOrWhiteSpace(redisPortSetting))
            {
                // Int32.Parse throws on a non-numeric setting, so a malformed RedisPort fails
                // before any connection is made.
                redisPort = Int32.Parse(redisPortSetting);
            }
            var client = new RedisClient(redisIp, redisPort);
            if (String.IsNullOrWhiteSpace(redisPassword))
            {
                redisPassword = "REDIS_PASSWORD_PLACEHOLDER";
            }
            try
            {
                client.Auth(redisPassword);
                client.Select(index);
            }
            catch
            {
                // Disposing before the rethrow keeps a failed Auth or Select from leaving an open
                // connection behind.
                client.Dispose();
                throw;
            }
            return client;
        }
        #endregion 
    }
}
