using ALRILIN;
using Xunit;

namespace Tests.Sdk
{
    // ALRILINCallBack.OnSdkLoginSuc / OnSdkBindSucc turn the SDK's user JSON into a TUser with
    // TUser.parseLoginRet; null makes them report a failure with the internal error code instead.
    public class LoginRetTests
    {
        [Fact]
        public void LoginCallbackJsonGivesTheUser()
        {
            TUser user = TUser.parseLoginRet(
                "{\"uId\": \"10086\", \"uName\": \"渔夫\", \"uToken\": \"a1b2\\u0063\", \"uBindType\": 2}");

            Assert.NotNull(user);
            Assert.Equal("10086", user.uId);
            Assert.Equal("渔夫", user.uName);
            Assert.Equal("a1b2c", user.uToken);
            Assert.Equal(2, user.uBindType);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("not json")]
        [InlineData("{\"uId\": \"1\", \"uToken\": \"t\"")]
        [InlineData("[\"1\", \"t\"]")]
        [InlineData("{\"uName\": \"a\", \"uToken\": \"t\"}")]
        [InlineData("{\"uId\": \"1\", \"uName\": \"a\"}")]
        [InlineData("{\"uId\": \"1\", \"uToken\": \"t\", \"uBindType\": \"facebook\"}")]
        public void UnusablePayloadGivesNull(string json)
        {
            Assert.Null(TUser.parseLoginRet(json));
        }
    }
}
