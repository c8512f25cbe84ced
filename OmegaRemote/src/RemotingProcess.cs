using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace OmegaRemote
{
    /// <summary>
    /// used when creating a new service to and communicating to the launching process 
    /// through remoting
    /// </summary>
    public class AuthenticationClient  
    {
        TcpChannel clientChannel = null;
        AuthenticationToken clientToken = null;

        public void OpenConnection() 
        {
            if (clientChannel == null) 
            {
                clientChannel = new TcpChannel();
                ChannelServices.RegisterChannel(clientChannel, false);
                clientToken = (AuthenticationToken)Activator.GetObject
                    (typeof(AuthenticationToken), "tcp://localhost:9955/AuthenticationServer");
            }
        }

        public void CloseConnection() 
        {
            ChannelServices.UnregisterChannel(clientChannel);
            clientChannel = null;
            clientToken = null;
        }

        public AuthenticationToken ClientToken
        {
            get { return clientToken; }
        }
    }
    

    public class AuthenticationServer 
    {
        TcpChannel serverChannel = null;

        public void OpenConnection() 
        {
            if (serverChannel == null) 
            {
                Dictionary<string, object> props = new Dictionary<string, object>();
                props["port"] = 9955;
                props["rejectRemoteRequests"] = true;
                serverChannel = new TcpChannel(props, null, null);
                ChannelServices.RegisterChannel(serverChannel, false);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(AuthenticationToken),
                    "AuthenticationServer", WellKnownObjectMode.Singleton);
                Console.WriteLine("Server Activated");
            }
            else
                Console.WriteLine("Server Already Activated");
        }

        public void CloseConnection() 
        {
            ChannelServices.UnregisterChannel(serverChannel);
            serverChannel = null;
        }

        public bool Connected 
        {
            get {
                return (serverChannel != null);
            }
        }
    }

    //This is a simple Shared Data list, It is used by the two domains
    //Object that are used by other app domains are required to inherit System.MarshalbyRef
    public class AuthenticationToken : MarshalByRefObject 
    {
        public Guid TokenID
        {
            get;
            set;
        }

        public string UserName
        {
            get;
            set;
        }

        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// Fills in token details inside a marshal by ref object.
        /// </summary>
        public void ValidateToken()
        {
            AuthenticationDetails details = TokenController.Instance.GetDetails(TokenID);
            if (details != null)
            {
                UserName = details.UserName;
                Password = details.Password;
            }
        }

        /// <summary>
        /// remove data from our token because its no longer needed and if its
        /// never used we dont want it to sit in our token queue.
        /// </summary>
        public void RemoveToken() 
        {
            TokenController.Instance.RemoveToken(TokenID);
        }
    }

    /// <summary>
    /// I made this singleton to simplify the process of registering new tokens
    /// used by remote processes
    /// </summary>
    public class TokenController 
    {
        private static TokenController instance;
        Dictionary<Guid, AuthenticationDetails> tokens = new Dictionary<Guid, AuthenticationDetails>();

        private TokenController()
        {

        }

        public static TokenController Instance 
        {
            get 
            {
                if (instance == null) 
                {
                    instance = new TokenController();
                }
                return instance;
            }
        }

        /// <summary>
        /// register a new token to validate a user trying to access a resource
        /// </summary>
        /// <returns></returns>
        public Guid CreateToken(String username, String password, AuthenticationServer server) 
        {
            Guid gid = Guid.NewGuid();
            tokens.Add(gid, new AuthenticationDetails(username, password, server));
            return gid;
        }

        /// <summary>
        /// gets username and password from our token queue
        /// </summary>
        /// <param name="tokenid"></param>
        /// <returns></returns>
        public AuthenticationDetails GetDetails(Guid tokenid) 
        {
            AuthenticationDetails details = null;
            tokens.TryGetValue(tokenid, out details);
            return details;
        }

        /// <summary>
        /// remove token from the queue
        /// </summary>
        /// <param name="tokenid"></param>
        public void RemoveToken(Guid tokenid) 
        {
            AuthenticationDetails details = GetDetails(tokenid);
            if (details != null && tokens.Values.Count(d => d.Server == details.Server) == 1)
                details.Server.CloseConnection();
            tokens.Remove(tokenid);
        }
    }

    public class AuthenticationDetails 
    {
        public string UserName
        {
            get;
            set;
        }

        public string Password
        {
            get;
            set;
        }

        public AuthenticationServer Server
        {
            get;
            set;
        }

        public AuthenticationDetails(String username, String password, AuthenticationServer server)
        {
            UserName = username;
            Password = password;
            Server = server;
        }
    }
}
