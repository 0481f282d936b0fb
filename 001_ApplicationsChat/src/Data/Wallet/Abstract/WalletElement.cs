namespace Applications.Chat.Data.Wallet.Abstract
{
    /// <summary>
    /// Base class for element in the Wallet namespace
    /// </summary>
    public abstract class WalletElement
	{

		/// <summary>
		/// The class is abstract, so only subclass constructors can call this public constructor.
		/// </summary>
		public WalletElement() { }
	}
}
