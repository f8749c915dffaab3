using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Xunit;

namespace EvvaRia.Bimface.Tests
{
    public class GetClientTests
    {
        [Fact]
        public void SamePairGivesSameClient_AnotherSecretAnotherClient()
        {
            BimfaceClient client = BimfaceClient.GetClient("key-a", "secret-a");

            // Clients are kept per key and secret pair: the same pair gives the same instance, and
            // another secret gives a new one.
            Assert.Same(client, BimfaceClient.GetClient("key-a", "secret-a"));
            Assert.NotSame(client, BimfaceClient.GetClient("key-a", "secret-b"));
        }
    }

    public class SignInTests : ServiceTest
    {
        [Fact]
        public void CallsWithinTheTokensLifeSignInOnce()
        {
            string token = Client.GetAccessToken();
            Upload();

            Assert.False(string.IsNullOrEmpty(token));
            Assert.Equal(token, Client.GetAccessToken());
            Assert.Single(Requests("POST /oauth2/token"));
        }

        [Fact]
        public void WrongSecretThrowsAuthenticationFailed()
        {
            var e = Assert.Throws<BimfaceException>(() => BimfaceClient.GetClient(AppKey, "wrong").GetAccessToken());

            Assert.Equal(eResultCode.AuthenticationFailed, e.Code);
            Assert.Equal("API访问合法性校验失败", e.Message);
        }
    }

    public class UploadTests : ServiceTest
    {
        [Fact]
        public void UploadFileGeneralPutsTheFile()
        {
            string path = WriteFile(Model);

            UploadFileResponse response = Client.UploadFileGeneral(path);

            byte[] bytes = File.ReadAllBytes(path);
            string md5 = string.Concat(MD5.Create().ComputeHash(bytes).Select(x => x.ToString("x2")));
            Assert.Equal("model.json", response.name);
            Assert.Equal(bytes.Length, response.length);
            Assert.Equal(md5, response.etag);
            Assert.Equal("success", response.status);
            // The name holds &, space, # and +, which the client must escape in the query: a raw &
            // would split the parameter, a # would end the query, and a + may be read back as a
            // space.
            Assert.Equal("a&b #1+.json", Client.UploadFileGeneral(path, "a&b #1+.json").name);
        }

        [Fact]
        public void UploadFilePolicyPostsTheFileToThePolicyHost()
        {
            string path = WriteFile(Model, "模型.json");

            UploadFileResponse response = Client.UploadFilePolicy(path);
            long secondId = Client.UploadFilePolicyEx(path, "copy.json");

            Assert.Equal("模型.json", response.name);
            Assert.NotEqual(response.fileId.Value, secondId);
            // Each policy upload fetches its own policy and posts once to the host that the policy
            // names, so two uploads give two of each.
            Assert.Equal(2, Requests("GET /bdfs/data/v1/projects/10000000001177/fileItems/policy").Length);
            Assert.Equal(2, Requests("POST /oss/upload -> success").Length);
            // The stored bytes are the model whole: its translation lists every element.
            Assert.Equal(new[] { "e1", "e2", "e3" }, Client.GetAllComponentIds(Translated(secondId)));

            Client.UploadFilePolicy(path, "a&b #1+.json", null, "/x&y");
            // Percent-encoded, & becomes %26, space %20, # %23, + %2B and / %2F; the trailing
            // space is the one before the arrow in the log line, so the query has to end exactly
            // there.
            Assert.Single(Requests("GET /bdfs/data/v1/projects/10000000001177/fileItems/policy?name=a%26b%20%231%2B.json&parentPath=%2Fx%26y "));
        }
    }

    public class TranslateTests : ServiceTest
    {
        private string SentBody()
        {
            string line = Requests("PUT /translate").Last();
            return line.Substring(line.IndexOf(" body: ") + " body: ".Length).TrimEnd('\r');
        }

        [Fact]
        public void DwgVectorSendsNoConfig_PictureSendsExportDrawingFalse()
        {
            long fileId = Upload();

            Assert.Equal("processing", Client.TranslateDwg(fileId, eDwgTranslateStyle.Vector).status);
            // Vector sends no config at all; Picture sends a config with drawing and PDF export
            // off and thumbnails on.
            Assert.DoesNotContain("config", SentBody());
            Assert.Equal(eTranslateStatus.ProcessingStatus, Client.TranslateDwgEx(fileId, eDwgTranslateStyle.Picture));
            Assert.Contains("\"config\":{\"exportDrawing\":false,\"exportPdf\":false,\"exportThumb\":true}", SentBody());
        }

        [Fact]
        public void RvtRealSendsTexture_RenderSendsNoConfig()
        {
            long fileId = Upload();

            TranslateFileResponse response = Client.TranslateRvt(fileId, eRvtTranslateStyle.Real);
            Assert.Equal(fileId, response.fileId);
            Assert.Equal(2, response.priority);
            Assert.Contains("\"config\":{\"texture\":true}", SentBody());
            Assert.Equal(eTranslateStatus.ProcessingStatus, Client.TranslateRvtEx(fileId, eRvtTranslateStyle.Render));
            Assert.DoesNotContain("config", SentBody());
        }

        [Fact]
        public void Other3DSendsTheSourceAlone()
        {
            long fileId = Upload();

            Assert.Equal(eTranslateStatus.ProcessingStatus, Client.TranslateOther3DEx(fileId));
            // With no root name given, the source holds only fileId and compressed false, and the
            // callback stays null.
            Assert.Equal("{\"source\":{\"fileId\":" + fileId + ",\"compressed\":false},\"priority\":2,\"callback\":null}", SentBody());
        }

