namespace JallaRel.Cryptography
{
  internal abstract partial class CryptoTransformBase
  {
    /// <summary>The engine's block size in bytes: the unit every input count must be a multiple of.</summary>
    protected int BlockSizeInBytes()
    {
      return cipherEngine.BlockSize / 8;
    }
  }
}
