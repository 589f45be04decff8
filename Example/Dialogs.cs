using System;
using System.Windows.Forms;

namespace JallaRel.Example
{
    /// <summary>Plays the user at a modal dialog: once it is open, looks at it and closes it, so nothing blocks.</summary>
    public static class Dialogs
    {
        /// <summary>The control of that name on the form, at any depth.</summary>
        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>Runs show, which opens a modal dialog; when the dialog is up, whileOpen gets it, then it is closed.</summary>
        public static void CloseWhenOpen(Action show, Action<Form> whileOpen)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form dialog = null;
                foreach (Form form in Application.OpenForms)
                    if (form.Modal && form.Visible)
                        dialog = form;
                if (dialog == null)
                    return;
                timer.Stop();
                if (whileOpen != null)
                    whileOpen(dialog);
                if (dialog.Visible)
                    dialog.Close();
            };
            timer.Start();
            try
            {
                show();
            }
            finally
            {
                timer.Dispose();
            }
        }
    }
}
