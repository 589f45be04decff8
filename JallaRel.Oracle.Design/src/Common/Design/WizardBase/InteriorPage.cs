/*
 * Builds the header band of every interior wizard page: a white panel docked to the top of the
 * page, holding a bold title and an indented subtitle above the base page's panel.
 */
namespace JallaRel.Common.Design.WizardBase
{
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>A page between the first and the last: a header with a title and a subtitle over pnPage.</summary>
  public class InteriorPage : WizardPage
  {
    protected Panel pnHeader;
    protected Label lbHeaderTitle;
    protected Label lbHeaderSubtitle;

    public InteriorPage(Wizard owner)
      : base(owner)
    {
      pnHeader = new Panel();
      pnHeader.Name = "pnHeader";
      pnHeader.Dock = DockStyle.Top;
      pnHeader.Height = 56;
      pnHeader.BackColor = SystemColors.Window;
      lbHeaderTitle = new Label();
      lbHeaderTitle.Location = new Point(16, 8);
      lbHeaderTitle.Font = new Font(Font, FontStyle.Bold);
      lbHeaderSubtitle = new Label();
      lbHeaderSubtitle.Location = new Point(32, 26);
      lbHeaderSubtitle.Size = new Size(360, 26);
      pnHeader.Controls.AddRange(new Control[] { lbHeaderTitle, lbHeaderSubtitle });
      // The header is added after pnPage, so the Top-docked header takes its 56 pixels first and
      // the Fill-docked pnPage takes the space below it.
      Controls.Add(pnHeader);
    }
  }
}
