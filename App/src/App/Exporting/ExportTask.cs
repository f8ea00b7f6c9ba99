/*
 * Base for export jobs, each running its whole export in Execute.
 */
namespace App.Exporting {
  public abstract class ExportTask : App.Resources2.ResourceHolder {
    public abstract void Execute(App.Progress.IProgressReporter progress);
  }
}
