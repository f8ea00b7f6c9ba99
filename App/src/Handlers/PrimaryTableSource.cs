/*
 * Answers QueryTable by running a decoded query text on PageStore's database, with the caller's
 * string as its only parameter.
 */
using System.Data;
using App.Storage;
using Handling;
using Resources2;

namespace Handlers
{
    class PrimaryTableSource : TableSourceBase
    {
        public override DataTable QueryTable(string sql)
        {
            return PageStore.Instance().Database().QueryTableWithParams(PayloadLoader.DecodePayloadText(4328), new object[] { sql });
        }
    }
}