        [Fact]
        public void UnknownFileGivesFileNotFound()
        {
            Assert.Equal(eResultCode.FileNotFound, CodeOf(() => Client.TranslateRvt(123, eRvtTranslateStyle.Real)));
        }

        [Fact]
        public void StatusReadsTheTranslation()
        {
            long fileId = Upload();
            Assert.Equal(eResultCode.FileHasNotTranslated, CodeOf(() => Client.GetTranslateStatus(fileId)));

            Client.TranslateRvt(fileId, eRvtTranslateStyle.Render);

            // The translation starts as processing and the first status query turns it to success,
            // so both reads give success.
            Assert.Equal("success", Client.GetTranslateStatus(fileId).status);
            Assert.Equal(eTranslateStatus.Success, Client.GetTranslateStatusEx(fileId));
        }

        [Fact]
        public void AFailedTranslationIsReportedAsFailed()
        {
            // Content that is not a JSON array makes every translation fail, and the status then
            // stays failed.
            long fileId = Upload("not a model");

            Assert.Equal(eTranslateStatus.Failed, Client.TranslateDwgEx(fileId, eDwgTranslateStyle.Vector));
            Assert.Equal(eTranslateStatus.Failed, Client.TranslateRvtEx(fileId, eRvtTranslateStyle.Real));
            Assert.Equal(eTranslateStatus.Failed, Client.TranslateOther3DEx(fileId));
            Assert.Equal(eTranslateStatus.Failed, Client.GetTranslateStatusEx(fileId));
        }
    }

    public class ViewTokenTests : ServiceTest
    {
        [Fact]
        public void SecondCallGivesTheKeptToken()
        {
            long fileId = UploadTranslated();

            string token = Client.GetViewToken(fileId);

            Assert.False(string.IsNullOrEmpty(token));
            Assert.Equal(token, Client.GetViewToken(fileId));
            Assert.Single(Requests("GET /view/token"));
        }

        [Fact]
        public void UntranslatedFileAndUnknownIntegrationAreRefused()
        {
            long fileId = Upload();

            Assert.Equal(eResultCode.FileHasNotTranslated, CodeOf(() => Client.GetViewToken(fileId)));
            Assert.Equal(eResultCode.IntegrationNotFound, CodeOf(() => Client.GetViewToken(fileId, eModelIdType.integrateId)));
        }
    }

    public class DeleteTests : ServiceTest
    {
        [Fact]
        public void DeleteFileDropsTheKeptViewToken()
        {
            long fileId = UploadTranslated();
            Client.GetViewToken(fileId);

            Assert.True(Client.DeleteFile(fileId));

            Assert.Equal(eResultCode.FileNotFound, CodeOf(() => Client.GetViewToken(fileId)));
        }

        [Fact]
        public void IntegrationAndComparisonGoToTheirOwnEndpoints()
        {
            Assert.Equal(eResultCode.IntegrationNotFound, CodeOf(() => Client.DeleteFile(5, eModelIdType.integrateId)));
            Assert.Equal(eResultCode.ModelCompareNotFound, CodeOf(() => Client.DeleteFile(5, eModelIdType.compareId)));
            // Each ID type goes to its own path, with its own query parameter name.
            Assert.Single(Requests("DELETE /integrate?integrateId=5"));
            Assert.Single(Requests("DELETE /v2/compare?compareId=5"));
        }
    }

    public class ElementTests : ServiceTest
    {
        [Fact]
        public void AllComponentIdsListsTheTranslatedFilesElements()
        {
            long fileId = Upload();
            // Element reads need a finished translation, so an untranslated file is refused.
            Assert.Equal(eResultCode.FileHasNotTranslated, CodeOf(() => Client.GetAllComponentIds(fileId)));

            Assert.Equal(new[] { "e1", "e2", "e3" }, Client.GetAllComponentIds(Translated(fileId)));
        }

        [Fact]
        public void PropertiesByIdsGivesTheAskedElementsWhole()
        {
            long fileId = UploadTranslated();

            List<ComponentProperty> elements = Client.GetComponentPropertiesByIds(fileId, new List<string>() { "e3", "e1" });

            Assert.Equal(new[] { "e1", "e3" }, elements.Select(x => x.elementId));
            Assert.Equal(new[] { "Dimensions", "Identity Data" }, elements[0].properties.Select(x => x.group));
            Assert.Equal(new[] { "Length", "Area" }, elements[0].properties[0].items.Select(x => x.key));
        }

        [Fact]
        public void PropertiesByFilterHoldOnlyTheGroupAndKeys()
        {
            long fileId = UploadTranslated();

            List<ComponentProperty> elements = Client.GetComponentPropertiesByFiter(fileId, new List<string>() { "e1", "e2" }, "Dimensions", new List<string>() { "Length" }, true);

            Assert.Equal(new[] { "e1", "e2" }, elements.Select(x => x.elementId));
            Assert.Equal("Dimensions", elements[0].properties.Single().group);
            Assert.Equal("6000", elements[0].properties.Single().items.Single().value);
            // e2's Dimensions group is kept even though it has no Length item, so it comes back
            // empty rather than missing.
            Assert.Empty(elements[1].properties.Single().items);
            // The final true is sent as includeOverrides=True, the capitalized form that
            // bool.ToString gives.
            Assert.Single(Requests("POST /data/v2/files/" + fileId + "/elements?includeOverrides=True"));
        }
    }
}
