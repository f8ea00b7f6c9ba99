/*
 * Declares a contract for reporting progress with a text, a long maximum, a current value and a
 * description.
 */
namespace App.Progress {
public interface IProgressReporter
{
    void Start(string text, long maxValue);
    void UpdateValue(long value);
    void UpdateDescription(string text);
    void Stop();
}
}
