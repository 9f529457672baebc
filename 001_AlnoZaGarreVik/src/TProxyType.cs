/*
 * Numbers the proxy protocols that SetProxyEx accepts as its last argument; 0 means the type is
 * unknown, and 1 through 7 each name one protocol.
 */
namespace AlnoZa.GarreVik {
    using System;
    using System.Runtime.InteropServices;
    
    
    [Guid("B40A4EAC-FF35-4AB7-AE8C-0A175DDC13EB")]
    public enum TProxyType {
        
        PROXY_TYPE_UNKNOWN = 0,
        
        PROXY_TYPE_HTTP = 1,
        
        PROXY_TYPE_HTTPS = 2,
        
        PROXY_TYPE_SSL = 3,
        
        PROXY_TYPE_FTP = 4,
        
        PROXY_TYPE_GOPHER = 5,
        
        PROXY_TYPE_SOCKS4 = 6,
        
        PROXY_TYPE_SOCKS5 = 7,
    }
}
