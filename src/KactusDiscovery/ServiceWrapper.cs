using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace KactusDiscovery
{
    /// <summary>
    /// Builds the channel of T to the service at net.tcp://{serverAddress}/{serviceName}, where
    /// serverAddress is the application server's host and port.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string serverAddress, string serviceName)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://" + serverAddress + "/" + serviceName));
            KnownTypesBehavior.ApplyTo(factory.Endpoint);
            Channel = factory.CreateChannel();
        }
    }

    /// <summary>
    /// Makes the types that an operation declares with [ServiceKnownType] known to its serializer.
    /// Mono reads those attributes for async operations only, so without this every object[] sent
    /// in a slot typed object fails to serialize. Both the client and the service need it.
    /// </summary>
    public class KnownTypesBehavior : DataContractSerializerOperationBehavior
    {
        private readonly Type[] declaredTypes;

        public KnownTypesBehavior(OperationDescription operation) : base(operation)
        {
            declaredTypes = operation.SyncMethod
                .GetCustomAttributes(typeof(ServiceKnownTypeAttribute), false)
                .Select(a => ((ServiceKnownTypeAttribute)a).Type).ToArray();
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return new DataContractSerializer(type, name, ns, knownTypes.Concat(declaredTypes));
        }

        /// <summary>
        /// Gives each operation of the endpoint's contract this behavior, in place of the present one.
        /// It must run before the factory or host opens.
        /// </summary>
        public static void ApplyTo(ServiceEndpoint endpoint)
        {
            foreach (var operation in endpoint.Contract.Operations)
            {
                operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new KnownTypesBehavior(operation));
            }
        }
    }
}
