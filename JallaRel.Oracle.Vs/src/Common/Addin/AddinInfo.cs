namespace JallaRel.Common.Addin
{
    /// <summary>What an add-in tells of itself.</summary>
    internal class AddinInfo
    {
        /// <summary>The feedback page's address.</summary>
        public string FeedbackUrl;
        /// <summary>The names of the database the product is for.</summary>
        public string g;
        public string h;
        /// <summary>The product's version.</summary>
        public string Version;
        /// <summary>The product's name, the caption of its messages.</summary>
        public string ProductName;
        /// <summary>The product's registry key under HKEY_CURRENT_USER.</summary>
        public string RegistryKey;
        /// <summary>The caption of the product's menu.</summary>
        public string MenuCaption;
        /// <summary>The product's short name.</summary>
        public string ShortName;
        /// <summary>The components the add-in puts on the toolbox, as "Type, Assembly" names.</summary>
        public string[] ToolboxTypeNames;
    }
}
