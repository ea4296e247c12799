/*
 * Builds JWT-shaped strings with a chosen exp and checks that TokenUtils.IsTokenExpired treats a
 * future exp as live, a past exp as expired, and an unparseable string as expired.
 */
using System;
using System.Text;
using WELVONOR.Net.Helpers;
using Xunit;

namespace WELVONOR.Tests
{
    public class TokenUtilsTests
    {
        static string Jwt(long exp)
        {
            // Base64url form: padding is stripped and '+' and '/' become '-' and '_'.
            string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            // The third segment is fixed, so only exp differs between tokens.
            return B64("{\"alg\":\"HS256\",\"typ\":\"JWT\"}") + "." + B64("{\"email\":\"a@b.example\",\"exp\":" + exp + "}") + ".c2ln";
        }

        [Fact]
        public void LiveExpiredAndUnreadableTokens()
        {
            Assert.False(TokenUtils.IsTokenExpired(Jwt(DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds())));
            Assert.True(TokenUtils.IsTokenExpired(Jwt(DateTimeOffset.UtcNow.AddMinutes(-1).ToUnixTimeSeconds())));
            // A string with no dot-separated segments must yield true rather than throw.
            Assert.True(TokenUtils.IsTokenExpired("not-a-token-at-all-but-long-enough"));
        }
    }
}
