/*
 * Pairs an app key and secret with the BimfaceClient built for them, so GetClient can find and
 * return the cached client for a matching pair.
 */
namespace EvvaRia.Bimface
{
    internal class AppClient
    {
        internal AppClient() { }

        internal AppClient(string appkey, string appsecret, BimfaceClient client)
        {
            AppKey = appkey;
            AppSecret = appsecret;
            Client = client;
        }

        internal string AppKey { get; set; }
        internal string AppSecret { get; set; }
        internal BimfaceClient Client { get; set; }
    }
}
