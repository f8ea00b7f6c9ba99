namespace App.Views {
/// <summary>
/// Value type: copies share the same Label but not Message or IsVisible.
/// </summary>
struct StatusEntry {public string Message;public System.Windows.Forms.Label StatusLabel;public bool IsVisible;}
}
