using System;
using System.Collections.Generic;
using Xunit;

namespace EvvaRia.Bimface.Tests
{
    public class Base64Tests
    {
        [Fact]
        public void EncodesKeyAndSecretAndDecodesBack()
        {
            Assert.Equal("YTpi", "a:b".EncryptByBase64());
            Assert.Equal("key:secret", "key:secret".EncryptByBase64().DecryptByBase64());
        }
    }

    public class JsonTests
    {
        private readonly JsonWebHelper _json = new JsonWebHelper();

        [Fact]
        public void JsonThatIsNotJsonGivesNull()
        {
            // Text that is not JSON parses to null instead of throwing, so callers have to check
            // the result for null.
            Assert.Null(_json.JsonToObject<Result<string>>("<html>"));
            Assert.Equal("t", _json.JsonToObject<Result<string>>("{\"code\":\"success\",\"data\":\"t\"}").data);
        }

        [Fact]
        public void TranslateRequestAlwaysHoldsSourcePriorityAndCallback()
        {
            // Even with nothing set, the three base keys are written in this order, with null for
            // unset objects and the default priority 2.
            Assert.Equal("{\"source\":null,\"priority\":2,\"callback\":null}", _json.ObjectToJson(new FileTranslateRequest().GetJsonDic()));
        }

        [Fact]
        public void TranslateSourceLeavesOutAnEmptyRootName()
        {
            var source = new TranslateSource() { fileId = 7, rootName = "" };
            // An empty rootName is dropped, and once set it comes after compressed.
            Assert.Equal("{\"fileId\":7,\"compressed\":false}", _json.ObjectToJson(source.GetJsonDic()));

            source.rootName = "a.rvt";
            Assert.Equal("{\"fileId\":7,\"compressed\":false,\"rootName\":\"a.rvt\"}", _json.ObjectToJson(source.GetJsonDic()));
        }

        [Fact]
        public void RvtRequestWritesItsConfig()
        {
            var request = new RvtFileTranslateRequest() { config = new RvtModelConfig() { texture = true } };
            // The RVT config is appended after the three base keys.
            Assert.Equal("{\"source\":null,\"priority\":2,\"callback\":null,\"config\":{\"texture\":true}}", _json.ObjectToJson(request.GetJsonDic()));
        }

        [Fact]
        public void PropertyFilterLeavesOutANullFilter()
        {
            var request = new ElementPropertyFilterRequest() { elementIds = new List<string>() { "e1" } };
            Assert.Equal("{\"elementIds\":[\"e1\"]}", _json.ObjectToJson(request.GetJsonDic()));
        }

        [Fact]
        public void ElementsRequestHoldsOnlyTheFieldsSet()
        {
            // With no field set the dictionary has no keys at all.
            Assert.Empty(new FileElementsGetRequest().GetJsonDic());
            var request = new FileElementsGetRequest() { floor = "F1", paginationNo = 2 };
            Assert.Equal("{\"floor\":\"F1\",\"paginationNo\":2}", _json.ObjectToJson(request.GetJsonDic()));
            // The service numbers the room tolerances 1 strict, 2 ordinary, 3 lenient.
            request = new FileElementsGetRequest() { roomToleranceXY = RoomTolerance.STRICT, roomToleranceZ = RoomTolerance.LENIENT };
            Assert.Equal("{\"roomToleranceXY\":1,\"roomToleranceZ\":3}", _json.ObjectToJson(request.GetJsonDic()));
        }
    }

    public class ExpireTimeTests
    {
        private static readonly DateTime Morning = new DateTime(2026, 12, 14, 8, 0, 0);

        [Fact]
        public void AccessTokenIsRenewedTwoHoursBeforeItsExpiry()
        {
            var expireTime = new ExpireTime();
            expireTime.SetAccessTokenExpireTime(Morning.AddHours(10));

            // With expiry at ten hours, the check turns true once the time passes 10 − 2 = 8
            // hours: false at 7:59 and true at 8:01.
            Assert.False(expireTime.ValidAccessTokenExpiration(Morning.AddHours(7).AddMinutes(59)));
            Assert.True(expireTime.ValidAccessTokenExpiration(Morning.AddHours(8).AddMinutes(1)));
        }

        [Fact]
        public void ViewTokenIsKeptTwelveHoursLessTenMinutes()
        {
            var expireTime = new ExpireTime();
            // With no get time recorded for a file the check is true, as it is again after removal
            // below.
            Assert.True(expireTime.ValidViewTokenExpiration(1, Morning));

            expireTime.SetViewTokenGetTime(1, Morning);

            // Twelve hours less ten minutes after the get is 11:50: false one minute before it,
            // true at it.
            Assert.False(expireTime.ValidViewTokenExpiration(1, Morning.AddHours(11).AddMinutes(49)));
            Assert.True(expireTime.ValidViewTokenExpiration(1, Morning.AddHours(11).AddMinutes(50)));
            expireTime.RemoveViewTokenTime(1);
            // One hour after the get, the check would be false while the time was kept; removal
            // makes it true.
            Assert.True(expireTime.ValidViewTokenExpiration(1, Morning.AddHours(1)));
        }
    }
}
