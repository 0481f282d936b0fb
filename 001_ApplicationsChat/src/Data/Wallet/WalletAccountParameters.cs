using Applications.Chat.Data.Wallet.Abstract;


namespace Applications.Chat.Data.Wallet
{
    ///<summary>Parameters for creating an account</summary>
    public class WalletAccountParameters : WalletElement
    {
        //account label
        public string Label;

        //URI for voucher scheme associated with the provisioned account
        public string Scheme;

        //user's QUASADEX user principal name
        public string Owner;

        // user's certificate for encrypting the private tag
        public byte[] Certificate;
    }
}
