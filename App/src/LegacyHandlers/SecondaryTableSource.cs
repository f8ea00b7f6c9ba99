/*
 * Answers QueryTable by running its own decoded query text on PageStore's database, with the
 * caller's string as sole parameter.
 */
using System.Data;
using App.Storage;
using Handling;
using Resources2;

namespace LegacyHandlers
{
    class SecondaryTableSource : TableSourceBase
    {
        public override DataTable QueryTable(string sql)
        {
            return PageStore.Instance().Database().QueryTableWithParams(PayloadLoader.DecodePayloadText(4758), new object[] { sql });
        }
    }
}
