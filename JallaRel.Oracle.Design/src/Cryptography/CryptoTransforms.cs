/*
 * ICryptoTransform adapters over a BlockCipherEngine. The base class supplies argument checks,
 * final-block handling and block sizes. Each of the four sealed subclasses checks its input and
 * then hands whole blocks to one engine method: encrypt, decrypt, output feedback or counter mode.
 * Each reports the input count as the number of bytes written.
 */
using System;
using System.Security.Cryptography;

namespace JallaRel.Cryptography
{
  internal abstract partial class CryptoTransformBase : ICryptoTransform
  {
    protected BlockCipherEngine cipherEngine;

    public CryptoTransformBase(BlockCipherEngine engine)
    {
      cipherEngine = engine;
    }

    /// <summary>
    /// The base version writes nothing and returns 0; every subclass here overrides it.
    /// </summary>
    public virtual int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
    {
      return 0;
    }

    public virtual byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
    {
      // Output is as long as the input, so the final block must already be a whole number of
      // blocks; nothing is padded. An empty final block gives an empty output.
      byte[] output = new byte[inputCount];
      if (inputCount > 0)
        TransformBlock(inputBuffer, inputOffset, inputCount, output, 0);
      return output;
    }

    protected void ValidateInput(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
    {
      if (inputBuffer == null)
        throw new ArgumentNullException("inputBuffer");
      if (outputBuffer == null)
        throw new ArgumentNullException("outputBuffer");
      if (inputOffset < 0)
        throw new ArgumentOutOfRangeException("Negative offset is invalid");
      // The count must be positive and a multiple of BlockSizeInBytes(); with 8, a count of 16
      // passes and 12 throws.
      if (inputCount <= 0 || inputCount % BlockSizeInBytes() != 0 || inputCount > inputBuffer.Length)
        throw new ArgumentException("Invalid input arguments");
      // The offset plus the count must fit in the buffer. With a 32-byte buffer and a count of 16,
      // offsets 0 to 16 pass and 17 throws.
      if (inputBuffer.Length - inputCount < inputOffset)
        throw new ArgumentException("Input buffer doesn't contain enough data");
    }

    /// <summary>
    /// After Dispose the engine reference is gone, so the block size properties and transforms can
    /// no longer be used.
    /// </summary>
    public void Dispose()
    {
      cipherEngine = null;
    }

    bool ICryptoTransform.CanReuseTransform
    {
      get { return true; }
    }

    bool ICryptoTransform.CanTransformMultipleBlocks
    {
      get { return true; }
    }

    int ICryptoTransform.InputBlockSize
    {
      // The engine reports its size in bits; for example, 128 bits gives 16 bytes for both input
      // and output blocks.
      get { return cipherEngine.BlockSize / 8; }
    }

    int ICryptoTransform.OutputBlockSize
    {
      get { return cipherEngine.BlockSize / 8; }
    }
  }

  internal sealed class EncryptBlockTransform : CryptoTransformBase
  {
    public EncryptBlockTransform(BlockCipherEngine engine) : base(engine)
    {
    }

    public override int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
    {
      ValidateInput(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
      cipherEngine.EncryptBlocks(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
      return inputCount;
    }
  }

  internal sealed class DecryptBlockTransform : CryptoTransformBase
  {
    public DecryptBlockTransform(BlockCipherEngine engine) : base(engine)
    {
    }

    public override int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
    {
      ValidateInput(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
      cipherEngine.DecryptBlocks(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
      return inputCount;
    }
  }

  internal sealed class FeedbackTransform : CryptoTransformBase
  {
    public FeedbackTransform(BlockCipherEngine engine) : base(engine)
    {
    }

    public override int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
    {
      ValidateInput(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
      cipherEngine.ApplyOutputFeedback(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
      return inputCount;
    }
  }

  internal sealed class CounterTransform : CryptoTransformBase
  {
    public CounterTransform(BlockCipherEngine engine) : base(engine)
    {
    }

    public override int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
    {
      ValidateInput(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
      cipherEngine.ApplyCounterMode(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
      return inputCount;
    }
  }
}
