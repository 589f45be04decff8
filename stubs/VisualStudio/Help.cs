// Stand-in for Visual Studio's help viewer (Microsoft.VisualStudio.Help.Interop), which can't be
// had here: it keeps the topics it was asked to show, in order.
using System.Collections.Generic;

namespace Microsoft.VisualStudio.Help.Interop
{
    public interface IHelp
    {
        void DisplayTopicFromURL(string pszURL);
    }

    public class Help : IHelp
    {
        public Help()
        {
            Topics = new List<string>();
        }

        public List<string> Topics { get; private set; }

        public void DisplayTopicFromURL(string pszURL)
        {
            Topics.Add(pszURL);
        }
    }
}
