/*
 * Encrypts JSON holding Japanese text with the file IV and checks that decrypting gives back
 * exactly the same string.
 */
using Xunit;

public class EncoderTests
{
	[Fact]
	public void ServerTrafficRoundTrips()
	{
		CommonController.FileIV.ToString();
		Encoder.AesIV = CommonController.FileIV;
		string sent = Encoder.AesEncrypt2("{\"user_id\":\"12\",\"名前\":\"テスト\"}");
		Assert.NotEqual("{\"user_id\":\"12\",\"名前\":\"テスト\"}", sent);
		Assert.Equal("{\"user_id\":\"12\",\"名前\":\"テスト\"}", Encoder.AesDecrypt2(sent));
	}
}
