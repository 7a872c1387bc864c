/*
 * Supplies the shared service name and the TCP binding settings both ends use. Each read of
 * SrvBinding builds a new binding.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.Net;
using System;

namespace SharedRalviDor
{
    public static class SrvParams
    {
        public static Binding SrvBinding
        {
            get
            {
                var binding = new NetTcpBinding();

                // Quotas and buffer sizes are raised to Int32.MaxValue (2147483647) so large
                // messages, such as image byte arrays, are not rejected.
                binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;

                binding.MaxBufferPoolSize = 2147483647;
                binding.MaxBufferSize = Int32.MaxValue;
                binding.MaxReceivedMessageSize = 2147483647;
                binding.Security.Mode = SecurityMode.Transport;

                // Receive and inactivity time-outs are unlimited, so the binding drops no idle
                // connection; opening and closing still fail after one minute.
                binding.ReceiveTimeout = TimeSpan.MaxValue;
                binding.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;
                binding.OpenTimeout = TimeSpan.FromMinutes(1);
                binding.CloseTimeout = TimeSpan.FromMinutes(1);

                binding.MaxConnections = 60;
                binding.ListenBacklog = 60;

                // This limit is process-wide and is set again on every read of SrvBinding.
                System.Net.ServicePointManager.DefaultConnectionLimit = 60;
                return binding;
            }
        }

        public static string SrvName
        {
            get
            {
                return "RalviDorService";
            }
        }
    }
}
