using System.Text;

using System.Text;
using System.Net.Sockets;

namespace StRunExe
{
//TCP 通訊####傳送物件類別
    public class TcpStateObject
    {
        public const int BufferSize = 1480;
        public Socket s = null;
        public byte[] buffer = new byte[BufferSize];
        public StringBuilder sb = new StringBuilder();
    }

}
