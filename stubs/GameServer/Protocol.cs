// Game-server stand-in: the game's wire protocol. A request is the form field "data" holding Base64 of
// the XXTEA-encrypted "k1=v1&k2=v2" string (keys sorted, with a length word); a reply body is Base64 of
// the XXTEA-encrypted JSON read as whole words (no length word), as BaseDataController decodes it.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Web;

namespace GameServer
{
    public static class Protocol
    {
        /// <summary>The message key the client encrypts with (a placeholder in its code, kept the same here).</summary>
        public static string Key = "REPLACE_WITH_KEY";

        static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>Reads the url-encoded form body into the client's key=value fields.</summary>
        public static Dictionary<string, string> DecodeRequest(string formBody)
        {
            var fields = new Dictionary<string, string>();
            string data = HttpUtility.ParseQueryString(formBody ?? string.Empty)["data"];
            if (string.IsNullOrEmpty(data))
            {
                return fields;
            }
            // Base64 has no spaces: a '+' sent unescaped arrives as a space after form decoding.
            string text = Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(data.Replace(' ', '+'))));
            // Values are written raw, so an '&' only separates where a key= follows.
            foreach (string pair in Regex.Split(text, "&(?=[A-Za-z_][A-Za-z0-9_]*=)"))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    fields[pair.Substring(0, eq)] = pair.Substring(eq + 1);
                }
            }
            return fields;
        }

        /// <summary>JSON padded with spaces to whole words, encrypted without a length word, then Base64.</summary>
        public static string EncodeReply(JsonNode reply)
        {
            string json = reply.ToJsonString(JsonOut);
            json += new string(' ', (4 - Encoding.UTF8.GetByteCount(json) % 4) % 4);
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(json)));
        }

        /// <summary>Encrypts a reply as whole words with no length word (the client decrypts it so).</summary>
        static byte[] Encrypt(byte[] data)
        {
            return ToBytes(Run(ToWords(data, false), true), false);
        }

        /// <summary>Decrypts a request: the last word holds the plain length.</summary>
        static byte[] Decrypt(byte[] data)
        {
            return ToBytes(Run(ToWords(data, false), false), true);
        }

        /// <summary>XXTEA over the words in place; the key is the UTF-8 key zero-extended to four words.</summary>
        static uint[] Run(uint[] v, bool encrypt)
        {
            int n = v.Length - 1;
            if (n < 1)
            {
                return v;
            }
            uint[] k = ToWords(Encoding.UTF8.GetBytes(Key), false);
            if (k.Length < 4)
            {
                Array.Resize(ref k, 4);
            }
            const uint delta = 0x9E3779B9;
            int q = 6 + 52 / (n + 1);
            uint z = v[n], y = v[0], sum, e;
            int p;
            if (encrypt)
            {
                sum = 0;
                while (q-- > 0)
                {
                    sum += delta;
                    e = (sum >> 2) & 3;
                    for (p = 0; p < n; p++)
                    {
                        y = v[p + 1];
                        z = v[p] += Mx(z, y, sum, k[(p & 3) ^ e]);
                    }
                    y = v[0];
                    z = v[n] += Mx(z, y, sum, k[(p & 3) ^ e]);
                }
            }
            else
            {
                sum = unchecked((uint)(q * delta));
                while (sum != 0)
                {
                    e = (sum >> 2) & 3;
                    for (p = n; p > 0; p--)
                    {
                        z = v[p - 1];
                        y = v[p] -= Mx(z, y, sum, k[(p & 3) ^ e]);
                    }
                    z = v[n];
                    y = v[0] -= Mx(z, y, sum, k[(p & 3) ^ e]);
                    sum -= delta;
                }
            }
            return v;
        }

        static uint Mx(uint z, uint y, uint sum, uint key)
        {
            return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (key ^ z));
        }

        /// <summary>Little-endian words, the last one partly filled; withLength appends the byte count.</summary>
        static uint[] ToWords(byte[] data, bool withLength)
        {
            int n = (data.Length + 3) >> 2;
            uint[] v = new uint[withLength ? n + 1 : n];
            if (withLength)
            {
                v[n] = (uint)data.Length;
            }
            for (int i = 0; i < data.Length; i++)
            {
                v[i >> 2] |= (uint)data[i] << ((i & 3) << 3);
            }
            return v;
        }

        static byte[] ToBytes(uint[] v, bool withLength)
        {
            int n = v.Length << 2;
            if (withLength && v[v.Length - 1] <= n)
            {
                n = (int)v[v.Length - 1];
            }
            byte[] data = new byte[n];
            for (int i = 0; i < n; i++)
            {
                data[i] = (byte)(v[i >> 2] >> ((i & 3) << 3));
            }
            return data;
        }
    }
}
