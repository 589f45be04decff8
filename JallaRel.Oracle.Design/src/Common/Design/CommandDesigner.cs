using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;

namespace JallaRel.Common.Design
{
  /// <summary>
  /// The designer of a provider's command: verbs to edit the command, preview the data it
  /// returns and fill a DataSet on the form with it; the command editor describes its parameters
  /// through it.
  /// </summary>
  public abstract class CommandDesigner : CRComponentDesigner
  {
    private DesignerVerbCollection verbs;

    /// <summary>The characters that mark a parameter name in the command text.</summary>
    protected abstract char[] ParameterPrefixes { get; }

    protected abstract DbToolsProviderHelper DbToolsProviderHelper { get; }

    /// <summary>An adapter whose select command is the designed command.</summary>
    protected abstract IDbDataAdapter CreateDataAdapter();

    /// <summary>Replaces the command's parameters with the stored procedure's arguments.</summary>
    public abstract void DescribeStoredProc(IDbCommand command);

    /// <summary>The command editor form.</summary>
    protected abstract Form CreateForm();

    private IDbCommand Command
    {
      get { return (IDbCommand)Component; }
    }

    private string Title
    {
      get { return Component.Site != null ? Component.Site.Name : Component.GetType().Name; }
    }

    public override DesignerVerbCollection Verbs
    {
      get
      {
        if (verbs == null)
          verbs = new DesignerVerbCollection(new DesignerVerb[] {
            new DesignerVerb("Edit Command...", new EventHandler(OnEditCommand)),
            new DesignerVerb("Preview Data...", new EventHandler(OnPreviewData)),
            new DesignerVerb("Fill DataSet...", new EventHandler(OnFillDataSet)) });
        return verbs;
      }
    }

    public override void DoDefaultAction()
    {
      OnEditCommand(this, EventArgs.Empty);
    }

    private void OnEditCommand(object sender, EventArgs e)
    {
      ShowEditor(CreateForm());
    }

    private void OnPreviewData(object sender, EventArgs e)
    {
      IDbDataAdapter adapter = CreateDataAdapter();
      try
      {
        new CommandPreviewForm(adapter, Title, Component, IsQuery(Command)).ShowPreview();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        Release(adapter);
      }
    }

    /// <summary>
    /// The adapter is put on the form while the dialog is open, since the DataSets it can fill
    /// are those of its container.
    /// </summary>
    private void OnFillDataSet(object sender, EventArgs e)
    {
      IDbDataAdapter adapter = CreateDataAdapter();
      IComponent sited = adapter as IComponent;
      IContainer container = Component.Site != null ? Component.Site.Container : null;
      try
      {
        if (container != null && sited != null)
          container.Add(sited);
        DataSetFillForm.FillDataSet(adapter, Component);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        if (container != null && sited != null && sited.Site != null)
          container.Remove(sited);
        Release(adapter);
      }
    }

    private static void Release(IDbDataAdapter adapter)
    {
      adapter.SelectCommand = null;
      IDisposable disposable = adapter as IDisposable;
      if (disposable != null)
        disposable.Dispose();
    }

    /// <summary>A command that reads rows: a table, or text that starts with SELECT or WITH.</summary>
    internal static bool IsQuery(IDbCommand command)
    {
      if (command.CommandType == CommandType.TableDirect)
        return true;
      if (command.CommandType != CommandType.Text)
        return false;
      string text = command.CommandText.TrimStart(' ', '\t', '\r', '\n', '(');
      return text.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase) || text.StartsWith("WITH", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Fills a command's parameters: a stored procedure's from the server (its connection is
    /// opened for it if closed), a text's from the names after a parameter prefix that it does not
    /// have yet.
    /// </summary>
    public void DescribeCommand(IDbCommand command)
    {
      if (command.CommandType == CommandType.StoredProcedure)
      {
        if (command.Connection == null)
          throw new InvalidOperationException("Connection property has not been initialized.");
        bool opened = command.Connection.State != ConnectionState.Open;
        if (opened)
          command.Connection.Open();
        try
        {
          DescribeStoredProc(command);
        }
        finally
        {
          if (opened)
            command.Connection.Close();
        }
        return;
      }
      foreach (string name in ParameterNames(command.CommandText))
        if (!command.Parameters.Contains(name))
        {
          IDbDataParameter parameter = command.CreateParameter();
          parameter.ParameterName = name;
          command.Parameters.Add(parameter);
        }
    }

    /// <summary>The names after a parameter prefix, in text order; quoted text and comments are skipped.</summary>
    private string[] ParameterNames(string text)
    {
      System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
      char[] prefixes = ParameterPrefixes;
      int i = 0;
      while (i < text.Length)
      {
        char c = text[i];
        if (c == '\'' || c == '"')
        {
          int end = text.IndexOf(c, i + 1);
          i = end < 0 ? text.Length : end + 1;
        }
        else if (c == '-' && i + 1 < text.Length && text[i + 1] == '-')
        {
          int end = text.IndexOf('\n', i);
          i = end < 0 ? text.Length : end + 1;
        }
        else if (c == '/' && i + 1 < text.Length && text[i + 1] == '*')
        {
          int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
          i = end < 0 ? text.Length : end + 2;
        }
        else if (Array.IndexOf(prefixes, c) >= 0 && (i == 0 || Array.IndexOf(prefixes, text[i - 1]) < 0)
          && i + 1 < text.Length && (char.IsLetter(text[i + 1]) || text[i + 1] == '_'))
        {
          int start = ++i;
          while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '$' || text[i] == '#'))
            i++;
          string name = text.Substring(start, i - start);
          if (!names.Contains(name))
            names.Add(name);
        }
        else
          i++;
      }
      return names.ToArray();
    }
  }
}
