using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;

namespace JallaRel.Common.Design.DataSetWizard
{
  /// <summary>
  /// What the steps of the DataSet wizard share: the provider's helper, the designer host and
  /// project it works for, the DataSet it builds, the container of the components it makes and
  /// the connections it uses.
  /// </summary>
  public class DataSetWizard
  {
    private readonly DbDswHelperService provider;
    private readonly IDesignerHost designerHost;
    private readonly IIdeProject project;
    private readonly Container container = new Container();
    internal readonly ArrayList Connections = new ArrayList();

    public DataSetWizard(DbDswHelperService provider, IDesignerHost designerHost, IIdeProject project)
    {
      this.provider = provider;
      this.designerHost = designerHost;
      this.project = project;
    }

    public DbDswHelperService Provider
    {
      get { return provider; }
    }

    public IDesignerHost DesignerHost
    {
      get { return designerHost; }
    }

    public IIdeProject Project
    {
      get { return project; }
    }

    /// <summary>The DataSet being built.</summary>
    public DataSet DataSet { get; set; }

    /// <summary>Holds the components the wizard makes until they go to the designer host.</summary>
    public IContainer Container
    {
      get { return container; }
    }
  }
}
