/*
 * Two internal enums with ordinal member names, numbered from zero.
 */
namespace JallaRel.Oracle.Wizards
{
  internal enum DataTableWizardPage
  {
    First,
    Second,
    Third,
    Fourth
  }

  internal enum WizardResult
  {
    First,
    Second,
    Third
  }
}
