using System.Text;
using Xunit;

namespace Game.Tests
{
    public class ProtocolTests
    {
        // Requests go out as XXTEA with a length word; replies are read back as whole words.
        [Fact]
        public void XxteaRoundTripKeepsTheTextAndHidesIt()
        {
            byte[] key = Encoding.UTF8.GetBytes("REPLACE_WITH_KEY");
            byte[] text = Encoding.UTF8.GetBytes("channel_id=1&uid=abc");

            byte[] sealedBytes = XXTEA.Encrypt(text, key);
            Assert.NotEqual(text, sealedBytes[..text.Length]);

            byte[] opened = XXTEA.Decrypt(sealedBytes, key);
            Assert.Equal(text, opened[..text.Length]);
            Assert.NotEqual(text, XXTEA.Decrypt(sealedBytes, Encoding.UTF8.GetBytes("another-key-1234"))[..text.Length]);
        }
    }
}
