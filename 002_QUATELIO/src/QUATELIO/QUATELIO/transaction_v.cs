namespace QUATELIO
{
    internal delegate void transaction_v(int commit_ii);
}
