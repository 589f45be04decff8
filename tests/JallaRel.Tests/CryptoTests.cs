/*
 * Checks the block-cipher transforms that all wrap one shared TripleDES object. The first test
 * sends 16 random bytes, which is two 8-byte blocks, through each mode and back again, and then
 * through a CryptoStream. The second test probes EncryptBlockTransform's block size and the checks
 * TransformBlock makes on its arguments.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using JallaRel.Cryptography;
using Xunit;

namespace JallaRel.Tests
{
    public class CryptoTests
    {
        /// <summary>
        /// One cipher object is shared by both tests, and each transform gets its own
        /// BlockCipherEngine around it.
        /// </summary>
        static readonly SymmetricAlgorithm Cipher = TripleDES.Create();

        [Fact]
        public void EachTransformPairTurns16BytesBackIntoTheInput()
        {
            byte[] input = new byte[16];
            // Seed 1 gives the same input on every run, so a failure repeats.
            new Random(1).NextBytes(input);
            byte[] ecb = new EncryptBlockTransform(new BlockCipherEngine(Cipher)).TransformFinalBlock(input, 0, 16);
            // This test has no inverse transform for the feedback and counter modes, so applying a
            // fresh instance a second time is expected to give back the input.
            byte[] ofb = new FeedbackTransform(new BlockCipherEngine(Cipher)).TransformFinalBlock(input, 0, 16);
            byte[] ctr = new CounterTransform(new BlockCipherEngine(Cipher)).TransformFinalBlock(input, 0, 16);
            Assert.NotEqual(input, ecb);
            // The test expects the feedback and counter modes to give different output for the
            // same input.
            Assert.NotEqual(ofb, ctr);
            Assert.Equal(input, new DecryptBlockTransform(new BlockCipherEngine(Cipher)).TransformFinalBlock(ecb, 0, 16));
            Assert.Equal(input, new FeedbackTransform(new BlockCipherEngine(Cipher)).TransformFinalBlock(ofb, 0, 16));
            Assert.Equal(input, new CounterTransform(new BlockCipherEngine(Cipher)).TransformFinalBlock(ctr, 0, 16));

            // A stream of whole blocks ends with an empty final block.
            MemoryStream encrypted = new MemoryStream();
            // The final-block call happens when the stream is disposed at the end of this using
            // block, and only then is the MemoryStream compared.
            using (CryptoStream stream = new CryptoStream(encrypted, new EncryptBlockTransform(new BlockCipherEngine(Cipher)), CryptoStreamMode.Write))
                stream.Write(input, 0, 16);
            Assert.Equal(ecb, encrypted.ToArray());
        }

        [Fact]
        public void ValidateInputRefusesPartBlocksAndRangesOutsideTheBuffer()
        {
            ICryptoTransform transform = new EncryptBlockTransform(new BlockCipherEngine(Cipher));
            byte[] buffer = new byte[16];
            Assert.Equal(8, transform.InputBlockSize);
            // 12 bytes is one and a half blocks and 0 bytes is no block, so both are refused.
            Assert.Throws<ArgumentException>(() => transform.TransformBlock(buffer, 0, 12, buffer, 0));
            Assert.Throws<ArgumentException>(() => transform.TransformBlock(buffer, 0, 0, buffer, 0));
            // Offset 8 plus count 16 ends 8 bytes past the end of the 16-byte buffer.
            Assert.Throws<ArgumentException>(() => transform.TransformBlock(buffer, 8, 16, buffer, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => transform.TransformBlock(buffer, -8, 8, buffer, 0));
            Assert.Throws<ArgumentNullException>(() => transform.TransformBlock(null, 0, 8, buffer, 0));
            // One whole block at offset 8 ends exactly at the end of the buffer, so it is
            // accepted; the call returns the 8 bytes it wrote.
            Assert.Equal(8, transform.TransformBlock(buffer, 8, 8, new byte[8], 0));
        }
    }
}
