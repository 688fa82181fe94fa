namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Proof of delivery carried by a transfer at its source and target; no member of it is read.
    /// </summary>
    public class ProofOfDeliveryMo
    {
    }
}
