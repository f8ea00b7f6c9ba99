/*
 * Decides, before an item is imported, whether the import may go ahead. A name with no existing
 * page passes straight through. An existing page needs the user's confirmation, and after a yes
 * the page named by a stored lookup keyed on the item name is deleted before the import proceeds.
 */
using System.Runtime.CompilerServices;
using App.Storage;
using DeviceTools;
using Resources2;

namespace RecordSync
{
    internal class RecordEnsurer : Import.Text.TextFileImporter
    {
        /// <summary>
        /// Checks whether the import of the given item may go on, asking the user when it already exists.
        /// </summary>
        /// <param name="name">The item being imported.</param>
        /// <returns><b>false</b> if the user declines, <b>true</b> otherwise.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool CanImport(string name)
        {
            // A name with no existing page needs no prompt.
            if (!PageExists(GetStore(), name))
                return true;

            // Declining returns false and leaves the existing page untouched.
            if (!ConfirmYesNo(FormatText(PayloadLoader.DecodePayloadText(24112), name), PayloadLoader.DecodePayloadText(24222)))
                return false;

            // The item name is the key value in the lookup, and the result names the page to
            // remove.
            object pageName = LookupValue(GetStore(),
                PayloadLoader.DecodePayloadText(24270), PayloadLoader.DecodePayloadText(24292), name, PayloadLoader.DecodePayloadText(24304));
            // A null result means no matching row, so nothing is deleted, but the import is still
            // allowed.
            if (pageName != null)
                DeletePage(GetStore(), pageName.ToString());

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
        internal static object GetStore() => PageStore.Instance();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool PageExists(object store, object name) => ((PageStore)store).PageExists((string)name);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatText(object format, object value) => string.Format((string)format, value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ConfirmYesNo(object text, object caption) => DeviceHelper.ConfirmYesNo(text, caption);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LookupValue(object store, object tableName, object keyName, object keyValue, object fieldName)
            => ((PageStore)store).LookupValue((string)tableName, (string)keyName, keyValue, (string)fieldName);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DeletePage(object store, object name) => ((PageStore)store).DeletePage((string)name);
    }
}
