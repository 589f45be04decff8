using System;
using System.Security.Cryptography;

namespace JallaRel.Cryptography
{
  /// <summary>
  /// Block engine behind the transforms: 64-bit blocks (BlockSize in bits). The block work is handed
  /// to the framework's own cipher (DES, TripleDES or RC2, run block by block without padding);
  /// EncryptBlocks encrypts, DecryptBlocks decrypts, ApplyOutputFeedback runs output feedback and
  /// ApplyCounterMode a counter over the cipher's IV, both of which carry on from the previous call
  /// and are their own inverse.
  /// </summary>
  internal class BlockCipherEngine
  {
    private readonly ICryptoTransform encryptor;
    private readonly ICryptoTransform decryptor;
    private readonly byte[] feedback;
    private readonly byte[] counter;

    public BlockCipherEngine(SymmetricAlgorithm cipher)
    {
      BlockSize = cipher.BlockSize;
      cipher.Mode = CipherMode.ECB;
      cipher.Padding = PaddingMode.None;
      encryptor = cipher.CreateEncryptor();
      decryptor = cipher.CreateDecryptor();
      feedback = (byte[])cipher.IV.Clone();
      counter = (byte[])cipher.IV.Clone();
    }

    public int BlockSize { get; private set; }

    public void EncryptBlocks(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
    {
      encryptor.TransformBlock(input, inputOffset, count, output, outputOffset);
    }

    public void DecryptBlocks(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
    {
      decryptor.TransformBlock(input, inputOffset, count, output, outputOffset);
    }

    public void ApplyOutputFeedback(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
    {
      for (int i = 0; i < count; i += feedback.Length)
      {
        encryptor.TransformBlock(feedback, 0, feedback.Length, feedback, 0);
        Xor(feedback, input, inputOffset + i, output, outputOffset + i);
      }
    }

    public void ApplyCounterMode(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
    {
      byte[] key = new byte[counter.Length];
      for (int i = 0; i < count; i += counter.Length)
      {
        encryptor.TransformBlock(counter, 0, counter.Length, key, 0);
        Xor(key, input, inputOffset + i, output, outputOffset + i);
        for (int j = counter.Length - 1; j >= 0 && ++counter[j] == 0; j--)
        {
        }
      }
    }

    private static void Xor(byte[] key, byte[] input, int inputOffset, byte[] output, int outputOffset)
    {
      for (int i = 0; i < key.Length; i++)
        output[outputOffset + i] = (byte)(input[inputOffset + i] ^ key[i]);
    }
  }
}
