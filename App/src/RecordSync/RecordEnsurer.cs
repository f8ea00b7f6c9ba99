using System.Runtime.CompilerServices;
using App.Storage;
using DeviceTools;
using Resources2;

namespace RecordSync
{
    /// <summary>
    /// Before each item is imported, asks whether data that already exists may be replaced.
    /// </summary>
    internal class RecordEnsurer : Import.Text.TextFileImporter
    {
        /// <summary>
        /// Checks whether the import of the given item may go on, asking the user when it already exists.
        /// </summary>
        /// <param name="row">The item being imported.</param>
        /// <returns><b>false</b> if the user declines, <b>true</b> otherwise.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool CanImport(string row)
        {
            // An item with no existing page imports without asking.
            if (!TableExists(CreateSession(), row))
                return true;

            // Declining skips only this item, and its existing data is left untouched.
            if (!StringsMatch(FormatText(PayloadLoader.DecodePayloadText(24112), row), PayloadLoader.DecodePayloadText(24222)))
                return false;

            // The lookup result names the page to delete before new data is written. When nothing
            // is found, the import goes on without deleting.
            object sqlObject = QueryScalar(CreateSession(),
                PayloadLoader.DecodePayloadText(24270), PayloadLoader.DecodePayloadText(24292), row, PayloadLoader.DecodePayloadText(24304));
            if (sqlObject != null)
                InsertRecord(CreateSession(), sqlObject.ToString());

            // This also returns true when the lookup found nothing to delete.
            return true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordEnsurer"/> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RecordEnsurer()
            : base()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateSession() => PageStore.Instance();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TableExists(object @as, object by) => ((PageStore)@as).PageExists((string)by);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatText(object format, object value) => string.Format((string)format, value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringsMatch(object text, object caption) => DeviceHelper.ConfirmYesNo(text, caption);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object QueryScalar(object @as, object by, object @do, object dt, object @if)
            => ((PageStore)@as).LookupValue((string)by, (string)@do, dt, (string)@if);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InsertRecord(object @as, object by) => ((PageStore)@as).DeletePage((string)by);
    }
}
