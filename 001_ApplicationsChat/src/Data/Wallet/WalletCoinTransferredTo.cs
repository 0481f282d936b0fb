/*
 * Forward report that names a coin and the URI of the account that received it.
 */
using Applications.Chat.Data.Wallet.Abstract;

namespace Applications.Chat.Data.Wallet
{
    public class WalletCoinTransferredTo : WalletTransferForwardReport
    {
        public string Coin;
        public string ReceivingAccountURI;
    }
}
