using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.AccessControl;
using System.Security.Principal;

namespace OmegaRemote.IPC
{
    public class IPCServer
    {
        /// <summary>
        /// Set by Connect and used by Disconnect; it is null before Connect runs.
        /// </summary>
        private IpcServerChannel serverChannel; //Our servers' channel head.

        /// <summary>
        /// The name of this service pipe.
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// Prepares a new IPC server ready to connect.
        /// </summary>
        /// <param name="servicename">The name of this service.</param>
        public IPCServer(string servicename)
        {
            ServiceName = servicename;
        }

        /// <summary>
        /// Connects to the IPC service and allows communication.
        /// </summary>
        public void Connect()
        {
            IDictionary properties = new Hashtable();
            properties["portName"] = ServiceName; //Specify the portname of this service.
            properties["tokenImpersonationLevel"] = TokenImpersonationLevel.Impersonation;
            // With includeVersions and strictBinding off, types are bound without matching
            // assembly versions. authorizedGroup names the Windows group whose members may open
            // the pipe.
            properties["includeVersions"] = false;
            properties["strictBinding"] = false;
            properties["secure"] = false;
            properties["authorizedGroup"] = "Users";
            CommonSecurityDescriptor sd = null;
            
            //Create the channel head for the server.
            // Mono has no constructor that takes a security descriptor; with none, both give the same channel.
            serverChannel = new IpcServerChannel(properties, null);
            // The false argument registers the channel without requiring channel security.
            System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(serverChannel, false);
            //The channel listens from its creation (on Mono, listening again fails).
        }


        /// <summary>
        /// Registers a type available to connected clients to instantiate.
        /// </summary>
        /// <param name="type">The type of the object.</param>
        /// <param name="name">The name of the singleton in the service.</param>
        public void RegisterType(Type type, string name)
        {
            // In Singleton mode, every client that requests this name shares one object living in
            // this process.
            System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(type, name, System.Runtime.Remoting.WellKnownObjectMode.Singleton); 
        }

        /// <summary>
        /// Disconnects the IPC Service.
        /// </summary>
        public void Disconnect()
        {
            // Pairs with Connect; serverChannel is not cleared here.
            System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(serverChannel); 
        }
    }
}
