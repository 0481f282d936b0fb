namespace Applications.Chat.Data.Wallet
{
    /// <summary>
    /// Container for the result of a CaptureCoin workflow
    /// </summary>
    public class WalletCaptureResult
	{
		/// <summary>
		/// Typed as the abstract base, so any WalletElement subclass can be held here.
		/// </summary>
		public Abstract.WalletElement Capture;

	}
}
