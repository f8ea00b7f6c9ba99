/*
 * Holds a field's name, title, display format and hidden flag. All three constructors go through
 * Initialize, which fills in an empty format and false for hidden when they are not given, so a
 * spec built from just a name and title is visible and unformatted.
 */
namespace App.Models {
  internal class FieldSpec {
    public System.String Name;
    public System.String Title;
    public System.String Format;
    public System.Boolean IsHidden;

    public FieldSpec(System.String name, System.String title) {
      this.Initialize(name, title, "", false);
    }
    public FieldSpec(System.String name, System.String title, System.String format) {
      this.Initialize(name, title, format, false);
    }
    public FieldSpec(System.String name, System.String title, System.Boolean isHidden) {
      this.Initialize(name, title, "", isHidden);
    }
    private void Initialize(System.String name, System.String title, System.String format, System.Boolean isHidden) {
      this.Title = title;
      this.Name = name;
      this.IsHidden = isHidden;
      this.Format = format;
    }
  }
}
