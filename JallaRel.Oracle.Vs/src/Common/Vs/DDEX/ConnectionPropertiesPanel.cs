/*
 * Builds one row of label and text box for each connection-string key a subclass registers with
 * AddField, and keeps the boxes in step with the data tools' connection properties. LoadProperties
 * copies values from the connection string builder into the boxes, and OnFieldChanged, wired to
 * every box, writes each edit back under that box's key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace JallaRel.Common.Vs.DDEX
{
    /// <summary>
    /// Edits connection properties in one labelled field a key: LoadProperties shows the keys'
    /// values, and each edit goes straight back to the properties.
    /// </summary>
    public class ConnectionPropertiesPanel : DataConnectionUIControl
    {
        /// <summary>
        /// Maps each text box to its connection-string key; OnFieldChanged looks entries up by the
        /// box object itself.
        /// </summary>
        readonly Dictionary<TextBox, string> keys = new Dictionary<TextBox, string>();

        public ConnectionPropertiesPanel()
        {
            Size = new Size(280, 8);
        }

        /// <summary>Adds a field for the key; the text box is named "ed" and the key without spaces.</summary>
        protected void AddField(string label, string key, bool password)
        {
            // Rows stack from the panel's current height: the constructor leaves it at 8, so the
            // first row sits at 8 and the panel grows to 36, and the second sits at 36 and the
            // panel grows to 64.
            int top = Height;
            Label caption = new Label();
            caption.Location = new Point(8, top);
            caption.Size = new Size(90, 20);
            caption.Text = label;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            TextBox field = new TextBox();
            field.Location = new Point(100, top);
            field.Size = new Size(172, 20);
            field.Name = "ed" + key.Replace(" ", "");
            // Tab order follows the order of the calls: three fields get 0, 1 and 2.
            field.TabIndex = keys.Count;
            if (password)
                field.PasswordChar = '*';
            field.TextChanged += new EventHandler(OnFieldChanged);
            keys.Add(field, key);
            Controls.Add(caption);
            Controls.Add(field);
            Height = top + 28;
        }

        AdoDotNetConnectionProperties Properties
        {
            get { return (AdoDotNetConnectionProperties)ConnectionProperties; }
        }

        public override void LoadProperties()
        {
            foreach (KeyValuePair<TextBox, string> pair in keys)
            {
                object value;
                // Each assignment raises TextChanged, so OnFieldChanged writes the shown text
                // back; a missing key shows as empty and stays removed.
                pair.Key.Text = Properties.ConnectionStringBuilder.TryGetValue(pair.Value, out value) ? Convert.ToString(value) : "";
            }
        }

        void OnFieldChanged(object sender, EventArgs e)
        {
            TextBox field = (TextBox)sender;
            // An empty box removes the key rather than storing an empty value.
            if (field.Text.Length == 0)
                Properties.ConnectionStringBuilder.Remove(keys[field]);
            else
                Properties.ConnectionStringBuilder[keys[field]] = field.Text;
        }
    }
}
