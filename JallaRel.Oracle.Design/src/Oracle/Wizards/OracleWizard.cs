namespace JallaRel.Oracle.Wizards
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using JallaRel.Common.Design;
  using JallaRel.Common.Design.WizardBase;

  /// <summary>
  /// The Objects wizard: lists Oracle object types and writes wrapper classes for those chosen
  /// into the project. It connects as the designer's OracleConnection does.
  /// </summary>
  internal class OracleWizard : DesignWizard
  {
    private readonly IIdeProject project;
    private OracleConnection connection;
    private readonly SortedList selectionByUser = new SortedList();
    private readonly SortedList selectionAll = new SortedList();
    internal string UserName;
    internal string Server;

    public OracleWizard(IDesignerHost designerHost, IIdeProject project, string documentName)
      : base(designerHost, documentName)
    {
      this.project = project;
      Text = "Objects Wizard";
      AddPage(new ObjectSelectionPage(this));
    }

    /// <summary>
    /// The wizard's connection, made from the first OracleConnection on the designer; without
    /// one, the Connect dialog asks for it.
    /// </summary>
    internal OracleConnection Connection()
    {
      if (connection == null)
      {
        connection = new OracleConnection();
        if (DesignerHost != null)
          foreach (IComponent component in DesignerHost.Container.Components)
            if (component is OracleConnection)
            {
              connection.ConnectionString = ((OracleConnection)component).ConnectionString;
              return connection;
            }
        using (JallaRel.Oracle.Design.ConnectDialog dialog = new JallaRel.Oracle.Design.ConnectDialog(connection))
          dialog.ShowDialog(this);
      }
      return connection;
    }

    internal WrapperGenerator Generator()
    {
      return new WrapperGenerator(project, UserName + "@" + Server);
    }

    /// <summary>The types of the chosen user, kept while the wizard is open.</summary>
    internal SortedList SelectionByUser()
    {
      return selectionByUser;
    }

    /// <summary>The types of all users, kept while the wizard is open.</summary>
    internal SortedList SelectionAll()
    {
      return selectionAll;
    }

    protected override void OnClosed(EventArgs e)
    {
      if (connection != null)
        connection.Close();
      base.OnClosed(e);
    }
  }
}
