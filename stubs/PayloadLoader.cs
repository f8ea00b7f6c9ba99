// Stand-in for the product's hidden-text loader. The product keeps most of its texts encoded in a
// data block that is not part of this source; they are not restored here. Each call answers a
// visible marker naming the offset it was asked for, never a text of the product, and never "".

namespace Resources2
{
    public static class PayloadLoader
    {
        public static string DecodePayloadText(int offset)
        {
            return "[" + offset + "]";
        }
    }
}

namespace App.Resources2
{
    // Inside namespace App.* the name Resources2 means this namespace: forward to the one stand-in.
    public static class PayloadLoader
    {
        public static string DecodePayloadText(int offset)
        {
            return global::Resources2.PayloadLoader.DecodePayloadText(offset);
        }
    }
}
