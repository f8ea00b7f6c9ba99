namespace App.Views {
/// <summary>
/// Value type: copies share the same Label but not ColumnName or FitsText.
/// </summary>
struct StatusEntry {public string ColumnName;public System.Windows.Forms.Label StatusLabel;public bool FitsText;}
}
