/*
 * Maps a remote Windows disk share to a local name through the ANSI mpr.dll functions. The share
 * path, local name and credentials are read from the platform configuration once, when
 * NetworkConnection's static fields are first initialised, and Connect(ref) hands those values to
 * the four-argument Connect. Each connect first cancels any existing mapping on the local name and
 * then adds the new one as a remembered connection. Results are raw Win32 codes, with 0 meaning
 * success, which callers can compare against ERROR_ID.
 */
using NovelMedicalPlatformConfigNS;
using System.Runtime.InteropServices;


namespace NovelPPMGeneralActivityNS
{
    /// <summary>
    /// Holds the P/Invoke wrapper plus the enums and NETRESOURCE struct it marshals; with no access
    /// modifier it is internal, so it is reachable only inside this assembly.
    /// </summary>
    class NovelNetConnector

    {
        public class NetworkConnection
        {
            #region Use Dll

            /// <summary>
            /// 网络协议连接 
            /// </summary>
            /// <param name="lpNetResource">结构体 连接远端资源 指向NETRESOURCE结构的指针</param>
            /// <param name="lpPassword">指向包含连接密码的以NULL结尾的字符串的指针</param>
            /// <param name="lpUserName">指向包含用于建立连接的用户名的以NULL结尾的字符串的指针</param>
            /// <param name="dwFlags">选项 该参数确定连接选项  0 不注册为持续连接  1  注册为持续连接</param>
            /// <returns></returns>
            [DllImport("mpr.dll", CharSet = CharSet.Ansi, ExactSpelling = false)]
            public static extern int WNetAddConnection2A(NETRESOURCE[] lpNetResource, string lpPassword, string lpUserName, int dwFlags);

            /// <summary>
            /// 连接关闭 该函数覆盖现有连接
            /// </summary>
            /// <param name="sharename">指定要断开的资源的名称</param>
            /// <param name="dwFlags">选项参数  1 显示包含连接信息的图形框    0 不显示信息框 即使进行UI交互也不 </param>
            /// <param name="fForce">强制断开  0 不强制断开  1 强制断开</param>
            /// <returns></returns>
            [DllImport("mpr.dll", CharSet = CharSet.Ansi, ExactSpelling = false)]
            public static extern int WNetCancelConnection2A(string sharename, int dwFlags, int fForce);

            #endregion

            #region Connent

            //UI界面未添加，保留为配置 .xml 配置文件
            static string m_localpath = NovelMedicalPlatformConfig.Instance().GetConfigValue("SystemConfig\\ShareDirection\\Localpath");
            /// <summary>
            /// The configured server value is prefixed with two backslashes to form a UNC path,
            /// e.g. a configured "host\share" becomes "\\host\share"; all four fields are computed
            /// once, on first use of the type, so later configuration changes are not picked up.
            /// </summary>
            static string m_serverPath = "\\\\" + NovelMedicalPlatformConfig.Instance().GetConfigValue("SystemConfig\\ShareDirection\\ServerPath");
            static string m_loginUser = NovelMedicalPlatformConfig.Instance().GetConfigValue("SystemConfig\\ShareDirection\\LoginUser");
            static string m_loginPassword = NovelMedicalPlatformConfig.Instance().GetConfigValue("SystemConfig\\ShareDirection\\LoginPassword");

            /// <summary>
            /// Returns the UNC form built above, not the raw configured value.
            /// </summary>
            public static string GetServerPath()
            {
                return m_serverPath;
            }

            /// <summary>
            /// Overwrites the caller's variable with the configured local name before connecting,
            /// so the caller learns which name was mapped even when an error code comes back.
            /// </summary>
            public static int Connect(ref string localpath)
            {
                localpath = m_localpath;
                return NetworkConnection.Connect(m_serverPath, m_localpath, m_loginUser, m_loginPassword);
            }

            /// <summary>
            /// 文件连接
            /// </summary>
            /// <param name="remotePath">Server路径</param>
            /// <param name="localPath">本地路径</param>
            /// <param name="username">用户名</param>
            /// <param name="password">密码</param>
            /// <returns></returns>
            public static int Connect(string remotePath, string localPath, string username, string password)
            {
                // A one-element array is used because the imported signature takes NETRESOURCE[],
                // which the marshaller passes as a pointer to the first element, matching the
                // native pointer parameter.
                NETRESOURCE[] nr = new NETRESOURCE[1];

                // Global-network scope, disk type, share display type and connectable usage
                // describe a mappable disk share; lpComment and lpProvider stay null, which lets
                // Windows choose the network provider.
                nr[0].dwScope = RESOURCE_SCOPE.RESOURCE_GLOBALNET;
                nr[0].dwType = RESOURCE_TYPE.RESOURCETYPE_DISK;
                nr[0].dwDisplayType = RESOURCE_DISPLAYTYPE.RESOURCEDISPLAYTYPE_SHARE;
                nr[0].dwUsage = RESOURCE_USAGE.RESOURCEUSAGE_CONNECTABLE;
                nr[0].lpLocalName = localPath;
                nr[0].lpRemoteName = remotePath;             
                // Its return code is ignored, so a local name that is not mapped yet does not stop
                // the connect, while an existing mapping that would block the add is removed
                // first.
                NetworkConnection.Disconnect(localPath);//先断开再连接        
                // The result is returned unchanged: 0 is ERROR_SUCCESS, and any other value is a
                // Win32 error such as 5 for access denied or 53 for a bad network path.
                int result = NetworkConnection.WNetAddConnection2A(nr, password, username, 0x00000001);
                return result;
            }

