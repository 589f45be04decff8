using System.IO;
using System.Windows.Forms;
using JallaRel.Oracle.Design;

namespace JallaRel.Example
{
    /// <summary>Shows the licence reminder for two types; its texts stay encoded (no decoder).</summary>
    public static class ReminderJob
    {
        /// <summary>Shows one reminder; while it is open a second one is asked for. Returns the caption seen.</summary>
        public static string Show(TextWriter output, Form owner, int type, string registeredFor)
        {
            string caption = null;
            Dialogs.CloseWhenOpen(() => new MessageBoxPresenter(owner, type, registeredFor).Show(), box =>
            {
                caption = box.Text;
                new MessageBoxPresenter(owner, 1, null).Show();
                output.WriteLine("  a second reminder while this one is open returned at once");
            });
            return caption;
        }

        [Job("reminder")]
        public static void Run(TextWriter output)
        {
            using (Form owner = new Form())
            {
                foreach (int type in new int[] { 2, 5 })
                {
                    output.WriteLine("Reminder type " + type + ":");
                    output.WriteLine("  shown with caption (encoded) " + Show(output, owner, type, "Jane Roe"));
                }
            }
        }
    }
}
