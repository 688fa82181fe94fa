namespace DorvoRix.Services.Scanning.ACR
{
    public enum ReaderDriverState
    {
        /// <summary>
        /// Value 0, so default(ReaderDriverState) means disconnected.
        /// </summary>
        ReaderDisconnected,

        /// <summary>
        /// When a reader was connected 
        /// </summary>
        ReaderConnected,

        /// <summary>
        /// When a reader is detected 
        /// </summary>
        ReaderDetected,

        /// <summary>
        /// Listed after ReaderDetected; values follow declaration order.
        /// </summary>
        ReaderAuthenticated,

        ReaderPolling,

        /// <summary>
        /// Idle period between states (e.g. when an UL card is removed 
        /// and put back again due to B2)
        /// </summary>
        Transition
    }
}
