// Stand-in for the Bimface cloud service: serves the client's endpoints on 127.0.0.1 from memory.
using System;
using System.Threading;

namespace BimfaceStub
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: BimfaceStub.exe APPKEY APPSECRET [PORT]");
                return 2;
            }
            int port = args.Length > 2 ? int.Parse(args[2]) : BimfaceServer.DefaultPort;
            var server = new BimfaceServer(args[0], args[1], port, Console.Out);
            server.Start();
            Console.WriteLine("Bimface stand-in listening on {0}", server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
