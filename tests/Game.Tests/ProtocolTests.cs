using System.Text.Json;
using GameServer;
using Xunit;
using ZENVARIA;

namespace Game.Tests
{
	public class ProtocolTests
	{
		[Fact]
		public void EncodedRequestDecodesOnTheServerWithItsDigest()
		{
			string data = "{\"api\":\"start/login/\",\"app_ver\":4,\"data_ver\":1,\"time\":1700000000,\"params\":{\"uuid\":\"\\u3042b\"}}";
			string request = "{\"data\":" + data + ",\"digest\":\"" + Codec.Digest(data) + "\"}";

			string knparam = ABPeggleAPIRequest.getInstance().EncodeRequest(request);
			JsonElement decoded = Codec.DecodeRequest(knparam);

			Assert.Equal("start/login/", decoded.GetProperty("api").GetString());
			Assert.Equal("あb", decoded.GetProperty("params").GetProperty("uuid").GetString());
		}

		[Fact]
		public void ServerReplyDecodesToItsJson()
		{
			string json = "{\"status\":\"ok\",\"contents\":{\"text\":\"利用規約\"}}";

			// The round trip must give back the very same string, not just equal JSON.
			Assert.Equal(json, ABPeggleAPIRequest.getInstance().DecodeResponse(Codec.EncodeResponse(json)));
		}
	}
}
