namespace JallaRel.Common.Addin
{
    /// <summary>The Visual Studio instance that the product's tools work in.</summary>
    internal class VsIde
    {
        private readonly EnvDTE._DTE dte;

        private VsIde(EnvDTE._DTE dte)
        {
            this.dte = dte;
        }

        public static VsIde Create(EnvDTE._DTE dte)
        {
            return new VsIde(dte);
        }

        public EnvDTE._DTE Dte
        {
            get { return dte; }
        }
    }
}
