/*
 * Runs a dialog of pages kept in one list, with current indexing the shown page. Derived wizards
 * add their pages hidden, and OnLoad shows the first. The Back and Next buttons move one step, and
 * only when both the page being left and the page being entered agree. Next on the last page calls
 * OnFinish and then sets DialogResult to OK, which closes the modal dialog.
 */
namespace JallaRel.Common.Design.WizardBase
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// A wizard of pages shown one at a time. Next asks the page to deactivate and the next one to
  /// activate; either may refuse, and the wizard then stays. Next on the last page finishes: the
  /// wizard runs OnFinish and closes with OK.
  /// </summary>
  public class Wizard : WizardForm
  {
    private readonly List<WizardPage> pages = new List<WizardPage>();
    /// <summary>
    /// Stays -1 until a page has been shown; until then CurrentPage is null and Next does nothing.
    /// </summary>
    private int current = -1;

    public Wizard()
    {
      AutoScaleBaseSize = new Size(5, 13);
      ClientSize = new Size(488, 357);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      btBack.Location = new Point(242, 328);
      btNext.Location = new Point(321, 328);
      btCancel.Location = new Point(406, 328);
      btBack.Visible = btNext.Visible = btCancel.Visible = true;
      btBack.Click += delegate { Back(); };
      btNext.Click += delegate { Next(); };
      Controls.AddRange(new Control[] { btBack, btNext, btCancel });
    }

    public Button ButtonNext
    {
      get { return btNext; }
    }

    public Button ButtonCancel
    {
      get { return btCancel; }
    }

    public WizardPage CurrentPage
    {
      get { return current < 0 ? null : pages[current]; }
    }

    protected void AddPage(WizardPage page)
    {
      page.Visible = false;
      page.Location = new Point(0, 0);
      // Pages span the full width and stop 8 pixels above the buttons: with the constructor's
      // sizes that is 488 by 320 (328 - 8).
      page.Size = new Size(ClientSize.Width, btNext.Top - 8);
      pages.Add(page);
      Controls.Add(page);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      if (pages.Count > 0)
        Activate(0, true);
    }

    public void Next()
    {
      if (CurrentPage == null || !CurrentPage.DoDeactivate(true))
        return;
      if (current == pages.Count - 1)
      {
        OnFinish();
        // Setting DialogResult on a form shown with ShowDialog closes it, so this happens only
        // after OnFinish has returned.
        DialogResult = DialogResult.OK;
      }
      else
        Activate(current + 1, true);
    }

    public void Back()
    {
      if (current > 0 && CurrentPage.DoDeactivate(false))
        Activate(current - 1, false);
    }

    private void Activate(int index, bool forward)
    {
      btNext.Text = "&Next >";
      btCancel.Enabled = true;
      btBack.Enabled = index > 0;
      // The target page is asked before anything is hidden. If it refuses, the old page stays
      // visible and current is unchanged.
      if (!pages[index].DoActivate(forward))
        return;
      if (CurrentPage != null)
        CurrentPage.Visible = false;
      current = index;
      pages[index].Visible = true;
    }

    protected virtual void OnFinish()
    {
    }

    public void ShowErrorMessage(string message)
    {
      MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
  }
}
