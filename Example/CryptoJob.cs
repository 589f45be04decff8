/*
 * Encrypts a 16-byte input with three kinds of transform under one TripleDES key and IV, decrypts
 * each result and prints both. A 12-byte input is then refused by the block transform.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using JallaRel.Cryptography;

namespace JallaRel.Example
{
    /// <summary>Runs the block-cipher transforms over a TripleDES engine: 16 bytes there and back, 12 refused.</summary>
    public static class CryptoJob
    {
        /// <summary>Transforms the input one way with a fresh engine, and back with another on the same key and IV.</summary>
        internal static byte[][] RoundTrip(SymmetricAlgorithm cipher, byte[] input, Func<BlockCipherEngine, ICryptoTransform> forward, Func<BlockCipherEngine, ICryptoTransform> back)
        {
            // Each direction gets its own engine built from the same cipher, so the two share key
            // and IV but no engine instance.
            byte[] there = forward(new BlockCipherEngine(cipher)).TransformFinalBlock(input, 0, input.Length);
            byte[] again = back(new BlockCipherEngine(cipher)).TransformFinalBlock(there, 0, there.Length);
            return new byte[][] { there, again };
        }

        [Job("crypto")]
        public static void Run(TextWriter output)
        {
            // Bytes 'a' to 'p', which fill two 8-byte TripleDES blocks.
            byte[] input = new byte[16];
            for (int i = 0; i < input.Length; i++)
                input[i] = (byte)('a' + i);
            // Create draws a random key and IV, so the first hex string differs between runs,
            // while the second should match the input.
            SymmetricAlgorithm cipher = TripleDES.Create();
            output.WriteLine("input:     " + BitConverter.ToString(input));
            Print(output, "block", RoundTrip(cipher, input, e => new EncryptBlockTransform(e), e => new DecryptBlockTransform(e)));
            Print(output, "feedback", RoundTrip(cipher, input, e => new FeedbackTransform(e), e => new FeedbackTransform(e)));
            Print(output, "counter", RoundTrip(cipher, input, e => new CounterTransform(e), e => new CounterTransform(e)));
            try
            {
                // Twelve bytes fill one 8-byte block and leave 4 over.
                new EncryptBlockTransform(new BlockCipherEngine(cipher)).TransformFinalBlock(new byte[12], 0, 12);
            }
            catch (ArgumentException e)
            {
                output.WriteLine("12 bytes refused: " + e.Message);
            }
        }

        static void Print(TextWriter output, string mode, byte[][] result)
        {
            output.WriteLine(mode + ": " + BitConverter.ToString(result[0]) + " -> " + BitConverter.ToString(result[1]));
        }
    }
}
