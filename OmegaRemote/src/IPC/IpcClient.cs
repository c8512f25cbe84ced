using System;
using System.Linq;

namespace OmegaRemote.IPC
{
    public class IPCClient : IDisposable
    {
        /// <summary>
        /// Null until Connect runs; Dispose checks it to decide whether there is a channel to
        /// unregister.
        /// </summary>
        private System.Runtime.Remoting.Channels.Ipc.IpcChannel clientChannel; //Our channel to the background server.
        private string serviceName; //The servicename.

        /// <summary>
        /// Creates a new IPCClient for the given service name.
        /// </summary>
        /// <param name="servicename"></param>
        public IPCClient(string servicename)
        {
            serviceName = servicename;
        }

        /// <summary>
        /// Connects this client to the background service.
        /// </summary>
        public void Connect()
        {
            clientChannel = new System.Runtime.Remoting.Channels.Ipc.IpcChannel();
            System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(clientChannel, false);
        }

        /// <summary>
        /// Creates an instance in the background process.
        /// </summary>
        /// <typeparam name="T">The type of the instance.</typeparam>
        /// <param name="name">The name of the instance.</param>
        /// <returns></returns>
        public T CreateInstance<T>(string name)
        {
            //Get the marshalled by ref instance
            T instance = (T)Activator.GetObject(typeof(T),"ipc://" + this.serviceName + "/" + name);

            if (instance.Equals(null))
                Console.WriteLine("Error: unable to locate server");

            return instance; //Return it.
        }

        /// <summary>
        /// Disconnects this client from the background service.
        /// </summary>
        public void Disconnect()
        {
            // Removes the channel Connect registered from ChannelServices; clientChannel keeps its
            // reference afterwards.
            System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(clientChannel);
        }

        /// <summary>
        /// Tries to disconnect the client background service.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Skips disposal for a client whose Connect never ran; any exception from
                // Disconnect is caught and ignored below.
                if (clientChannel != null)
                    Disconnect();
            }
            catch {  }
        }
    }
}
