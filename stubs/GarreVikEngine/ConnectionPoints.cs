/*
 * Stand-in for the native download engine's COM connection points (there is no COM under Mono):
 * a container that hands out one connection point per event interface, and connection points that
 * keep the advised sinks by cookie; and what both engine stand-ins share (proxy, last error). Compiled into AlnoZa.GarreVik.dll with the engine stand-ins.
 */
namespace AlnoZa.GarreVik
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    internal sealed class EngineConnectionPoint : IConnectionPoint
    {
        private readonly Guid iid;
        private readonly IConnectionPointContainer container;
        private readonly Dictionary<int, object> sinks = new Dictionary<int, object>();
        private int nextCookie = 1;

        public EngineConnectionPoint(Guid iid, IConnectionPointContainer container)
        {
            this.iid = iid;
            this.container = container;
        }

        /// <summary>How many sinks are advised now.</summary>
        public int Count { get { lock (sinks) return sinks.Count; } }

        /// <summary>A copy of the advised sinks, to call outside the lock.</summary>
        public T[] Sinks<T>()
        {
            lock (sinks)
            {
                List<T> list = new List<T>();
                foreach (object sink in sinks.Values)
                    list.Add((T)sink);
                return list.ToArray();
            }
        }

        public void GetConnectionInterface(out Guid pIID) { pIID = iid; }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = container; }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            lock (sinks)
            {
                pdwCookie = nextCookie++;
                sinks.Add(pdwCookie, pUnkSink);
            }
        }

        public void Unadvise(int dwCookie)
        {
            lock (sinks)
            {
                if (!sinks.Remove(dwCookie))
                    throw new COMException("Not connected", unchecked((int)0x80040200));
            }
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>What both engines share: the connection point found by its event interface id,
    /// the proxy, and the last error.</summary>
    public abstract class EngineConnectionPointContainer : IConnectionPointContainer
    {
        internal readonly EngineConnectionPoint Events;

        private IWebProxy proxy;
        private uint lastError;
        private string lastErrorMessage = "";

        internal EngineConnectionPointContainer(Guid eventsIid)
        {
            Events = new EngineConnectionPoint(eventsIid, this);
        }

        public void SetProxy(string Server, int Port, string Login, string Password)
        {
            SetProxyEx(Server, Port, Login, Password, TProxyType.PROXY_TYPE_HTTP);
        }

        public void SetProxyEx(string Server, int Port, string Login, string Password, TProxyType nProxyType)
        {
            proxy = string.IsNullOrEmpty(Server) ? null : new WebProxy(Server, Port) { Credentials = string.IsNullOrEmpty(Login) ? null : new NetworkCredential(Login, Password) };
        }

        public uint GetLastErrorCode() { return lastError; }
        public string GetLastErrorMessage() { return lastErrorMessage; }
        public TInternalErrorCode ToInternalErrorCode(uint nErrorCode) { return (TInternalErrorCode)nErrorCode; }

        internal uint SetError(TInternalErrorCode code, string message)
        {
            lastError = (uint)code;
            lastErrorMessage = message;
            return lastError;
        }

        internal WebRequest CreateRequest(Uri uri)
        {
            WebRequest request = WebRequest.Create(uri);
            if (proxy != null)
                request.Proxy = proxy;
            return request;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotSupportedException();
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            Guid iid;
            Events.GetConnectionInterface(out iid);
            if (riid != iid)
                throw new COMException("No such connection point", unchecked((int)0x80040200));
            ppCP = Events;
        }
    }
}