            public static int Disconnect(string localpath)
            {
                // In the Win32 API a dwFlags of 1 is CONNECT_UPDATE_PROFILE, which also removes
                // the remembered connection from the user profile, and a non-zero fForce breaks
                // the link even with open files.
                return NetworkConnection.WNetCancelConnection2A(localpath, 0x00000001, 1);
            }
            #endregion

        }

        #region ENUM

        /// <summary>
        /// Win32 system error codes that the two WNet calls can return as the int results of
        /// Connect and Disconnect; the values are not in numeric order.
        /// </summary>
        public enum ERROR_ID
        {
            ERROR_SUCCESS = 0,
            ERROR_BUSY = 170,
            ERROR_MORE_DATA = 234,//资源枚举，并且缓冲区太小，无法接收输出函数和在提供的缓冲区中返回为资源可枚举对象数
            ERROR_NO_BROWSER_SERVERS_FOUND = 6118,//在默认工作组中找不到可用的服务器，或者已获得指定的主要域的主要域控制器的名称 
            ERROR_INVALID_LEVEL = 124,
            ERROR_ACCESS_DENIED = 5,//拒绝访问
            ERROR_INVALID_PASSWORD = 86,
            ERROR_INVALID_PARAMETER = 87,
            ERROR_BAD_DEV_TYPE = 66,
            ERROR_NOT_ENOUGH_MEMORY = 8,
            ERROR_NETWORK_BUSY = 54,
            ERROR_BAD_NETPATH = 53,
            ERROR_NO_NETWORK = 1222,
            ERROR_INVALID_HANDLE_STATE = 1609,
            ERROR_EXTENDED_ERROR = 1208,
            ERROR_DEVICE_ALREADY_REMEMBERED = 1202,
            ERROR_NO_NET_OR_BAD_PATH = 1203,

            /* 出现此错误表示调用失败，因为凭据之间的其他连接存在冲突
             * 出现此错误的原因可能是试图用一个用户名建立到服务器或共享资源的连接，而
             * 此客户端已经一一一 不管通过每个服务器建立了多少个连接，多少工作组，或多少域
             * 例如果Windows NT 4.0系统在没有提供用户名和密码的情况下使用现有凭据已至多个服务器或共享
             * 资源的连接情况下尝试连接到一台服务器上，也可能发生这种情况。解决此问题的最好方法
             * 是中断与服务器收入共享资源的连接并重新建立连接，或者对当前和尝试的连

             */
            ERROR_SESSION_CREDENTIAL_CONFLICT = 1219,

        }

        public enum RESOURCE_SCOPE
        {
            RESOURCE_CONNECTED = 0x00000001,
            RESOURCE_GLOBALNET = 0x00000002,
            RESOURCE_REMEMBERED = 0x00000003,
            RESOURCE_RECENT = 0x00000004,
            RESOURCE_CONTEXT = 0x00000005
        }

        public enum RESOURCE_TYPE
        {
            RESOURCETYPE_ANY = 0x00000000,
            RESOURCETYPE_DISK = 0x00000001,
            RESOURCETYPE_PRINT = 0x00000002,
            RESOURCETYPE_RESERVED = 0x00000008
        }

        public enum RESOURCE_DISPLAYTYPE
        {
            RESOURCEDISPLAYTYPE_GENERIC = 0x00000000,
            RESOURCEDISPLAYTYPE_DOMAIN = 0x00000001,
            RESOURCEDISPLAYTYPE_SERVER = 0x00000002,
            RESOURCEDISPLAYTYPE_SHARE = 0x00000003,
            RESOURCEDISPLAYTYPE_FILE = 0x00000004,
            RESOURCEDISPLAYTYPE_GROUP = 0x00000005,
            RESOURCEDISPLAYTYPE_NETWORK = 0x00000006,
            RESOURCEDISPLAYTYPE_ROOT = 0x00000007,
            RESOURCEDISPLAYTYPE_SHAREADMIN = 0x00000008,
            RESOURCEDISPLAYTYPE_DIRECTORY = 0x00000009,
            RESOURCEDISPLAYTYPE_TREE = 0x0000000A,
            RESOURCEDISPLAYTYPE_NDSCONTAINER = 0x0000000B
        }

        public enum RESOURCE_USAGE
        {
            RESOURCEUSAGE_CONNECTABLE = 0x00000001,
            RESOURCEUSAGE_CONTAINER = 0x00000002,
            RESOURCEUSAGE_NOLOCALDEVICE = 0x00000004,
            RESOURCEUSAGE_SIBLING = 0x00000008,
            RESOURCEUSAGE_ATTACHED = 0x00000010,
            /// <summary>
            /// Combines the connectable, container and attached bits: 0x01 | 0x02 | 0x10 = 0x13.
            /// </summary>
            RESOURCEUSAGE_ALL = (RESOURCEUSAGE_CONNECTABLE | RESOURCEUSAGE_CONTAINER | RESOURCEUSAGE_ATTACHED)
        }
        #endregion

        #region 基本数据类型
        //基本数据类型
        public struct NETRESOURCE
        {
            /// <summary>
            /// Fields are marshalled in sequence, so their order and the 4-byte enum types must
            /// match the native NETRESOURCEA layout; the LPStr strings pair with the ANSI entry
            /// points.
            /// </summary>
            public RESOURCE_SCOPE dwScope;
            public RESOURCE_TYPE dwType;
            public RESOURCE_DISPLAYTYPE dwDisplayType;
            public RESOURCE_USAGE dwUsage;

            [MarshalAs(UnmanagedType.LPStr)]
            public string lpLocalName;

            [MarshalAs(UnmanagedType.LPStr)]
            public string lpRemoteName;

            [MarshalAs(UnmanagedType.LPStr)]
            public string lpComment;

            [MarshalAs(UnmanagedType.LPStr)]
            public string lpProvider;
        }


        #endregion
   
    }

}
