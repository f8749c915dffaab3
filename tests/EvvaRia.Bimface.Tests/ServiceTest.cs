using System;
using System.Configuration;
using System.IO;
using System.Linq;
using BimfaceStub;
using EvvaRia;
using EvvaRia.Bimface;
using Xunit;

// Every test class starts the stand-in service on the one port that App.config names.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvvaRia.Bimface.Tests
{
    /// <summary>
    /// Starts the stand-in service for one test, with a key of its own, so that the test gets a
    /// client of its own from GetClient.
    /// </summary>
    public abstract class ServiceTest : IDisposable
    {
        protected const string Model = @"[
            {""elementId"": ""e1"", ""name"": ""Wall"", ""properties"": [
                {""group"": ""Dimensions"", ""items"": [{""key"": ""Length"", ""value"": ""6000""}, {""key"": ""Area"", ""value"": ""18""}]},
                {""group"": ""Identity Data"", ""items"": [{""key"": ""Mark"", ""value"": ""W-01""}]}]},
            {""elementId"": ""e2"", ""name"": ""Door"", ""properties"": [
                {""group"": ""Dimensions"", ""items"": [{""key"": ""Width"", ""value"": ""900""}]}]},
            {""elementId"": ""e3"", ""name"": ""Floor"", ""properties"": []}]";

        private readonly StringWriter _log = new StringWriter();
        private readonly BimfaceServer _server;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        protected readonly string AppKey = Guid.NewGuid().ToString("N");
        protected readonly BimfaceClient Client;

        protected ServiceTest()
        {
            int port = new Uri(ConfigurationManager.AppSettings["BimfaceApiHost"]).Port;
            _server = new BimfaceServer(AppKey, "secret", port, TextWriter.Synchronized(_log));
            _server.Start();
            Directory.CreateDirectory(_folder);
            Client = BimfaceClient.GetClient(AppKey, "secret");
        }

        /// <summary>
        /// The stand-in's log: a line a request it answered.
        /// </summary>
        protected string[] Requests(string start)
        {
            return _log.ToString().Split('\n').Where(x => x.StartsWith(start)).ToArray();
        }

        protected string WriteFile(string content, string name = "model.json")
        {
            string path = Path.Combine(_folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        protected long Upload(string content = Model)
        {
            return Client.UploadFileGeneral(WriteFile(content)).fileId.Value;
        }

        /// <summary>
        /// Translates the file and reads its status once, which ends the stand-in's translation.
        /// </summary>
        protected long Translated(long fileId)
        {
            Client.TranslateRvt(fileId, eRvtTranslateStyle.Render);
            Client.GetTranslateStatus(fileId);
            return fileId;
        }

        protected long UploadTranslated()
        {
            return Translated(Upload());
        }

        protected static eResultCode CodeOf(Action call)
        {
            return Assert.Throws<BimfaceException>(call).Code;
        }

        public void Dispose()
        {
            _server.Stop();
            Directory.Delete(_folder, true);
        }
    }
}
