namespace JallaRel.Common.Addin
{
    /// <summary>What an add-in tells of itself.</summary>
    internal class AddinInfo
    {
        /// <summary>The feedback page's address.</summary>
        public string e;
        /// <summary>The names of the database the product is for.</summary>
        public string g;
        public string h;
        /// <summary>The product's version.</summary>
        public string i;
        /// <summary>The product's name, the caption of its messages.</summary>
        public string vz;
        /// <summary>The product's registry key under HKEY_CURRENT_USER.</summary>
        public string b;
        /// <summary>The caption of the product's menu.</summary>
        public string c;
        /// <summary>The product's short name.</summary>
        public string d;
        /// <summary>The components the add-in puts on the toolbox, as "Type, Assembly" names.</summary>
        public string[] f;
    }
}
