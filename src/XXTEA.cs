/*
 * Encrypts and decrypts byte arrays with the XXTEA algorithm on 32-bit words. The public methods
 * pack the bytes into little-endian words, run the word-level routine with the key padded to four
 * words, and unpack the result. Any exception makes them return null, and empty input comes back
 * unchanged. Encrypt appends the original byte length as an extra word before enciphering.
 */
using System;
using System.Collections.Generic;

internal class XXTEA
{
    public XXTEA()
    {

    }

    public static byte[] Encrypt(byte[] Data, byte[] Key)
    {
        try
        {
            if (Data.Length == 0)
            {
                return Data;
            }
            // The data is packed with a trailing length word; the key is not.
            return ToByteArray(Encrypt(ToUInt32Array(Data, true), ToUInt32Array(Key, false)), false);
        }
        catch (Exception ex)
        {

            return null;
        }
    }

    public static byte[] Decrypt(byte[] Data, byte[] Key)
    {
        try
        {
            if (Data.Length == 0)
            {
                return Data;
            }
            return ToByteArray(Decrypt(ToUInt32Array(Data, false), ToUInt32Array(Key, false)), false);
        }
        catch (Exception ex)
        {

            return null;
        }
    }

    #region Private

    private static UInt32[] Encrypt(UInt32[] v, UInt32[] k)
    {
        try
        {
            int n = v.Length - 1;

            // Arrays of fewer than two words are returned unchanged.
            if (n < 1)
            {
                return v;
            }
            // Shorter keys are zero-padded to four words into a new array. Key indexes are masked
            // with & 3, so only the first four words of a longer key are used.
            if (k.Length < 4)
            {
                UInt32[] Key = new UInt32[4];

                k.CopyTo(Key, 0);
                k = Key;
            }
            UInt32 z = v[n], y = v[0], delta = 0x9E3779B9, sum = 0, e;
            // The round count falls as the block grows. Example: 2 words give 6 + 52/2 = 32
            // rounds; 10 words give 6 + 5 = 11.
            Int32 p, q = 6 + 52 / (n + 1);

            while (q-- > 0)
            {
                sum = sum + delta;
                // e is bits 2-3 of sum; XORed with the low bits of p, it picks the key word mixed
                // into each step.
                e = sum >> 2 & 3;
                for (p = 0; p < n; p++)
                {
                    y = v[p + 1];
                    // Each word is updated in place from z, its already-updated left neighbour,
                    // and y, its right neighbour, so changes spread through the block each round.
                    z = v[p] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
                }
                y = v[0];
                // The last word wraps around and uses the new v[0] as its right neighbour, closing
                // the ring.
                z = v[n] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
            }
            return v;
        }
        catch (Exception ex)
        {

            return null;
        }
    }

    private static UInt32[] Decrypt(UInt32[] v, UInt32[] k)
    {

        try
        {
            int n = v.Length - 1;

            if (n < 1)
            {
                return v;
            }
            if (k.Length < 4)
            {
                UInt32[] Key = new UInt32[4];

                k.CopyTo(Key, 0);
                k = Key;
            }
            UInt32 z = v[n], y = v[0], delta = 0x9E3779B9, sum, e;
            Int32 p, q = 6 + 52 / (n + 1);
            // Starts sum at its value after the last encryption round. The product is computed as
            // a long and then cut to 32 bits, and rounds are undone until sum returns to 0.
            sum = (UInt32)(q * delta);
            while (sum != 0)
            {
                e = sum >> 2 & 3;
                // Words are restored from last to first, the reverse of the encryption order.
                for (p = n; p > 0; p--)
                {
                    z = v[p - 1];
                    y = v[p] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
                }
                z = v[n];
                y = v[0] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
                sum = sum - delta;
            }
            return v;
        }
        catch (Exception ex)
        {

            return null;
        }
    }

    private static UInt32[] ToUInt32Array(Byte[] Data, Boolean IncludeLength)
    {
        try
        {
            // The word count rounds up. Example: 5 bytes give 2 words, plus one for the length
            // when IncludeLength is set.
            int n = (((Data.Length & 3) == 0) ? (Data.Length >> 2) : ((Data.Length >> 2) + 1));
            UInt32[] Result;

            if (IncludeLength)
            {
                Result = new UInt32[n + 1];
                Result[n] = (uint)Data.Length;
            }
            else
            {
                Result = new UInt32[n];
            }
            n = Data.Length;
            for (int i = 0; i < n; ++i)
            {
                // Byte i goes into word i/4 at bit 8*(i%4), little-endian: bytes 01 02 03 04 form
                // 0x04030201.
                Result[i >> 2] |= (UInt32)Data[i] << ((i & 3) << 3);
            }
            return Result;
        }
        catch (Exception ex)
        {

            return null;
        }
    }

    private static Byte[] ToByteArray(UInt32[] Data, Boolean IncludeLength)
    {
        try
        {
            int n = Data.Length << 2;

            if (IncludeLength)
            {
                // The last word is used as the byte count only if it fits in the bytes present;
                // otherwise all 4*Length bytes are returned.
                int m = (int)Data[Data.Length - 1];

                if (m <= n)
                {
                    n = m;
                }
            }
            Byte[] Result = new Byte[n];

            for (int i = 0; i < n; i++)
            {
                // The shift moves byte i%4 of its word to the low end, and the cast keeps only
                // those 8 bits.
                Result[i] = (byte)(Data[i >> 2] >> ((i & 3) << 3));// AND 0xFF
            }
            return Result;
        }
        catch (Exception ex)
        {

            return null;
        }
    }
    #endregion

}
